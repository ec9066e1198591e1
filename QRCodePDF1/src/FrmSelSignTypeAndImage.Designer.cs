namespace QRCodePDF1
{
    partial class FrmSelSignTypeAndImage
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.btnConfirm = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.signTypeGroupBox = new System.Windows.Forms.GroupBox();
            this.txtKeyWord = new System.Windows.Forms.TextBox();
            this.rbKeyWord = new System.Windows.Forms.RadioButton();
            this.rbQiFeng = new System.Windows.Forms.RadioButton();
            this.rbAllPages = new System.Windows.Forms.RadioButton();
            this.rbCurrPage = new System.Windows.Forms.RadioButton();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.flowLayoutPanel1 = new System.Windows.Forms.FlowLayoutPanel();
            this.pnlLoadingSignImage = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblInfo = new System.Windows.Forms.Label();
            this.signTypeGroupBox.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.pnlLoadingSignImage.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.SuspendLayout();
            // 
            // btnConfirm
            // 
            this.btnConfirm.Location = new System.Drawing.Point(381, 314);
            this.btnConfirm.Name = "btnConfirm";
            this.btnConfirm.Size = new System.Drawing.Size(88, 30);
            this.btnConfirm.TabIndex = 1;
            this.btnConfirm.Text = "确定";
            this.btnConfirm.UseVisualStyleBackColor = true;
            this.btnConfirm.Click += new System.EventHandler(this.btnConfirm_Click);
            // 
            // btnCancel
            // 
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Location = new System.Drawing.Point(475, 314);
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.Size = new System.Drawing.Size(88, 30);
            this.btnCancel.TabIndex = 2;
            this.btnCancel.Text = "取消";
            this.btnCancel.UseVisualStyleBackColor = true;
            // 
            // signTypeGroupBox
            // 
            this.signTypeGroupBox.Controls.Add(this.rbQiFeng);
            this.signTypeGroupBox.Controls.Add(this.rbAllPages);
            this.signTypeGroupBox.Controls.Add(this.rbCurrPage);
            this.signTypeGroupBox.Location = new System.Drawing.Point(12, 12);
            this.signTypeGroupBox.Name = "signTypeGroupBox";
            this.signTypeGroupBox.Size = new System.Drawing.Size(571, 72);
            this.signTypeGroupBox.TabIndex = 3;
            this.signTypeGroupBox.TabStop = false;
            this.signTypeGroupBox.Text = "选择签章类型";
            // 
            // txtKeyWord
            // 
            this.txtKeyWord.Enabled = false;
            this.txtKeyWord.Location = new System.Drawing.Point(144, 320);
            this.txtKeyWord.Name = "txtKeyWord";
            this.txtKeyWord.Size = new System.Drawing.Size(138, 26);
            this.txtKeyWord.TabIndex = 4;
            this.txtKeyWord.Visible = false;
            // 
            // rbKeyWord
            // 
            this.rbKeyWord.AutoSize = true;
            this.rbKeyWord.Location = new System.Drawing.Point(42, 320);
            this.rbKeyWord.Name = "rbKeyWord";
            this.rbKeyWord.Size = new System.Drawing.Size(97, 24);
            this.rbKeyWord.TabIndex = 3;
            this.rbKeyWord.Text = "关键字盖章";
            this.rbKeyWord.UseVisualStyleBackColor = true;
            this.rbKeyWord.Visible = false;
            this.rbKeyWord.CheckedChanged += new System.EventHandler(this.rbKeyWord_CheckedChanged);
            // 
            // rbQiFeng
            // 
            this.rbQiFeng.AutoSize = true;
            this.rbQiFeng.Location = new System.Drawing.Point(418, 33);
            this.rbQiFeng.Name = "rbQiFeng";
            this.rbQiFeng.Size = new System.Drawing.Size(69, 24);
            this.rbQiFeng.TabIndex = 3;
            this.rbQiFeng.Text = "骑缝章";
            this.rbQiFeng.UseVisualStyleBackColor = true;
            this.rbQiFeng.SizeChanged += new System.EventHandler(this.rbCurrPage_SizeChanged);
            // 
            // rbAllPages
            // 
            this.rbAllPages.AutoSize = true;
            this.rbAllPages.Checked = true;
            this.rbAllPages.Location = new System.Drawing.Point(237, 33);
            this.rbAllPages.Name = "rbAllPages";
            this.rbAllPages.Size = new System.Drawing.Size(111, 24);
            this.rbAllPages.TabIndex = 2;
            this.rbAllPages.TabStop = true;
            this.rbAllPages.Text = "全部页面签章";
            this.rbAllPages.UseVisualStyleBackColor = true;
            this.rbAllPages.SizeChanged += new System.EventHandler(this.rbCurrPage_SizeChanged);
            // 
            // rbCurrPage
            // 
            this.rbCurrPage.AutoSize = true;
            this.rbCurrPage.Location = new System.Drawing.Point(84, 33);
            this.rbCurrPage.Name = "rbCurrPage";
            this.rbCurrPage.Size = new System.Drawing.Size(83, 24);
            this.rbCurrPage.TabIndex = 1;
            this.rbCurrPage.Text = "单页签章";
            this.rbCurrPage.UseVisualStyleBackColor = true;
            this.rbCurrPage.SizeChanged += new System.EventHandler(this.rbCurrPage_SizeChanged);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.flowLayoutPanel1);
            this.groupBox1.Location = new System.Drawing.Point(14, 93);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(569, 218);
            this.groupBox1.TabIndex = 4;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "选择签章图片";
            // 
            // flowLayoutPanel1
            // 
            this.flowLayoutPanel1.AutoScroll = true;
            this.flowLayoutPanel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.flowLayoutPanel1.Location = new System.Drawing.Point(3, 35);
            this.flowLayoutPanel1.Name = "flowLayoutPanel1";
            this.flowLayoutPanel1.Padding = new System.Windows.Forms.Padding(15, 0, 15, 0);
            this.flowLayoutPanel1.Size = new System.Drawing.Size(563, 180);
            this.flowLayoutPanel1.TabIndex = 2;
            // 
            // pnlLoadingSignImage
            // 
            this.pnlLoadingSignImage.BackColor = System.Drawing.Color.DimGray;
            this.pnlLoadingSignImage.Controls.Add(this.pictureBox1);
            this.pnlLoadingSignImage.Controls.Add(this.lblInfo);
            this.pnlLoadingSignImage.Location = new System.Drawing.Point(163, 150);
            this.pnlLoadingSignImage.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnlLoadingSignImage.Name = "pnlLoadingSignImage";
            this.pnlLoadingSignImage.Size = new System.Drawing.Size(269, 77);
            this.pnlLoadingSignImage.TabIndex = 3;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Anchor = ((System.Windows.Forms.AnchorStyles)(System.Windows.Forms.AnchorStyles.Left));
            this.pictureBox1.Image = global::QRCodePDF1.Properties.Resources.loading;
            this.pictureBox1.Location = new System.Drawing.Point(12, 16);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(46, 44);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox1.TabIndex = 1;
            this.pictureBox1.TabStop = false;
            // 
            // lblInfo
            // 
            this.lblInfo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.lblInfo.ForeColor = System.Drawing.Color.White;
            this.lblInfo.Location = new System.Drawing.Point(64, 28);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(202, 20);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "正在获取签章图片...";
            this.lblInfo.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            // 
            // FrmSelSignTypeAndImage
            // 
            this.AcceptButton = this.btnConfirm;
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.None;
            this.CancelButton = this.btnCancel;
            this.ClientSize = new System.Drawing.Size(595, 356);
            this.Controls.Add(this.txtKeyWord);
            this.Controls.Add(this.pnlLoadingSignImage);
            this.Controls.Add(this.rbKeyWord);
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.signTypeGroupBox);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnConfirm);
            this.Font = new System.Drawing.Font("微软雅黑", 14F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel, ((byte)(134)));
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmSelSignTypeAndImage";
            this.ShowIcon = false;
            this.ShowInTaskbar = false;
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "选择签章类型及图片";
            this.Load += new System.EventHandler(this.FrmSelSignTypeAndImage_Load);
            this.signTypeGroupBox.ResumeLayout(false);
            this.signTypeGroupBox.PerformLayout();
            this.groupBox1.ResumeLayout(false);
            this.pnlLoadingSignImage.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Button btnConfirm;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.GroupBox signTypeGroupBox;
        private System.Windows.Forms.RadioButton rbQiFeng;
        private System.Windows.Forms.RadioButton rbAllPages;
        private System.Windows.Forms.RadioButton rbCurrPage;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.FlowLayoutPanel flowLayoutPanel1;
        private System.Windows.Forms.RadioButton rbKeyWord;
        private System.Windows.Forms.TextBox txtKeyWord;
        private System.Windows.Forms.Panel pnlLoadingSignImage;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.PictureBox pictureBox1;


    }
}
