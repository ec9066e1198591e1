/*
 * Test harness that embeds either a CA encrypt/decrypt form or a signing component in the test
 * panel. The mode and IDs come from the Tag string at load, otherwise from the services
 * configuration. Every switch goes through ClosePdf, which disposes the previous content and
 * disables the buttons. The signing test works on a temporary copy of a sample PDF that is deleted
 * when the component is closed or the form goes away.
 */
using System;
using System.IO;
using System.Security.Cryptography.X509Certificates;
using System.Windows.Forms;
using CA.Helper;
using CA.Helper.Model;
using PDF.Helper;
using PDF.Interface;
using WELRITEC.BaseLibrary;

namespace CATest
{
    /// <summary>
    /// 测试主窗体：Tag为"CA&amp;CA类型ID&amp;签章组件ID"时做CA测试，为"PDF&amp;CA类型ID&amp;签章组件ID"时做签章测试；
    /// 没有Tag(单独启动)时CA类型和签章组件取自设置，两种测试都可从按钮进入
    /// </summary>
    public partial class FrmMain : Form
    {
        /// <summary>
        /// 签章测试用的PDF(配置目录下)
        /// </summary>
        private const string TestPdfFileName = "SignTest.pdf";

        /// <summary>
        /// 签章测试的用户名
        /// </summary>
        private const string TestUserName = "signatureGuest";

        /// <summary>
        /// CA type and signing component IDs, set in FrmMain_Load and used by both tests.
        /// </summary>
        private string _caId;
        private string _pdfId;
        /// <summary>
        /// Signing component currently embedded; CloseTestPdf treats null as nothing to close.
        /// </summary>
        private IPdf _pdf;

        /// <summary>
        /// 测试PDF副本所在的临时目录
        /// </summary>
        private string _testFolder;

        public FrmMain()
        {
            InitializeComponent();
            // Closes the component and removes the temporary copy when the window closes.
            FormClosed += (sender, e) => CloseTestPdf();
        }

        private void FrmMain_Load(object sender, EventArgs e)
        {
            // A null or non-string Tag becomes an empty string, giving a single empty part; e.g.
            // CA&1&2 splits into CA, 1 and 2.
            string[] args = (Tag as string ?? "").Split('&');
            if (args.Length == 3)
            {
                _caId = args[1];
                _pdfId = args[2];
            }
            else
            {
                _caId = ServicesConfig.ServicesConfigManager().GetSelectedCAId();
                _pdfId = ServicesConfig.ServicesConfigManager().GetSelectedPDFId();
            }
            // With no recognized mode, as in a start without Tag, nothing is shown until a test
            // button is pressed.
            if (args[0] == "CA")
                ShowCATest();
            else if (args[0] == "PDF")
                ShowPdfTest();
        }

        /// <summary>
        /// CA测试：加解密窗体嵌入测试区，可扫码获取加密证书
        /// </summary>
        private void ShowCATest()
        {
            CATypeInfo caTypeInfo = CAHelper.GetCATypeInfo(_caId);
            if (caTypeInfo == null)
            {
                MessageBox.Show("未找到CA类型：" + _caId);
                return;
            }
            // Cleared only after the CA type is found, so an unknown ID leaves the current test in
            // place.
            ClosePdf();
            FrmEncAndDecStr frm = new FrmEncAndDecStr(caTypeInfo);
            // TopLevel false lets the form be hosted as a child control inside pnlTest.
            frm.TopLevel = false;
            frm.FormBorderStyle = FormBorderStyle.None;
            frm.Dock = DockStyle.Fill;
            pnlTest.Controls.Add(frm);
            frm.Show();
            btnQRCode.Enabled = true;
        }

