/*
 * Builds a borderless window that checks the client's environment: network, RPC service, FIPS
 * policy, two OCX registrations, the selected CA driver, the selected signature driver, IE
 * compatibility and a trial document-to-PDF conversion. The window's timer starts one pass about
 * 500 ms after the form is shown, and the detect button can start another. StartCheck runs most
 * checks one after another on the UI thread. Each check puts an icon and a message on its row,
 * stores its bool result in the row's PictureBox Tag, and adds 10 to the progress bar when it
 * passes. The PDF conversion runs on a thread-pool worker while the UI thread waits on an
 * AutoResetEvent, and its UI updates and CompleteCheck are posted back with BeginInvoke.
 * CompleteCheck reads the stored Tags and, when SuccessAutoOkClose is set and all of them are
 * true, closes the form with DialogResult.OK.
 */
using System;
using System.Drawing;
using System.Threading;
using System.Windows.Forms;
using System.Diagnostics;
using System.Runtime.InteropServices;
using Microsoft.Win32;
using System.IO;
using WELRITEC.BaseLibrary;
using Base.HtmlToPdf;
using Comm.Library;

namespace EnvironmentalMonitoringTool
{
    public partial class FrmMainNew : Form
    {
        /// <summary>
        /// Imported from user32. panel1_MouseDown calls it before SendMessage so that the panel
        /// lets go of the mouse capture it took on the button press.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool ReleaseCapture();

        /// <summary>
        /// Imported from user32 with plain int parameters. Only panel1_MouseDown calls it, and it
        /// always passes this form's own handle.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern bool SendMessage(IntPtr hwnd, int wMsg, int wParam, int lParam);//拖动窗体

        /// <summary>
        /// 等待显示状图片
        /// </summary>
        public Bitmap WaitImage
        {
            get
            {
                // This is the same resource that LoadingImage returns, so a row that has not
                // started and a row being checked show the same icon.
                return Properties.Resources.wait;
            }
        }

        /// <summary>
        /// 成功显示状态图片
        /// </summary>
        public Bitmap RightImage
        {
            get
            {
                return Properties.Resources.right;
            }
        }

        /// <summary>
        /// 错误显示状态图片
        /// </summary>
        public Bitmap ErrorImage
        {
            get
            {
                return Properties.Resources.Error;
            }
        }

        /// <summary>
        /// 加载显示状态图片
        /// </summary>
        public Bitmap LoadingImage
        {
            get
            {
                return Properties.Resources.wait;
            }
        }

        /// <summary>OCX控件路径</summary>
        public string OCXPath
        {
            get
            {
                // DetectionDSOFramer and DetectionDSOFile combine this directory with their
                // control file names to build the path they pass to the registration check.
                return WELRITEC.BaseLibrary.Application.GetApplicationResOcxfilesPath();
            }
        }

        /// <summary>监测总进度</summary>
        int progress = 0;

        /// <summary>
        /// 如果成功自动关闭
        /// </summary>
        public bool SuccessAutoOkClose { get; set; }

        /// <summary>
        /// DetectionOffice sets this to the result of its Office detection.
        /// </summary>
        bool _hasOfficeIns = false;

        /// <summary>
        /// StartCheck creates a new event for each pass. DetectionHtmlToWord signals it when the
        /// conversion is done, and StartCheck closes it after the wait returns.
        /// </summary>
        AutoResetEvent htmlToWordReset;

        public FrmMainNew()
        {
            InitializeComponent();
            // Defaults to false, so the form stays open after a pass. A caller sets it to true
            // before showing the form to have it close with DialogResult.OK once every check in
            // AllCheckIsOk passes.
            SuccessAutoOkClose = false;
        }

        private void picClose_MouseEnter(object sender, EventArgs e)
        {

        }

        private void picClose_MouseLeave(object sender, EventArgs e)
        {

        }

        private void picClose_Click(object sender, EventArgs e)
        {
            // Closing the form raises FormClosed, and that handler shuts down the PDF conversion
            // app through the controller.
            this.Close();
        }

