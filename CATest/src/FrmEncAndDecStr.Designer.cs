namespace CATest
{
    partial class FrmEncAndDecStr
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
            this.label1 = new System.Windows.Forms.Label();
            this.tbSourceStr = new System.Windows.Forms.TextBox();
            this.btnEncStr = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.tbEncString = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.tbDecStr = new System.Windows.Forms.TextBox();
            this.btnDecStr = new System.Windows.Forms.Button();
            this.SuspendLayout();
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(38, 39);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 12);
            this.label1.TabIndex = 0;
            this.label1.Text = "源串：";
            // 
            // tbSourceStr
            // 
            this.tbSourceStr.Location = new System.Drawing.Point(80, 36);
            this.tbSourceStr.Multiline = true;
            this.tbSourceStr.Name = "tbSourceStr";
            this.tbSourceStr.Size = new System.Drawing.Size(619, 21);
            this.tbSourceStr.TabIndex = 1;
            // 
            // btnEncStr
            // 
            this.btnEncStr.Location = new System.Drawing.Point(705, 34);
            this.btnEncStr.Name = "btnEncStr";
            this.btnEncStr.Size = new System.Drawing.Size(75, 23);
            this.btnEncStr.TabIndex = 2;
            this.btnEncStr.Text = "加密";
            this.btnEncStr.UseVisualStyleBackColor = true;
            this.btnEncStr.Click += new System.EventHandler(this.btnEncStr_Click);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(25, 75);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(53, 12);
            this.label2.TabIndex = 0;
            this.label2.Text = "加密串：";
            // 
            // tbEncString
            // 
            this.tbEncString.Location = new System.Drawing.Point(80, 72);
            this.tbEncString.Multiline = true;
            this.tbEncString.Name = "tbEncString";
            this.tbEncString.Size = new System.Drawing.Size(619, 144);
            this.tbEncString.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(25, 237);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(53, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "解密串：";
            // 
            // tbDecStr
            // 
            this.tbDecStr.Location = new System.Drawing.Point(80, 234);
            this.tbDecStr.Multiline = true;
            this.tbDecStr.Name = "tbDecStr";
            this.tbDecStr.Size = new System.Drawing.Size(619, 21);
            this.tbDecStr.TabIndex = 1;
            // 
            // btnDecStr
            // 
            this.btnDecStr.Location = new System.Drawing.Point(705, 72);
            this.btnDecStr.Name = "btnDecStr";
            this.btnDecStr.Size = new System.Drawing.Size(75, 23);
            this.btnDecStr.TabIndex = 2;
            this.btnDecStr.Text = "解密";
            this.btnDecStr.UseVisualStyleBackColor = true;
            this.btnDecStr.Click += new System.EventHandler(this.btnDecStr_Click);
            // 
            // FrmEncAndDecStr
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(805, 293);
            this.Controls.Add(this.btnDecStr);
            this.Controls.Add(this.btnEncStr);
            this.Controls.Add(this.tbEncString);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.tbDecStr);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.tbSourceStr);
            this.Controls.Add(this.label1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "FrmEncAndDecStr";
            this.Text = "字符串私钥加密与解密";
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox tbSourceStr;
        private System.Windows.Forms.Button btnEncStr;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox tbEncString;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox tbDecStr;
        private System.Windows.Forms.Button btnDecStr;
    }
}