        /// <summary>
        /// 签章测试：签章组件嵌入测试区，打开测试PDF
        /// </summary>
        private void ShowPdfTest()
        {
            IPdf pdf = PdfHelper.GetPDF(_pdfId);
            if (pdf == null)
            {
                MessageBox.Show("签章组件初始化失败：" + _pdfId);
                return;
            }
            ClosePdf();
            // Assigned only after ClosePdf, because CloseTestPdf uses the previous _pdf and
            // _testFolder to close and delete the old copy.
            _pdf = pdf;
            _pdf.Control.Dock = DockStyle.Fill;
            pnlTest.Controls.Add(_pdf.Control);
            // 扫码签章组件：所选服务、测试用户、新的凭证和业务流水号
            IPdfQRCode qrCode = _pdf as IPdfQRCode;
            if (qrCode != null)
            {
                qrCode.SetServiceUrl(ServicesConfig.ServicesConfigManager().GetSelectedServiceUrl());
                qrCode.SetUserName(TestUserName);
                qrCode.SetAccessToken(Guid.NewGuid().ToString("N"));
                qrCode.SetUnifiedTransactionCode(Guid.NewGuid().ToString("N"));
            }
            // 签章写入打开的文件，所以打开测试PDF的副本(临时目录下)
            _testFolder = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(_testFolder);
            string testFile = Path.Combine(_testFolder, TestPdfFileName);
            File.Copy(Path.Combine(WELRITEC.BaseLibrary.Application.GetApplicationResConfigPath(), TestPdfFileName), testFile);
            if (!_pdf.LoadFile(testFile))
                MessageBox.Show("打开测试文档失败：" + _pdf.GetLastErrorMsg());
            // Seal and save need _pdf, so they are enabled only here and disabled again by
            // ClosePdf.
            btnSeal.Enabled = btnSave.Enabled = true;
        }

        /// <summary>
        /// 清空测试区，关闭已打开的签章组件
        /// </summary>
        private void ClosePdf()
        {
            CloseTestPdf();
            foreach (Control control in pnlTest.Controls)
                control.Dispose();
            pnlTest.Controls.Clear();
            btnQRCode.Enabled = btnSeal.Enabled = btnSave.Enabled = false;
        }

        /// <summary>
        /// 关闭已打开的签章组件，删除测试PDF副本(窗体关闭时也调用)
        /// </summary>
        private void CloseTestPdf()
        {
            if (_pdf != null)
            {
                _pdf.CloseDoc(0);
                // Deletes the folder together with the sample copy in it.
                Directory.Delete(_testFolder, true);
                _pdf = null;
            }
        }

        /// <summary>
        /// 释放窗体时删除测试PDF副本
        /// </summary>
        private void FrmMain_Disposed(object sender, EventArgs e)
        {
            // Covers a folder still present at disposal; Directory.Exists returns false for the
            // null path left when no signing test ran.
            if (Directory.Exists(_testFolder))
                Directory.Delete(_testFolder, true);
        }

        private void btnTestCA_Click(object sender, EventArgs e)
        {
            ShowCATest();
        }

        private void btnTestPdf_Click(object sender, EventArgs e)
        {
            ShowPdfTest();
        }

        private void btnQRCode_Click(object sender, EventArgs e)
        {
            // Sends the selected service URL, a new GUID per request and the CA ID; an empty
            // result means no certificate was obtained.
            string pubCert = FrmShowQRCode.ExecShowQRCode(ServicesConfig.ServicesConfigManager().GetSelectedServiceUrl(), Guid.NewGuid().ToString("N"), _caId);
            // A non-empty result is decoded from Base64 into an X509 certificate so its subject
            // can be shown.
            if (string.IsNullOrEmpty(pubCert))
                MessageBox.Show("未获取到加密证书");
            else
                MessageBox.Show("加密证书：" + new X509Certificate2(Convert.FromBase64String(pubCert)).Subject);
        }

        private void btnSeal_Click(object sender, EventArgs e)
        {
            if (!_pdf.AddSeal())
                MessageBox.Show("签章失败：" + _pdf.GetLastErrorMsg());
        }

        private void btnSave_Click(object sender, EventArgs e)
        {
            using (SaveFileDialog dialog = new SaveFileDialog { Filter = "PDF|*.pdf" })
            {
                // Nothing is saved when the dialog is cancelled; a failed save shows the
                // component's last error.
                if (dialog.ShowDialog() == DialogResult.OK && !_pdf.SaveAs(dialog.FileName))
                    MessageBox.Show("保存失败：" + _pdf.GetLastErrorMsg());
            }
        }
    }
}
