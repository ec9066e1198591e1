namespace CATest
{
    partial class FrmMain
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
            this.pnlTool = new System.Windows.Forms.Panel();
            this.btnSave = new System.Windows.Forms.Button();
            this.btnSeal = new System.Windows.Forms.Button();
            this.btnQRCode = new System.Windows.Forms.Button();
            this.btnTestPdf = new System.Windows.Forms.Button();
            this.btnTestCA = new System.Windows.Forms.Button();
            this.pnlTest = new System.Windows.Forms.Panel();
            this.pnlTool.SuspendLayout();
            this.SuspendLayout();
            // 
            // pnlTool
            // 
            this.pnlTool.Controls.Add(this.btnSave);
            this.pnlTool.Controls.Add(this.btnSeal);
            this.pnlTool.Controls.Add(this.btnQRCode);
            this.pnlTool.Controls.Add(this.btnTestPdf);
            this.pnlTool.Controls.Add(this.btnTestCA);
            this.pnlTool.Dock = System.Windows.Forms.DockStyle.Top;
            this.pnlTool.Location = new System.Drawing.Point(0, 0);
            this.pnlTool.Name = "pnlTool";
            this.pnlTool.Size = new System.Drawing.Size(800, 40);
            this.pnlTool.TabIndex = 0;
            // 
            // btnTestCA
            // 
            this.btnTestCA.Location = new System.Drawing.Point(12, 9);
            this.btnTestCA.Name = "btnTestCA";
            this.btnTestCA.Size = new System.Drawing.Size(90, 23);
            this.btnTestCA.TabIndex = 0;
            this.btnTestCA.Text = "测试CA";
            this.btnTestCA.UseVisualStyleBackColor = true;
            this.btnTestCA.Click += new System.EventHandler(this.btnTestCA_Click);
            // 
            // btnTestPdf
            // 
            this.btnTestPdf.Location = new System.Drawing.Point(108, 9);
            this.btnTestPdf.Name = "btnTestPdf";
            this.btnTestPdf.Size = new System.Drawing.Size(90, 23);
            this.btnTestPdf.TabIndex = 1;
            this.btnTestPdf.Text = "测试签章";
            this.btnTestPdf.UseVisualStyleBackColor = true;
            this.btnTestPdf.Click += new System.EventHandler(this.btnTestPdf_Click);
            // 
            // btnQRCode
            // 
            this.btnQRCode.Enabled = false;
            this.btnQRCode.Location = new System.Drawing.Point(224, 9);
            this.btnQRCode.Name = "btnQRCode";
            this.btnQRCode.Size = new System.Drawing.Size(90, 23);
            this.btnQRCode.TabIndex = 2;
            this.btnQRCode.Text = "扫码取证书";
            this.btnQRCode.UseVisualStyleBackColor = true;
            this.btnQRCode.Click += new System.EventHandler(this.btnQRCode_Click);
            // 
            // btnSeal
            // 
            this.btnSeal.Enabled = false;
            this.btnSeal.Location = new System.Drawing.Point(320, 9);
            this.btnSeal.Name = "btnSeal";
            this.btnSeal.Size = new System.Drawing.Size(90, 23);
            this.btnSeal.TabIndex = 3;
            this.btnSeal.Text = "签章";
            this.btnSeal.UseVisualStyleBackColor = true;
            this.btnSeal.Click += new System.EventHandler(this.btnSeal_Click);
            // 
            // btnSave
            // 
            this.btnSave.Enabled = false;
            this.btnSave.Location = new System.Drawing.Point(416, 9);
            this.btnSave.Name = "btnSave";
            this.btnSave.Size = new System.Drawing.Size(90, 23);
            this.btnSave.TabIndex = 4;
            this.btnSave.Text = "保存";
            this.btnSave.UseVisualStyleBackColor = true;
            this.btnSave.Click += new System.EventHandler(this.btnSave_Click);
            // 
            // pnlTest
            // 
            this.pnlTest.Dock = System.Windows.Forms.DockStyle.Fill;
            this.pnlTest.Location = new System.Drawing.Point(0, 40);
            this.pnlTest.Name = "pnlTest";
            this.pnlTest.Size = new System.Drawing.Size(800, 520);
            this.pnlTest.TabIndex = 1;
            // 
            // FrmMain
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(800, 560);
            this.Controls.Add(this.pnlTest);
            this.Controls.Add(this.pnlTool);
            this.Name = "FrmMain";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "CA及签章测试";
            this.Load += new System.EventHandler(this.FrmMain_Load);
            this.Disposed += new System.EventHandler(this.FrmMain_Disposed);
            this.pnlTool.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel pnlTool;
        private System.Windows.Forms.Button btnTestCA;
        private System.Windows.Forms.Button btnTestPdf;
        private System.Windows.Forms.Button btnQRCode;
        private System.Windows.Forms.Button btnSeal;
        private System.Windows.Forms.Button btnSave;
        private System.Windows.Forms.Panel pnlTest;
    }
}