        private void FrmMainNew_Load(object sender, EventArgs e)
        {
            Comm.Library.LogHelper.WriteLog("初始化检测环境");
            // This only resets the rows. The first check pass starts later, from timer1 after the
            // Shown event.
            InitForm();
        }

        /// <summary>初始化状态</summary>
        void InitForm()
        {
            // The button text becomes "立即检测" here. It is not the busy text that StartCheck
            // compares against, so detection is allowed right after loading.
            this.btnImmediateDetection.Enabled = true;
            this.btnImmediateDetection.Text = "立即检测";
            this.btnTianWeiCADriverDown.Enabled = true;
            this.btnJinGeDriverDown.Enabled = true;

            pbNetWork.Image = WaitImage;
            pbRPC.Image = WaitImage;
            pbDSOFramer.Image = WaitImage;
            pbDSOFile.Image = WaitImage;
            pbOffice.Image = WaitImage;
            pbWPS.Image = WaitImage;
            pbTianWeiCA.Image = WaitImage;
            pbJinGe.Image = WaitImage;
            pbHtmlToWord.Image = WaitImage;

            lblNetWorkResult.Text = "网络连接检测";
            lblRPCResult.Text = "RPC服务检测";
            lblDSOFramerResult.Text = "dsoframer.ocx控件检测";
            lblDSOFileResult.Text = "dsofile.ocx控件检测";
            lblOfficeResult.Text = "office版本检测";
            lblWPSResult.Text = "wps版本检测";
            // The selected CA Id comes from the services config and is looked up to get its type
            // info. That info may be null.
            var caId = WELRITEC.BaseLibrary.ServicesConfig.ServicesConfigManager().GetSelectedCAId();
            var caTypeInfo = CA.Helper.CAHelper.GetCATypeInfo(caId);
            lblTianWeiCAResult.Text = "CA驱动检测";
            if (caTypeInfo != null)
            {
                // With known info the row is named after the driver. Otherwise it keeps the
                // generic CA text.
                lblTianWeiCAResult.Text = caTypeInfo.Name + "检测";
            }
            // The info, or null, is kept in the label's Tag. DetectionTianWeiCA and both test
            // buttons read it back from there, so it has to be set before any of them run.
            lblTianWeiCAResult.Tag = caTypeInfo;
            // The caId variable is reused here to hold the selected PDF Id.
            caId = WELRITEC.BaseLibrary.ServicesConfig.ServicesConfigManager().GetSelectedPDFId();
            PDF.Helper.Model.PDFTypeInfo pdfInfo = PDF.Helper.PdfHelper.GetPDFTypeInfo(caId);
            lblJinGeResult.Text = "签章驱动检测";
            if (pdfInfo != null)
            {
                lblJinGeResult.Text = pdfInfo.Name + "检测";
            }
            // The PDF type info, or null, is stored the same way for DetectionJinGePDF and the
            // test buttons.
            lblJinGeResult.Tag = pdfInfo;
            lblHtmlToWordResult.Text = "PDF转换检测";

            lblNetWorkMessage.Text = "未检测";
            lblRPCMessage.Text = "未检测";
            lblDSOFramerMessage.Text = "未检测";
            lblDSOFileMessage.Text = "未检测";
            lblOfficeMessage.Text = "未检测";
            lblWPSMessage.Text = "未检测";
            lblTianWeiCAMessage.Text = "未检测";
            lblJinGeMessage.Text = "未检测";
            lblHtmlToWordMessage.Text = "未检测";
        }

        /// <summary>设置来自开始检测业务层面上的的检测状态</summary>
        void DetectioningFromControl()
        {
            // This exact text is also the busy flag that StartCheck compares against. If one
            // string is changed without the other, the re-entry guard stops working.
            btnImmediateDetection.Text = "检测中……";
            btnTianWeiCADriverDown.Enabled = false;
            btnJinGeDriverDown.Enabled = false;
            // Both the bar and the counter go back to 0, so each passing check in this pass adds
            // 10 from zero.
            progressBar1.Value = 0;
            progress = 0;
        }

