namespace QRCodePDF1
{
    partial class CtrlSignImage
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.PictureBox picSignImage;
        public System.Windows.Forms.CheckBox cbSignImage;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region 组件设计器生成的代码

        private void InitializeComponent()
        {
            this.picSignImage = new System.Windows.Forms.PictureBox();
            this.cbSignImage = new System.Windows.Forms.CheckBox();
            ((System.ComponentModel.ISupportInitialize)(this.picSignImage)).BeginInit();
            this.SuspendLayout();
            // 
            // picSignImage
            // 
            this.picSignImage.Location = new System.Drawing.Point(5, 5);
            this.picSignImage.Name = "picSignImage";
            this.picSignImage.Size = new System.Drawing.Size(120, 120);
            this.picSignImage.SizeMode = System.Windows.Forms.PictureBoxSizeMode.Zoom;
            this.picSignImage.TabIndex = 0;
            this.picSignImage.TabStop = false;
            // 
            // cbSignImage
            // 
            this.cbSignImage.Location = new System.Drawing.Point(55, 130);
            this.cbSignImage.Name = "cbSignImage";
            this.cbSignImage.Size = new System.Drawing.Size(24, 24);
            this.cbSignImage.TabIndex = 1;
            this.cbSignImage.UseVisualStyleBackColor = true;
            // 
            // CtrlSignImage
            // 
            this.Controls.Add(this.cbSignImage);
            this.Controls.Add(this.picSignImage);
            this.Name = "CtrlSignImage";
            this.Size = new System.Drawing.Size(130, 158);
            ((System.ComponentModel.ISupportInitialize)(this.picSignImage)).EndInit();
            this.ResumeLayout(false);
        }

        #endregion
    }
}
