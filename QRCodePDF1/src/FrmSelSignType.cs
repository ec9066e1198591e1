/*
 * A modal dialog that lets the user pick one of four placement options and returns it as a numeric
 * code. ExecSelSignType stores the viewer in a static field, shows the form, and reads the results
 * back once the dialog returns OK. For the keyword option, the confirm handler searches that
 * viewer first and closes the dialog only if the search finds something. The static viewer and
 * _keywordCount are shared between the static entry point and the form's handlers.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using AxPDFViewerLib;

namespace QRCodePDF1
{
    public class FrmSelSignType : Form
    {
        /// <summary>
        /// Set by the confirm handler from the trimmed text box and read by ExecSelSignType after
        /// the dialog returns OK.
        /// </summary>
        private string _keyword;
        private static int _keywordCount;
        private static AxAxPDFViewer _axAxPDFViewer;

        private System.Windows.Forms.Button btnConfirm;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox signTypeGroupBox;
        private System.Windows.Forms.RadioButton rbQiFeng;
        private System.Windows.Forms.RadioButton rbAllPages;
        private System.Windows.Forms.RadioButton rbCurrPage;
        private System.Windows.Forms.TextBox txtKeyWord;
        private System.Windows.Forms.RadioButton rbKeyWord;

        /// <summary>
        /// Returns 1 current page, 2 all pages, 3 rbQiFeng, 4 keyword, or -1 on cancel; keyword and
        /// keywordCount are empty and zero unless the dialog is confirmed.
        /// </summary>
        public static int ExecSelSignType(AxAxPDFViewer axAxPDFViewer, out string keyword, out int keywordCount)
        {
            // The viewer is kept in a static field because the confirm handler searches it; each
            // call overwrites it, so only one dialog should be open at a time.
            _axAxPDFViewer = axAxPDFViewer;
            // The form's fields are read inside the using block, before the form is disposed.
            using (var sel = new FrmSelSignType())
            {
                keyword = "";
                keywordCount = 0;
                // Only the confirm handler sets OK; the cancel button, Escape and closing the
                // window all return Cancel, which gives -1.
                if (sel.ShowDialog() == DialogResult.OK)
                {
                    keyword = sel._keyword;
                    // _keywordCount is static and is only set on a successful keyword search, so after
                    // a non-keyword choice it may still hold the count from an earlier call.
                    keywordCount = _keywordCount;
                    return sel.GetSignType();
                }
            }
            return -1;//Cancel
        }

        private System.ComponentModel.IContainer components = null;

        public FrmSelSignType()
        {
            InitializeComponent();
            // Focusing the disabled-by-default text box selects the keyword option, which in turn
            // enables the box.
            txtKeyWord.GotFocus += (x, y) => { rbKeyWord.Checked = true; };
        }

        /// <summary>
        /// The options are checked in order. All four sit in one group box, so at most one is
        /// checked, and rbAllPages starts checked, so -1 appears only if none is checked.
        /// </summary>
        public int GetSignType()
        {
            if (rbCurrPage.Checked) return 1;
            else if (rbAllPages.Checked) return 2;
            else if (rbQiFeng.Checked) return 3;
            else if (rbKeyWord.Checked) return 4;
            return -1;
        }

        private void btnConfirm_Click(object sender, EventArgs e)
        {
            if (rbKeyWord.Checked)
            {
                // The keyword is trimmed, so whitespace-only input counts as empty and is
                // rejected.
                _keyword = txtKeyWord.Text.Trim();
                if (string.IsNullOrEmpty(_keyword))
                {
                    MessageBox.Show("请输入关键字！");
                    txtKeyWord.Focus();
                }
                else
                {
                    // FindKeyword's result is used as an occurrence count: zero keeps the dialog
                    // open with a message, any other value is stored and closes it with OK.
                    var keywordCount = _axAxPDFViewer.FindKeyword(_keyword, false);
                    if (keywordCount == 0)
                    {
                        MessageBox.Show("没有找到关键字！");
                    }
                    else
                    {
                        _keywordCount = keywordCount;
                        // Setting DialogResult closes the modal form. btnConfirm has no
                        // DialogResult of its own, so rejected input leaves the dialog open.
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
            // CheckedChanged also fires when the option is unchecked, so choosing any other option
            // disables the text box again.
            txtKeyWord.Enabled = rbKeyWord.Checked;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }


        /// <summary>
        /// AcceptButton makes Enter run the same validation as clicking btnConfirm, and
        /// CancelButton maps Escape to Cancel.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnConfirm = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.signTypeGroupBox = new System.Windows.Forms.GroupBox();
            this.rbQiFeng = new System.Windows.Forms.RadioButton();
            this.rbAllPages = new System.Windows.Forms.RadioButton();
            this.rbCurrPage = new System.Windows.Forms.RadioButton();
            this.txtKeyWord = new System.Windows.Forms.TextBox();
            this.rbKeyWord = new System.Windows.Forms.RadioButton();
            this.signTypeGroupBox.SuspendLayout();
            this.SuspendLayout();
            // 
            // btnConfirm
            // 
            this.btnConfirm.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnConfirm.Location = new System.Drawing.Point(59, 234);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(88, 30);
            this.btnConfirm.TabIndex = 1;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.Anchor = System.Windows.Forms.AnchorStyles.Bottom;
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(153, 234);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 30);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // signTypeGroupBox
            // 
            this.signTypeGroupBox.Anchor = ((System.Windows.Forms.AnchorStyles)((((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Bottom)
            | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.signTypeGroupBox.Controls.Add(this.txtKeyWord);
            this.signTypeGroupBox.Controls.Add(this.rbKeyWord);
            this.signTypeGroupBox.Controls.Add(this.rbQiFeng);
            this.signTypeGroupBox.Controls.Add(this.rbAllPages);
            this.signTypeGroupBox.Controls.Add(this.rbCurrPage);
            this.signTypeGroupBox.Location = new System.Drawing.Point(12, 12);
            this.signTypeGroupBox.Name = "signTypeGroupBox";
            this.signTypeGroupBox.Size = new System.Drawing.Size(283, 206);
            this.signTypeGroupBox.TabIndex = 3;
            this.signTypeGroupBox.TabStop = false;
            this.signTypeGroupBox.Text = "签章类型";
            // 
            // rbQiFeng
            // 
            this.rbQiFeng.AutoSize = true;
            this.rbQiFeng.Location = new System.Drawing.Point(24, 119);
            this.rbQiFeng.Name = "rbQiFeng";
            this.rbQiFeng.Size = new System.Drawing.Size(69, 24);
            this.rbQiFeng.TabIndex = 3;
            this.rbQiFeng.Text = "骑缝章";
            this.rbQiFeng.UseVisualStyleBackColor = true;
            // 
            // rbAllPages
            // 
            this.rbAllPages.AutoSize = true;
            this.rbAllPages.Checked = true;
            this.rbAllPages.Location = new System.Drawing.Point(24, 76);
            this.rbAllPages.Name = "rbAllPages";
            this.rbAllPages.Size = new System.Drawing.Size(111, 24);
            this.rbAllPages.TabIndex = 2;
            this.rbAllPages.TabStop = true;
            this.rbAllPages.Text = "全部页面签章";
            this.rbAllPages.UseVisualStyleBackColor = true;
            // 
            // rbCurrPage
            // 
            this.rbCurrPage.AutoSize = true;
            this.rbCurrPage.Location = new System.Drawing.Point(24, 33);
            this.rbCurrPage.Name = "rbCurrPage";
            this.rbCurrPage.Size = new System.Drawing.Size(83, 24);
            this.rbCurrPage.TabIndex = 1;
            this.rbCurrPage.Text = "单页签章";
            this.rbCurrPage.UseVisualStyleBackColor = true;
            // 
            // txtKeyWord
            // 
            this.txtKeyWord.Enabled = false;
            this.txtKeyWord.Location = new System.Drawing.Point(127, 161);
            this.txtKeyWord.Name = "txtKeyWord";
            this.txtKeyWord.Size = new System.Drawing.Size(138, 26);
            this.txtKeyWord.TabIndex = 6;
            // 
            // rbKeyWord
            // 
            this.rbKeyWord.AutoSize = true;
            this.rbKeyWord.Location = new System.Drawing.Point(24, 162);
            this.rbKeyWord.Name = "rbKeyWord";
            this.rbKeyWord.Size = new System.Drawing.Size(97, 24);
            this.rbKeyWord.TabIndex = 5;
            this.rbKeyWord.Text = "关键字盖章";
            this.rbKeyWord.UseVisualStyleBackColor = true;
            this.rbKeyWord.CheckedChanged += new System.EventHandler(this.rbKeyWord_CheckedChanged);
            // 
            // FrmSelSignType
            // 
            this.AcceptButton = this.btnConfirm;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(307, 281);
            this.Controls.Add(this.signTypeGroupBox);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfirm);
            this.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSelSignType";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择签章类型";
            this.signTypeGroupBox.ResumeLayout(false);
            this.signTypeGroupBox.PerformLayout();
            this.ResumeLayout(false);

        }
    }
}