        /// <summary>设置来自开始检测业务层面上的的检测状态</summary>
        void DetectionedFromControl()
        {
            // Putting the text back to "检测" clears the busy flag and allows the next StartCheck to
            // run.
            btnImmediateDetection.Text = "检测";
            btnImmediateDetection.Enabled = true;
            btnImmediateDetection.Focus();
            btnTianWeiCADriverDown.Enabled = true;
            btnJinGeDriverDown.Enabled = true;
        }

        /// <summary>网络联通性检测</summary>
        void DetectionNetWork()
        {
            pbNetWork.Image = LoadingImage;
            lblNetWorkMessage.Text = "检测中……";
            string message = "";
            // The controller returns pass or fail, and the out message becomes the row's message
            // in both cases.
            bool flag = FrmMainControl.FrmMainControlManager().CheckIsNetWorking(out message);
            pbNetWork.Tag = false;
            if (flag)
            {
                // Each check that passes adds 10. For example, if the network, RPC and DSOFramer
                // checks pass but DSOFile fails, the bar reads 10, then 20, then 30, and stays at
                // 30.
                progress += 10;
                progressBar1.Value = progress;
                pbNetWork.Image = RightImage;
                lblNetWorkMessage.ForeColor = System.Drawing.Color.FromArgb(161, 197, 14);
            }
            else
            {
                pbNetWork.Image = ErrorImage;
                lblNetWorkMessage.ForeColor = System.Drawing.Color.OrangeRed;
            }
            lblNetWorkMessage.Text = message;
            // Refresh repaints the row right away, because the UI thread stays busy with the next
            // check and would not paint it otherwise.
            pnlNetWork.Refresh();
        }

        /// <summary>检测并修复 FIPS 安全策略</summary>
        void DetectionFIPS()
        {
            // The controller checks the FIPS policy. This step has no row, shows no result and
            // adds no progress.
            FrmMainControl.FrmMainControlManager().CheckFIPS();
        }

        /// <summary>RPC服务是否可使用检测</summary>
        void DetectionRPCService()
        {
            pbRPC.Image = LoadingImage;
            lblRPCMessage.Text = "检测中……";
            string message = "";
            // The controller checks the RPC service and may also set it. The result is stored in
            // pbRPC.Tag, which AllCheckIsOk requires to be true.
            bool flag = FrmMainControl.FrmMainControlManager().CheckAndSetRPCService(out message);
            pbRPC.Tag = flag;
            if (flag)
            {
                progress += 10;
                progressBar1.Value = progress;
                pbRPC.Image = RightImage;
                lblRPCMessage.ForeColor = System.Drawing.Color.FromArgb(161, 197, 14);
            }
            else
            {
                pbRPC.Image = ErrorImage;
                lblRPCMessage.ForeColor = System.Drawing.Color.OrangeRed;
            }
            lblRPCMessage.Text = message;
            pnlRPC.Refresh();
        }

        /// <summary>dsoframer控件是否存在检测</summary>
        void DetectionDSOFramer()
        {
            pbDSOFramer.Image = LoadingImage;
            lblDSOFramerMessage.Text = "检测中……";
            string message = "";
            // The control is checked by its CLSID together with its expected file path under
            // OCXPath. The result goes to pbDSOFramer.Tag.
            bool flag = FrmMainControl.FrmMainControlManager().CheckRegistredOcx(Consts.CLSID_DSOFRAMER, System.IO.Path.Combine(this.OCXPath, Consts.FILENAME_DSOFRAMER), out message);
            pbDSOFramer.Tag = flag;
            if (flag)
            {
                progress += 10;
                progressBar1.Value = progress;
                pbDSOFramer.Image = RightImage;
                lblDSOFramerMessage.ForeColor = System.Drawing.Color.FromArgb(161, 197, 14);
            }
            else
            {
                pbDSOFramer.Image = ErrorImage;
                lblDSOFramerMessage.ForeColor = System.Drawing.Color.OrangeRed;
            }
            lblDSOFramerMessage.Text = message;
            pnlDSOFramer.Refresh();
        }

