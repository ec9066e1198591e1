/*
 * Shows a modal dialog where the user picks a signing mode and one signature image, then returns
 * both through the static ExecSelSignTypeAndImage entry points. Those entry points put the viewer,
 * service address, token, transaction code and an optional caller-supplied image list into static
 * fields before ShowDialog, because the form's Load handler and worker thread read them from
 * there. On Load, a background thread takes or fetches the image list and posts a callback to the
 * UI thread that either cancels the dialog or fills the flow panel with one CtrlSignImage per
 * image. The mode comes back as 1 to 4, or -1 when the dialog is not accepted or no mode is
 * checked.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Newtonsoft.Json.Serialization;
using WELRITEC.SweepCodeSignService.Model;
using Comm.Library;
using WELRITEC.SweepCodeSignService.Package;
using System.Threading;

namespace QRCodePDF1
{
    /// <summary>
    /// 选择签章类型及签章图片
    /// </summary>
    public partial class FrmSelSignTypeAndImage : Form
    {
        #region == 字段 ==

        /// <summary>
        /// Trimmed keyword text, set only when confirming in keyword mode, so the keyword out value
        /// is null for the other modes.
        /// </summary>
        private string _keyword;
        /// <summary>
        /// Static hit count, stored on a successful keyword confirm and copied to the out parameter
        /// only after OK.
        /// </summary>
        private static int _keywordCount;
        /// <summary>
        /// Static so the entry point can set it before the form instance exists; btnConfirm_Click
        /// searches this viewer for the keyword.
        /// </summary>
        private static AxPDFViewerLib.AxAxPDFViewer _axAxPDFViewer;
        private ISweepCodeSignService _sweepCodeSignService;
        /// <summary>
        /// Service address, token and transaction code are static because the worker thread reads
        /// them after ExecSelSignTypeAndImage has stored them.
        /// </summary>
        private static string _serviceUrl;
        private static string _accessToken;
        private static string _unifiedTransactionCode;
        private List<SignImage> _signImageList;
        private SignImage _selectedSignImage = null;
        /// <summary>
        /// Caller-supplied list; when non-null the worker thread uses it instead of calling the
        /// service.
        /// </summary>
        private static List<SignImage> _givenSignImageList;

        #endregion

        #region 执行界面

        /// <summary>
        /// 执行选择签章类型及签章图片
        /// </summary>
        public static int ExecSelSignTypeAndImage(string accessToken, string unifiedTransactionCode, string serviceUrl, AxPDFViewerLib.AxAxPDFViewer axAxPDFViewer, out SignImage signImage, out string keyword,out int keywordCount)
        {
            // Must be set before ShowDialog, since every handler that needs the viewer runs inside
            // the modal loop.
            _axAxPDFViewer = axAxPDFViewer;
            using (FrmSelSignTypeAndImage frm = new FrmSelSignTypeAndImage())
            {
                signImage = null;
                keyword = "";
                keywordCount = 0;

                _serviceUrl = serviceUrl;
                _accessToken = accessToken;
                _unifiedTransactionCode = unifiedTransactionCode;

                // Blocks until the dialog closes; OK only comes from btnConfirm_Click, Cancel from
                // the cancel button or the failed-fetch path in Load.
                if (frm.ShowDialog() == DialogResult.OK)
                {
                    signImage = frm._selectedSignImage;
                    keyword = frm._keyword;
                    keywordCount = _keywordCount;
                    // The mode is read from the radio buttons here, before the using block
                    // disposes the form.
                    return frm.GetSignType();
                }
            }

            return -1;
        }

        /// <summary>
        /// 执行选择签章类型及签章图片，签章图片列表由调用者给出
        /// </summary>
        public static int ExecSelSignTypeAndImage(List<SignImage> signImageList, AxPDFViewerLib.AxAxPDFViewer axAxPDFViewer, out SignImage signImage, out string keyword, out int keywordCount)
        {
            _givenSignImageList = signImageList;
            try
            {
                // Nulls for the service values are passed on, since the non-null given list is
                // used in place of a service call.
                return ExecSelSignTypeAndImage(null, null, null, axAxPDFViewer, out signImage, out keyword, out keywordCount);
            }
            finally
            {
                // Reset in finally, even if the dialog throws, so a later call through the other
                // overload fetches from the service again.
                _givenSignImageList = null;
            }
        }

        #endregion

        #region == 构造函数 ==
        /// <summary>
        /// 构造方法
        /// </summary>
        public FrmSelSignTypeAndImage()
        {
            InitializeComponent();

            // The loading panel stays up until the fetch callback hides it.
            this.pnlLoadingSignImage.Visible = true;
        }
         
        #endregion

        #region == 事件 ==
        /// <summary>
        /// 获取签章图片地址
        /// </summary>
        private void cbSignImage_CheckedChanged(object sender, EventArgs e)
        {
            // Makes the image check boxes behave like radio buttons: the checked box becomes the
            // selection and every other box is unchecked.
            CheckBox checkBox = sender as CheckBox;
            if (checkBox.Checked)
            {
                _selectedSignImage = checkBox.Tag as SignImage;

                foreach (object obj in this.flowLayoutPanel1.Controls)
                {
                    if (obj is CtrlSignImage)
                    {
                        CtrlSignImage ctrl = obj as CtrlSignImage;
                        if (ctrl.cbSignImage == checkBox)
                        {
                            continue;
                        }
                        // The handler is detached while unchecking so the change does not re-enter
                        // this method; unchecking the selected box itself leaves
                        // _selectedSignImage unchanged.
                        ctrl.cbSignImage.CheckedChanged -= cbSignImage_CheckedChanged;
                        ctrl.cbSignImage.Checked = false;
                        ctrl.cbSignImage.CheckedChanged += cbSignImage_CheckedChanged;
                    }
                }
                
            }
        }

        /// <summary>
        /// 获取选中的签章类型
        /// </summary>
        /// <returns>返回签章类型</returns>
        public int GetSignType()
        {
            // Maps the checked button to the mode code: current page 1, all pages 2, rbQiFeng 3,
            // keyword 4.
            if (this.rbCurrPage.Checked)
                return 1;
            else if (this.rbAllPages.Checked)
                return 2;
            else if (this.rbQiFeng.Checked)
                return 3;
            else if (this.rbKeyWord.Checked)
            {
                return 4;
            }

            return -1;
        }

        private void FrmSelSignTypeAndImage_Load(object sender, EventArgs e)
        {
            // Focusing the keyword box selects keyword mode, which then enables the box through
            // rbKeyWord_CheckedChanged.
            this.txtKeyWord.GotFocus += (x, y) => { rbKeyWord.Checked = true; };

            // The callback runs on the UI thread once the list is known; an empty or null list
            // closes the dialog as Cancel, so the caller gets -1.
            GetSealImageAsync(() =>
            {
                pnlLoadingSignImage.Visible = false;

                if (_signImageList == null || _signImageList.Count == 0)
                {
                    string msgstr = "获取签章图片失败,请确定是否有签章权限!";
                    Consts.LangHelper.GetValueByKey("MSG_fgsp", ref msgstr);
                    MessageBox.Show(msgstr);
                    DialogResult = DialogResult.Cancel;
                }
                else
                {
                    SetSignImage(_signImageList);
                }
            });
            // Runs at once, while the fetch is still in progress on the worker thread.
            SetControlLanguage();
        }

        /// <summary>
        /// 设置控件多语言
        /// </summary>
        private void SetControlLanguage()
        {
            try
            {
                string text = this.Text;
                // The title is translated by its own key; GetControls translates the child
                // controls under this form's Name. Any failure is only logged, leaving the
                // designer texts.
                this.Text = Consts.LangHelper.GetValueByKey("FrmSelSignTypeAndImage_FrmSelSignTypeAndImage", ref text); 
                Consts.LangHelper.GetControls(this.Name, this);
            }
            catch (Exception ex)
            {
                LogHelper.WriteLog("转换多语言是出错：", ex);
            }
            
        }
                
        /// <summary>
        /// In keyword mode the dialog only closes after a non-empty keyword is found at least once;
        /// other modes close with OK at once, with whatever image the check boxes last selected.
        /// </summary>
        private void btnConfirm_Click(object sender, EventArgs e)
        {
            if (rbKeyWord.Checked)
            {
                _keyword = txtKeyWord.Text.Trim();
                if (string.IsNullOrEmpty(_keyword))
                {
                    string msgStr = "请输入关键字！";
                    Consts.LangHelper.GetValueByKey("MSG_pekw", ref msgStr); 
                    MessageBox.Show(msgStr);
                    txtKeyWord.Focus();
                }
                else
                {
                    // The keyword count is the viewer's hit count for the keyword; zero keeps the
                    // dialog open so the user can edit the keyword.
                    int keywordCount = _axAxPDFViewer.FindKeyword(_keyword, false);
                    if (keywordCount == 0)
                    {
                        string msgStr = "没有找到关键字！";
                        Consts.LangHelper.GetValueByKey("MSG_nkf", ref msgStr);
                        MessageBox.Show(msgStr);
                    }
                    else
                    {
                        _keywordCount = keywordCount;
                        DialogResult = DialogResult.OK;
                    }
                }
            }
            else
            {
                DialogResult = DialogResult.OK;
            }
        }

        private void rbKeyWord_CheckedChanged(object sender, EventArgs e)
        {
            // The keyword box is editable only while keyword mode is checked.
            txtKeyWord.Enabled = rbKeyWord.Checked;
        }
        #endregion

        #region == 方法 ==
        /// <summary>
        /// 获取印章图片
        /// </summary>
        /// <param name="callBack"></param>
        private void GetSealImageAsync(Action callBack)
        {
            pnlLoadingSignImage.Visible = true;
            Thread thread = new Thread(() =>
                {
                    string outInfo = "";
                    // Runs on a worker thread; the list is read later by the UI-thread callback,
                    // which only runs after this assignment. A list handed in is not fetched.
                    _signImageList = _givenSignImageList ?? GetSweepCodeSignService().GetSignaturePicListInfo1(_accessToken, _unifiedTransactionCode, out outInfo);

                    // If the form has no handle any more, the result is dropped and the callback
                    // never runs.
                    if (this.IsHandleCreated)
                    {
                        // Marshals back to the UI thread because the callback touches controls and
                        // sets DialogResult. Posted: under Mono, Invoke during Load runs it on this thread.
                        this.BeginInvoke((MethodInvoker)(() =>
                            {
                                callBack();
                                // Logged after each callback with whatever outInfo the service
                                // returned; it stays empty when a given list was used.
                                LogHelper.WriteLog("获取签章图片失败：" + outInfo);
                            }));
                    }
                });
            //把线程设置为后台线程
            thread.IsBackground = true;
            //启动线程
            thread.Start();
        }

        /// <summary>
        /// 获取签章接口对象
        /// </summary>
        private ISweepCodeSignService GetSweepCodeSignService()
        {
            // Created once per form instance and pointed at the static service URL on first use.
            if (_sweepCodeSignService == null)
            {
                _sweepCodeSignService = Factory.SweepCodeSignService();
                _sweepCodeSignService.SetServiceUrl(_serviceUrl);
                
            }
            return _sweepCodeSignService;
        }

        /// <summary>
        /// 设置签章图片信息
        /// </summary>
        /// <param name="signImageList">签章图片类型列表</param>
        private void SetSignImage(List<SignImage> signImageList)
        {
            // With a single image its box is disabled and the image is selected directly; with
            // several, each box gets the exclusive-check handler.
            if (signImageList != null && signImageList.Count > 0)
            {
                foreach (SignImage signImage in signImageList)
                {
                    CtrlSignImage ctrlSignImage = new CtrlSignImage(signImage);
                    this.flowLayoutPanel1.Controls.Add(ctrlSignImage);
                    
                    if (signImageList.Count == 1)
                    {
                        ctrlSignImage.cbSignImage.Enabled = false;
                        _selectedSignImage = ctrlSignImage.cbSignImage.Tag as SignImage;
                        
                    }
                    else
                    {
                        ctrlSignImage.cbSignImage.CheckedChanged += new EventHandler(cbSignImage_CheckedChanged);
                    }
                }


                //默认选中第一个
                if (this.flowLayoutPanel1.Controls.Count > 0 && this.flowLayoutPanel1.Controls[0] is CtrlSignImage)
                {
                    CtrlSignImage ctrlSignImage = this.flowLayoutPanel1.Controls[0] as CtrlSignImage;
                    ctrlSignImage.cbSignImage.Checked = true;
                }
            }
        }

        /// <summary>
        /// Spreads the children evenly across the parent with equal gaps left, right and between,
        /// each vertically centred. Example: a 571-wide group holding buttons 83, 111 and 69 wide
        /// gives (571 - 263) / 4 = 77, so x = 77, 237 and 425.
        /// </summary>
        private void SortHorizontal(Control parentControl)
        {
            List<Control> controls = new List<Control>();
            if (parentControl.Controls.Count == 0)
            {
                return;
            }

            double controlWidths = 0;
            foreach (Control control in parentControl.Controls)
            {
                controlWidths += control.Width;
                controls.Add(control);
            }

            int space = (int)(parentControl.Width - controlWidths) / (parentControl.Controls.Count + 1);
            // Sorting by current X keeps the on-screen left-to-right order rather than the
            // Controls collection order.
            controls.Sort((a, b) => a.Location.X - b.Location.X);

            for (int i = 0; i < controls.Count; i++)
            {
                // Top is half the free height, so each child is centred vertically on its own.
                var top = (parentControl.Height - controls[i].Height) / 2;
                if (i == 0)//第一个
                {
                    controls[i].Location = new Point(space, top);
                }
                else
                {
                    //左边间距
                    controls[i].Location = new Point(controls[i - 1].Right + space, top);
                }
                Console.WriteLine(controls[i].Location.X);
            }

        }

        #endregion

        /// <summary>
        /// Wired to all three visible mode buttons; they are AutoSize, so a caption change alters
        /// their width and the group is re-spaced.
        /// </summary>
        private void rbCurrPage_SizeChanged(object sender, EventArgs e)
        {
            SortHorizontal(this.signTypeGroupBox);
        }
    }
}
