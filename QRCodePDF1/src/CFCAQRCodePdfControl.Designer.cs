namespace QRCodePDF1
{
    partial class CFCAQRCodePdfControl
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

        #region 组件设计器生成的代码

        /// <summary> 
        /// 设计器支持所需的方法 - 不要
        /// 使用代码编辑器修改此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
			this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CFCAQRCodePdfControl));
            this.pnlLoadingSignImage = new System.Windows.Forms.Panel();
            this.lblInfo = new System.Windows.Forms.Label();
            this.contextMenuStrip1 = new System.Windows.Forms.ContextMenuStrip(this.components);
            this.tsmiRemoveLastSignature = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiRemoveAllSignatures = new System.Windows.Forms.ToolStripMenuItem();
            this.axAxPDFViewer1 = new AxPDFViewerLib.AxAxPDFViewer();
            this.pnlLoadingSignImage.SuspendLayout();
            this.contextMenuStrip1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.axAxPDFViewer1)).BeginInit();
            this.SuspendLayout();
            // 
            // pnlLoadingSignImage
            // 
            this.pnlLoadingSignImage.BackColor = System.Drawing.Color.DimGray;
            this.pnlLoadingSignImage.Controls.Add(this.lblInfo);
            this.pnlLoadingSignImage.Location = new System.Drawing.Point(202, 217);
            this.pnlLoadingSignImage.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.pnlLoadingSignImage.Name = "pnlLoadingSignImage";
            this.pnlLoadingSignImage.Size = new System.Drawing.Size(400, 135);
            this.pnlLoadingSignImage.TabIndex = 1;
            this.pnlLoadingSignImage.Visible = false;
            // 
            // lblInfo
            // 
            this.lblInfo.AutoSize = true;
            this.lblInfo.ForeColor = System.Drawing.Color.White;
            this.lblInfo.Location = new System.Drawing.Point(36, 64);
            this.lblInfo.Name = "lblInfo";
            this.lblInfo.Size = new System.Drawing.Size(113, 17);
            this.lblInfo.TabIndex = 0;
            this.lblInfo.Text = "正在获取签章图片...";
            // 
            // contextMenuStrip1
            // 
            this.contextMenuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiRemoveLastSignature,
            this.tsmiRemoveAllSignatures});
            this.contextMenuStrip1.Name = "contextMenuStrip1";
            this.contextMenuStrip1.Size = new System.Drawing.Size(173, 48);
            // 
            // tsmiRemoveLastSignature
            // 
            this.tsmiRemoveLastSignature.Name = "tsmiRemoveLastSignature";
            this.tsmiRemoveLastSignature.Size = new System.Drawing.Size(172, 22);
            this.tsmiRemoveLastSignature.Text = "删除最后一个签章";
            this.tsmiRemoveLastSignature.Click += new System.EventHandler(this.tsmiRemoveLastSignature_Click);
            // 
            // tsmiRemoveAllSignatures
            // 
            this.tsmiRemoveAllSignatures.Name = "tsmiRemoveAllSignatures";
            this.tsmiRemoveAllSignatures.Size = new System.Drawing.Size(172, 22);
            this.tsmiRemoveAllSignatures.Text = "删除所有签章";
            this.tsmiRemoveAllSignatures.Click += new System.EventHandler(this.tsmiRemoveAllSignatures_Click);
            // 
            // axAxPDFViewer1
            // 
            this.axAxPDFViewer1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.axAxPDFViewer1.Enabled = true;
            this.axAxPDFViewer1.Location = new System.Drawing.Point(0, 0);
            this.axAxPDFViewer1.Name = "axAxPDFViewer1";
            this.axAxPDFViewer1.OcxState = ((System.Windows.Forms.AxHost.State)(resources.GetObject("axAxPDFViewer1.OcxState")));
            this.axAxPDFViewer1.Size = new System.Drawing.Size(833, 806);
            this.axAxPDFViewer1.TabIndex = 2;
            this.axAxPDFViewer1.NotifyClickPoint += new AxPDFViewerLib._IAxPDFViewerEvents_NotifyClickPointEventHandler(this.axAxPDFViewer1_NotifyClickPoint);
            this.axAxPDFViewer1.NotifySignHash += new AxPDFViewerLib._IAxPDFViewerEvents_NotifySignHashEventHandler(this.axAxPDFViewer1_NotifySignHash);
            this.axAxPDFViewer1.NotifyPreRemoveSignature += new AxPDFViewerLib._IAxPDFViewerEvents_NotifyPreRemoveSignatureEventHandler(this.axAxPDFViewer1_NotifyPreRemoveSignature);
            this.axAxPDFViewer1.NotifySignatureRemoved += new AxPDFViewerLib._IAxPDFViewerEvents_NotifySignatureRemovedEventHandler(this.axAxPDFViewer1_NotifySignatureRemoved);
            // 
            // CFCAQRCodePdfControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(7F, 17F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.pnlLoadingSignImage);
            this.Controls.Add(this.axAxPDFViewer1);
            this.Font = new System.Drawing.Font("微软雅黑", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.Name = "CFCAQRCodePdfControl";
            this.Size = new System.Drawing.Size(833, 806);
            this.MouseClick += new System.Windows.Forms.MouseEventHandler(this.CFCAQRCodePdfControl_MouseClick);
            this.pnlLoadingSignImage.ResumeLayout(false);
            this.pnlLoadingSignImage.PerformLayout();
            this.contextMenuStrip1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.axAxPDFViewer1)).EndInit();
            this.ResumeLayout(false);

        }
        #endregion

        private System.Windows.Forms.Panel pnlLoadingSignImage;
        private System.Windows.Forms.Label lblInfo;
        private System.Windows.Forms.ContextMenuStrip contextMenuStrip1;
        private System.Windows.Forms.ToolStripMenuItem tsmiRemoveLastSignature;
        private System.Windows.Forms.ToolStripMenuItem tsmiRemoveAllSignatures;
        private AxPDFViewerLib.AxAxPDFViewer axAxPDFViewer1;
    }
}