        /// <summary>dsofile控件是否存在检测</summary>
        void DetectionDSOFile()
        {
            pbDSOFile.Image = LoadingImage;
            lblDSOFileMessage.Text = "检测中……";
            string message = "";
            // This is the same registration check with the dsofile CLSID and file name. The result
            // goes to pbDSOFile.Tag.
            bool flag = FrmMainControl.FrmMainControlManager().CheckRegistredOcx(Consts.CLSID_DSOFILE, System.IO.Path.Combine(this.OCXPath, Consts.FILENAME_DSOFILE), out message);
            pbDSOFile.Tag = flag;
            if (flag)
            {
                progress += 10;
                progressBar1.Value = progress;
                pbDSOFile.Image = RightImage;
                lblDSOFileMessage.ForeColor = System.Drawing.Color.FromArgb(161, 197, 14);
            }
            else
            {
                pbDSOFile.Image = ErrorImage;
                lblDSOFileMessage.ForeColor = System.Drawing.Color.OrangeRed;
            }
            lblDSOFileMessage.Text = message;
            pnlDSOFile.Refresh();
        }

        /// <summary>office版本检测</summary>
        void DetectionOffice()
        {
            pbOffice.Image = LoadingImage;
            lblOfficeMessage.Text = "检测中……";
            string message = "";
            // The flag says whether a Word installation was found, and the message carries its
            // version name. The flag is copied to _hasOfficeIns, the label Tag and the icon Tag,
            // and the version branch below may override it.
            bool flag = FrmMainControl.FrmMainControlManager().GetInstalledWordVersionName(out message);
            _hasOfficeIns = flag;
            lblOfficeMessage.Tag = flag;
            pbOffice.Tag = flag;
            if (flag)
            {
                progress += 10;
                progressBar1.Value = progress;
                pbOffice.Image = RightImage;
                lblOfficeMessage.ForeColor = System.Drawing.Color.FromArgb(161, 197, 14);
            }
            else
            {
                pbOffice.Image = ErrorImage;
                lblOfficeMessage.ForeColor = System.Drawing.Color.OrangeRed;
            }
            // The numeric version decides the final row. 0 means not installed and gives an error.
            // 12 gives a pass with advice. Below 12 gives an error with advice. Above 12 keeps the
            // flag's icon and shows the plain message. For example, a version of 14 shows only the
            // version name.
            var ver = FrmMainControl.FrmMainControlManager().GetInstalledWordVersion();
            if (ver == 0)
            {
                lblOfficeMessage.Text = "未安装,建议安装Office 2010或以上版本";
                pbOffice.Image = ErrorImage;
                pbOffice.Tag = false;
            }
            else
            {
                if (ver == 12)
                {
                    lblOfficeMessage.Text = ("已安装" + message + " 建议安装Office 2010或以上版本");
                    pbOffice.Image = RightImage;
                    // Only the icon Tag becomes true here. lblOfficeMessage.Tag keeps the flag,
                    // and that is what DetectionWPS reads.
                    pbOffice.Tag = true;
                }
                else
                {
                    if (ver < 12)
                    {
                        lblOfficeMessage.Text = ("已安装" + message + " 建议安装Office 2010或以上版本");
                        pbOffice.Image = ErrorImage;
                        lblOfficeMessage.Tag = false;
                        pbOffice.Tag = false;
                    }
                    else
                    {
                        lblOfficeMessage.Text = message;
                    }
                }

            }
            pnlOffice.Refresh();
        }

