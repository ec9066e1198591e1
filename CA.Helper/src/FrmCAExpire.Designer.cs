namespace CA.Helper
{
    partial class FrmCAExpire
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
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
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            this.lblMessage = new System.Windows.Forms.Label();
            this.lblOrgName = new System.Windows.Forms.Label();
            this.llUpdateCert = new System.Windows.Forms.LinkLabel();
            this.btnOK = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // lblMessage
            // 
            this.lblMessage.Location = new System.Drawing.Point(20, 20);
            this.lblMessage.Name = "lblMessage";
            this.lblMessage.Size = new System.Drawing.Size(400, 36);
            this.lblMessage.TabIndex = 0;
            // 
            // lblOrgName
            // 
            this.lblOrgName.Location = new System.Drawing.Point(20, 60);
            this.lblOrgName.Name = "lblOrgName";
            this.lblOrgName.Size = new System.Drawing.Size(400, 24);
            this.lblOrgName.TabIndex = 1;
            // 
            // llUpdateCert
            // 
            this.llUpdateCert.AutoSize = true;
            this.llUpdateCert.Location = new System.Drawing.Point(20, 92);
            this.llUpdateCert.Name = "llUpdateCert";
            this.llUpdateCert.Size = new System.Drawing.Size(53, 12);
            this.llUpdateCert.TabIndex = 2;
            this.llUpdateCert.TabStop = true;
            this.llUpdateCert.Text = "更新证书";
            this.llUpdateCert.LinkClicked += new System.Windows.Forms.LinkLabelLinkClickedEventHandler(this.llUpdateCert_LinkClicked);
            // 
            // btnOK
            // 
            this.btnOK.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.btnOK.Location = new System.Drawing.Point(345, 115);
            this.btnOK.Name = "btnOK";
            this.btnOK.Size = new System.Drawing.Size(75, 23);
            this.btnOK.TabIndex = 3;
            this.btnOK.Text = "确定";
            this.btnOK.UseVisualStyleBackColor = true;
            // 
            // FrmCAExpire
            // 
            this.AcceptButton = this.btnOK;
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(440, 150);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.llUpdateCert);
            this.Controls.Add(this.lblOrgName);
            this.Controls.Add(this.lblMessage);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmCAExpire";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "证书过期提醒";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label lblMessage;
        private System.Windows.Forms.Label lblOrgName;
        private System.Windows.Forms.LinkLabel llUpdateCert;
        private System.Windows.Forms.Button btnOK;
    }
}
