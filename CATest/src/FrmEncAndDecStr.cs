/*
 * Encrypts the text in tbSourceStr into tbEncString and decrypts the text in tbEncString into
 * tbDecStr, each click building a new CAHelper from the stored CATypeInfo. Both paths run the same
 * order: reject blank input, check initialization, check for a key, read and select the current
 * certificate ID, check expiry, then call PubKeyEnc or PriKeyDec. An empty result counts as
 * failure and clears the output box.
 */
using System;
using System.Windows.Forms;
using Comm.Library;
using CA.Helper;
using CA.Helper.Model;

namespace CATest
{
    public partial class FrmEncAndDecStr : Form
    {
        /// <summary>
        /// Set only by the second constructor; the parameterless one leaves it null, and it is
        /// passed unchanged to CAHelper.
        /// </summary>
        private CATypeInfo _caTypeInfo;

        /// <summary>
        /// 构造函数
        /// </summary>
        public FrmEncAndDecStr()
        {
            InitializeComponent();
        }

        public FrmEncAndDecStr(CATypeInfo caTypeInfo)
        {
            InitializeComponent();
            _caTypeInfo = caTypeInfo;
        }

        /// <summary>
        /// 加密
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void btnEncStr_Click(object sender, EventArgs e)
        {
            EncStr();
        }

        private void EncStr()
        {
            // Trimming is used only for this blank check; the untrimmed text is what gets
            // encrypted, whereas DecStr passes trimmed text.
            if (string.IsNullOrEmpty(tbSourceStr.Text.Trim()))
            {
                MessageBox.Show("要加密的字符串为空!");
                return;
            }

            LogHelper.WriteLog("开始初始化CA");
            CAHelper caHelper = new CAHelper(_caTypeInfo);
            if (!caHelper.CAComObjInitSuccess)
            {
                this.Invoke(new MethodInvoker(() => {
                    MessageBox.Show("CA初始化失败！");
                }));
                return;
            }
            LogHelper.WriteLog("初始化CA完成");
            if (!caHelper.hasCAKey())
            {
                this.Invoke(new MethodInvoker(() => {
                    MessageBox.Show("没有插入CA！");
                }));
                return;
            }
            LogHelper.WriteLog("开始获取ID");
            // GetCertID runs before GetCurrentCertID, and the ID is applied with
            // SetCurrentCertByID before the empty check below.
            caHelper.GetCertID();
            string id = caHelper.GetCurrentCertID();
            caHelper.SetCurrentCertByID(id);
            LogHelper.WriteLog("ID：" + id);
            // An empty ID ends the method silently, with no message shown.
            if (string.IsNullOrEmpty(id)) return;
            LogHelper.WriteLog("检查证书超期");
            // The return value of CheckCertExpire is not read, so encryption continues whatever it
            // reports.
            caHelper.CheckCertExpire();
            LogHelper.WriteLog("开始公钥加密");
            string encStr = caHelper.PubKeyEnc(tbSourceStr.Text);
            // Invoke runs the delegate on the form's UI thread; when called from the click
            // handler, it runs synchronously.
            this.Invoke(new MethodInvoker(() => {
                if (string.IsNullOrEmpty(encStr))
                {
                    tbEncString.Text = "";
                    MessageBox.Show("字符串加密失败！");
                }
                else
                {
                    tbEncString.Text = encStr;
                    MessageBox.Show("字符串加密成功！");
                }
                Application.DoEvents();
            }));
        }

        /// <summary>
        /// 解密
        /// </summary>
        private void DecStr()
        {
            if (string.IsNullOrEmpty(tbEncString.Text.Trim()))
            {
                MessageBox.Show("要解密的字符串为空!");
                return;
            }

            LogHelper.WriteLog("开始初始化CA");
            CAHelper caHelper = new CAHelper(_caTypeInfo);
            if (!caHelper.CAComObjInitSuccess)
            {
                this.Invoke(new MethodInvoker(() => {
                    MessageBox.Show("CA初始化失败！");
                }));
                return;
            }
            LogHelper.WriteLog("初始化CA完成");
            if (!caHelper.hasCAKey())
            {
                this.Invoke(new MethodInvoker(() => {
                    MessageBox.Show("没有插入CA！");
                }));
                return;
            }
            LogHelper.WriteLog("开始获取ID");
            caHelper.GetCertID();
            string id = caHelper.GetCurrentCertID();
            caHelper.SetCurrentCertByID(id);
            LogHelper.WriteLog("ID：" + id);
            if (string.IsNullOrEmpty(id)) return;
            LogHelper.WriteLog("检查证书超期");
            caHelper.CheckCertExpire();
            LogHelper.WriteLog("开始私钥解密");
            // Unlike EncStr, the result is written to the text box directly, without Invoke.
            string decStr = caHelper.PriKeyDec(tbEncString.Text.Trim());
            if (string.IsNullOrEmpty(decStr))
            {
                tbDecStr.Text = "";
                MessageBox.Show("解密失败");
            }
            else
            {
                tbDecStr.Text = decStr;
                MessageBox.Show("解密成功");
            }
        }

        private void btnDecStr_Click(object sender, EventArgs e)
        {
            DecStr();
        }
    }
}