        /// <summary>wps版本检测</summary>
        void DetectionWPS()
        {
            pbWPS.Image = LoadingImage;
            lblWPSMessage.Text = "检测中……";
            string message = "";
            // When WPS is found, the flag also shows the settings-help button.
            bool flag = FrmMainControl.FrmMainControlManager().GetInstalledWpsVersionName(out message);
            btnCASetHelp.Visible = flag;
            lblWPSMessage.Text = message;
            // This casts the Office label's Tag to bool, so DetectionOffice must run before this
            // method. Otherwise the Tag is still null.
            var hasOffice = (bool)lblOfficeMessage.Tag;
            pbWPS.Tag = flag;
            if (flag)
            {
                progress += 10;
                progressBar1.Value = progress;
                pbWPS.Image = RightImage;
                //需要Office，但未安装Office或者需要WPS，但是安装了Office，检测不过
                if ((hasOffice == true && FrmMainControl.FrmMainControlManager().CheckIsWpsCompatiable() == true) ||
                  (hasOffice == false && FrmMainControl.FrmMainControlManager().CheckIsWpsCompatiable() == false))
                {
                    pbWPS.Image = ErrorImage;
                    pbWPS.Tag = false;
                    lblWPSMessage.Text = ("已安装" + message + " 请参考“设置说明”进行设置");
                    lblWPSMessage.ForeColor = System.Drawing.Color.FromArgb(161, 197, 14);
                }
                else
                {
                    // With WPS in place and no Office, the Office row is changed to a pass, so its
                    // icon Tag becomes true after the fact.
                    if (hasOffice == false)
                    {
                        lblOfficeMessage.ForeColor = System.Drawing.Color.FromArgb(161, 197, 14);
                        lblOfficeMessage.Text = "已安装WPS，无需安装";
                        pbOffice.Image = RightImage;
                        pbOffice.Tag = true;
                    }
                }
            }
            else
            {
                pbWPS.Image = ErrorImage;
                // Without WPS, the row is still a pass when Microsoft Office was found. Otherwise
                // it keeps the error icon.
                if (hasOffice == true)
                {
                    pbWPS.Image = RightImage;
                    pbWPS.Tag = true;
                    lblWPSMessage.Text = "已安装微软office,无需安装";
                    lblWPSMessage.ForeColor = System.Drawing.Color.FromArgb(161, 197, 14);

                }
            }
            pnlWPS.Refresh();
        }

        /// <summary>天威CA检测</summary>
        void DetectionTianWeiCA()
        {
            pbTianWeiCA.Image = LoadingImage;
            lblTianWeiCAMessage.Text = "检测中……";
            string message = "";
            // The CA type info stored in the label Tag by InitForm is passed in. If that Tag is
            // not CA type info, null is passed.
            bool flag = FrmMainControl.FrmMainControlManager().CheckTianWeiCA(lblTianWeiCAResult.Tag as CA.Helper.Model.CATypeInfo, out message);
            pbTianWeiCA.Tag = flag;
            if (flag)
            {
                progress += 10;
                progressBar1.Value = progress;
                pbTianWeiCA.Image = RightImage;
                btnTianWeiCADriverDown.Visible = false;
                // On success the test button replaces the download button in the same spot. It
                // takes the download button's Left, which is 782 in the designer layout.
                btnTestCA.Visible = true;
                btnTestCA.Left = btnTianWeiCADriverDown.Left;
                lblTianWeiCAMessage.ForeColor = System.Drawing.Color.FromArgb(161, 197, 14);
            }
            else
            {
                pbTianWeiCA.Image = ErrorImage;
                // On failure only the download button is shown, and it opens the configured
                // software download page.
                btnTianWeiCADriverDown.Visible = true;
                btnTestCA.Visible = false;
                lblTianWeiCAMessage.ForeColor = System.Drawing.Color.OrangeRed;
            }
            lblTianWeiCAMessage.Text = message;
            pnlTianWeiCA.Refresh();
        }

        /// <summary>金格签章检测</summary>
        void DetectionJinGePDF()
        {
            pbJinGe.Image = LoadingImage;
            lblJinGeMessage.Text = "检测中……";
            string message = "";
            // The PDF type info stored by InitForm is passed in the same way. If the Tag is not
            // PDF type info, null is passed.
            bool flag = FrmMainControl.FrmMainControlManager().CheckJinGePDF(lblJinGeResult.Tag as PDF.Helper.Model.PDFTypeInfo, out message);
            pbJinGe.Tag = flag;
            if (flag)
            {
                progress += 10;
                progressBar1.Value = progress;
                pbJinGe.Image = RightImage;
                btnJinGeDriverDown.Visible = false;
                // On success the signature test button takes the download button's place and
                // position, just as the CA row does.
                btnTestSIgnature.Visible = true;
                btnTestSIgnature.Left = btnJinGeDriverDown.Left;
                lblJinGeMessage.ForeColor = System.Drawing.Color.FromArgb(161, 197, 14);
            }
            else
            {
                pbJinGe.Image = ErrorImage;
                btnJinGeDriverDown.Visible = true;
                btnTestSIgnature.Visible = false;
                lblJinGeMessage.ForeColor = System.Drawing.Color.OrangeRed;
            }
            lblJinGeMessage.Text = message;
            pnlJinGe.Refresh();
        }

        /// <summary>
        /// Runs on a thread-pool thread, with stateInfo being the AutoResetEvent that StartCheck
        /// waits on. Because the UI thread is blocked, every delegate posted with BeginInvoke here
        /// runs only after that wait ends. They run in the order they were posted: the conversion
        /// result, then the progress step, then CompleteCheck.
        /// </summary>
        void DetectionHtmlToWord(Object stateInfo)
        {
            try
            {
                try
                {
                    // ConvertToPdf sets pbHtmlToWord.Tag only when ToPdf returns without throwing.
                    // Otherwise the Tag keeps the false that StartCheck put there.
                    ConvertToPdf();
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        // Only a successful conversion (its result in the Tag) counts.
                        if ((bool)pbHtmlToWord.Tag)
                        {
                            progress += 10;
                            progressBar1.Value = progress;
                            lblHtmlToWordMessage.ForeColor = System.Drawing.Color.FromArgb(161, 197, 14);
                        }
                    });
                }
                catch (Exception ex)
                {
                    LogHelper.WriteLog("html转pdf失败", ex);
                }
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog(ex.Message, ex);
            }
            finally
            {
                // On this worker thread InvokeRequired is true, so CompleteCheck is posted to the
                // UI thread behind the earlier updates. That way the bar is set to 100 after the
                // last +10.
                if (this.InvokeRequired)
                {
                    this.BeginInvoke((MethodInvoker)delegate
                    {
                        CompleteCheck();
                    });
                }
                else
                {
                    CompleteCheck();
                }
            }
            ((AutoResetEvent)stateInfo).Set();
        }

        /// <summary>
        /// 获得html转换成pdf的接口
        /// </summary>
        /// <returns></returns>
        public static  IHtmlToPdf GetHtmlToPdfInterface()
        {
            // The settings give two strings, and both are passed to the factory that builds the
            // converter. The assertion checks the count only in debug builds.
            var hts = WELRITEC.BaseLibrary.SettingConfig.SystemConfigManager().GetAppSettingsHtmlToPdfType();
            Debug.Assert(hts.Length == 2, "获取转换PDF配置类型失败！");
            LogHelper.WriteLog(string.Format("HTMl to pdf reflection class:{0};{1}", hts[0], hts[1]));
            return Html2Pdf.HtmlToPdfFactory.GetHtmlToPdf(hts[0], hts[1]);
        }

        /// <summary>
        /// 转换PDF
        /// </summary>
        void ConvertToPdf()
        {
            string message = "";
            bool flag = false;
            try
            {
                IHtmlToPdf htmlToPdfTool = GetHtmlToPdfInterface();
                // The test source and the target file both sit in the application's config
                // resource directory.
                string sourceFile = Path.Combine(WELRITEC.BaseLibrary.Application.GetApplicationResConfigPath(), "test.doc");
                string targetFile = Path.Combine(WELRITEC.BaseLibrary.Application.GetApplicationResConfigPath(), "test.pdf");
                // A missing source file only changes the icon (on the UI thread). ToPdf is still
                // called, and its result and message decide the row.
                if (!File.Exists(sourceFile))
                {
                    this.BeginInvoke((MethodInvoker)delegate { pbHtmlToWord.Image = ErrorImage; });
                }
                // The converter's return value and its message decide the row. The Tag is written
                // from this worker thread and read later on the UI thread.
                flag = htmlToPdfTool.ToPdf(sourceFile, out message, targetFile);
                pbHtmlToWord.Tag = flag;
            }
            catch (Exception ex)
            {
                // Any exception from building the converter or converting is logged. The row then
                // shows a fixed failure message, and the Tag keeps its earlier value.
                LogHelper.WriteLog("", ex);
                flag = false;
                message = "转换PDF失败";
            }
            // UI controls must be changed on the thread that created them, so the icon, color and
            // message are posted to the UI thread. The closure captures the final flag and
            // message.
            this.BeginInvoke((MethodInvoker)delegate
            {
                if (flag)
                {
                    pbHtmlToWord.Image = RightImage;
                    lblHtmlToWordMessage.ForeColor = System.Drawing.Color.FromArgb(161, 197, 14);
                }
                else
                {
                    pbHtmlToWord.Image = ErrorImage;
                    lblHtmlToWordMessage.ForeColor = System.Drawing.Color.OrangeRed;
                }
                lblHtmlToWordMessage.Text = message;
                pnlHtmlToWord.Refresh();
            });
        }

        /// <summary>
        /// 所有的检测是否均为成功
        /// </summary>
        /// <returns></returns>
        bool AllCheckIsOk()
        {
            // Each Tag is unboxed as a bool. This works after a pass of StartCheck, because every
            // Tag listed here is set in that pass.
            return (bool)pbRPC.Tag &&
                 (bool)pbDSOFramer.Tag &&
                 (bool)pbDSOFile.Tag &&
                 (bool)pbTianWeiCA.Tag &&
                 (bool)pbJinGe.Tag &&
                 (bool)pbHtmlToWord.Tag;
        }

        /// <summary>
        /// 开始检测
        /// </summary>
        void StartCheck()
        {
            // This skips the call while a pass is already marked busy, for example when the timer
            // and the button both try to start one.
            if (btnImmediateDetection.Text == "检测中……")
            {
                return;
            }

            DetectioningFromControl();
            DetectionNetWork();
            DetectionRPCService();
            DetectionFIPS();
            DetectionDSOFramer();
            DetectionDSOFile();
            DetectionTianWeiCA();
            DetectionJinGePDF();
            FrmMainControl.FrmMainControlManager().CheckIECompatiable();
            // The conversion check is reset to pending with a false Tag before the worker is
            // queued.
            htmlToWordReset = new AutoResetEvent(false);
            pbHtmlToWord.Image = LoadingImage;
            lblHtmlToWordMessage.Text = "检测中……";
            lblHtmlToWordMessage.ForeColor = System.Drawing.Color.Black;
            pbHtmlToWord.Tag = false;
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(DetectionHtmlToWord), htmlToWordReset);
            // This blocks the UI thread until the worker signals, so the form does not respond
            // while the conversion runs.
            htmlToWordReset.WaitOne();
            htmlToWordReset.Close();
            // DoEvents runs the BeginInvoke delegates that queued up during the wait, which
            // include the result row and CompleteCheck.
            System.Windows.Forms.Application.DoEvents();
            System.Threading.Thread.Sleep(1000);
        }

        /// <summary>检测完成后的处理</summary>
        void CompleteCheck()
        {
            DetectionedFromControl();
            // The bar is forced to 100 when the pass ends, whatever total the passing checks
            // reached. For example, a pass that reaches 60 still jumps to 100.
            progressBar1.Value = 100;
            if (AllCheckIsOk() && SuccessAutoOkClose == true)
            {
                // With SuccessAutoOkClose set, a fully passing pass closes the form and returns OK
                // to whoever called ShowDialog.
                this.DialogResult = DialogResult.OK;
                this.Close();
                return;
            }
        }

        private void btnImmediateDetection_Click(object sender, EventArgs e)
        {
            // Focus moves to the header panel before the check starts.
            this.panel1.Focus();
            StartCheck();
        }

        private void FrmMainNew_Shown(object sender, EventArgs e)
        {
            // timer1 has a 500 ms interval and stops itself on its first tick, so each time the
            // form is shown, one automatic pass starts about half a second later.
            timer1.Start();
            System.Windows.Forms.Application.DoEvents();
        }

        private void btnTianWeiCADriverDown_Click(object sender, EventArgs e)
        {
            // The same configured download address is used for both the CA and the signature
            // download buttons.
            string softDownloadUrl = WELRITEC.BaseLibrary.SettingConfig.SystemConfigManager().GetSoftDownloadsUrl();
            OpenUrl(softDownloadUrl);
        }

        /// <summary>
        /// 打开网址（Mono 不再把网址交给 xdg-open，由这里交给它）
        /// </summary>
        private static void OpenUrl(string url)
        {
            // Mono.Runtime is a type that exists only when running on Mono, so this lookup tells
            // which branch to take.
            if (Type.GetType("Mono.Runtime") != null)
                Process.Start("xdg-open", url);
            else
                Process.Start(url);
        }

        private void btnCASetHelp_Click(object sender, EventArgs e)
        {
            string startPath = System.Windows.Forms.Application.StartupPath;
            // The help page is a local htm file under the startup directory. Process.Start opens
            // it with the program the shell associates with that file.
            startPath = System.IO.Path.Combine(startPath, "html\\wpsSetHelp\\WpsSetHelp.htm");
            Process.Start(startPath);
        }

        private void btnTestCA_Click(object sender, EventArgs e)
        {
            string destPath = CA.Helper.CAHelper.GetCALibPath();
            string testExe = System.IO.Path.Combine(destPath, "CATest.exe");
            // The CA test tool is loaded from the CA library directory, and its form type is
            // created through reflection. The form is shown modally and disposed after it closes.
            System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFile(testExe);
            System.Windows.Forms.Form frmMain = assembly.CreateInstance("CATest.FrmMain", false) as System.Windows.Forms.Form;
            // The test form receives "CA&", then the CA Id, then "&" and the PDF Id. The signature
            // test differs only in its "PDF&" prefix. An Id whose info is missing (null Tag) is
            // passed empty.
            frmMain.Tag = "CA&" + (lblTianWeiCAResult.Tag as CA.Helper.Model.CATypeInfo)?.Id + "&" + (lblJinGeResult.Tag as PDF.Helper.Model.PDFTypeInfo)?.Id;
            frmMain.ShowDialog();
            frmMain.Dispose();
        }

        private void btnTestSIgnature_Click(object sender, EventArgs e)
        {
            string destPath = CA.Helper.CAHelper.GetCALibPath();
            string testExe = System.IO.Path.Combine(destPath, "CATest.exe");
            System.Reflection.Assembly assembly = System.Reflection.Assembly.LoadFile(testExe);
            System.Windows.Forms.Form frmMain = assembly.CreateInstance("CATest.FrmMain", false) as System.Windows.Forms.Form;
            // This is the same CA test form and loading as btnTestCA_Click, started in signature
            // mode.
            frmMain.Tag = "PDF&" + (lblTianWeiCAResult.Tag as CA.Helper.Model.CATypeInfo)?.Id + "&" + (lblJinGeResult.Tag as PDF.Helper.Model.PDFTypeInfo)?.Id;
            frmMain.ShowDialog();
            frmMain.Dispose();
        }

        private void btnJinGeDriverDown_Click(object sender, EventArgs e)
        {
            var softDownloadUrl = WELRITEC.BaseLibrary.SettingConfig.SystemConfigManager().GetSoftDownloadsUrl();
            OpenUrl(softDownloadUrl);
        }

        private void panel1_MouseDown(object sender, MouseEventArgs e)
        {
            ReleaseCapture();
            // The message sent to this form lets the user drag the borderless window by its header
            // panel.
            SendMessage(this.Handle, 0x112, 0xF012, 0);
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // Stopping the timer first means only this one tick starts a pass.
            timer1.Stop();
            StartCheck();
        }

        private void FrmMainNew_FormClosed(object sender, FormClosedEventArgs e)
        {
            // When the form closes, the controller is told to close its PDF conversion app.
            FrmMainControl.FrmMainControlManager().CloseToPdfApp();
        }
    }
}
