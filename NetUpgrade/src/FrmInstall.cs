/*
 * Shows a splash window that waits for the application to exit, runs the install package and then
 * restarts the application. The installPath constructor hooks Shown, so installation starts only
 * once the window is on screen. SetupHelper depends on ApplicationUpdateManager.AppProcessName and
 * AppName having been filled by an earlier version check, and every path through it ends the
 * process with Environment.Exit.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using System.IO;
using Comm.Library;
using Comm.Controls;
using WELRITEC.JsonHelper;
using WELRITEC.BaseLibrary;

namespace NetUpgrade
{
    public class FrmInstall : Form
    {
        private Panel panel2;
        private Label lblLocalVersion;
        private Panel panel1;
        private Button btnNo;
        private PictureBox pictureBox1;
        private Label label1;
        private Label label2;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 构造方法
        /// </summary>
        public FrmInstall()
        {
            InitializeComponent();
        }

        /// <summary>
        /// 构造方法
        /// </summary>
        public FrmInstall(string installPath)
        {
            InitializeComponent();
            // Deferring to Shown lets the window paint before the install runs on the UI thread.
            Shown += (sender, e) => SetupHelper(installPath);
        }

        #region SetupHelper 程序安装函数
        /// <summary>
        /// 程序安装
        /// </summary>
        /// <param name="filePath">安装包路径</param>
        public void SetupHelper(string filePath)
        {
            bool isCancelSetup = true;
            if (isCancelSetup)
                while (true)
                {
                    // A process id of 0 means neither the normal lookup nor the Mono lookup found
                    // the application running, so its files are no longer in use by it.
                    if (ApplicationUpdateManager.GetPidByProcessName(ApplicationUpdateManager.AppProcessName) == 0)
                    {
                        bool isSucSetUp = true;
                        isSucSetUp = InstallHelper.InstallGXTBGJ(filePath);
                        // A failed install is only reported: the application is still restarted
                        // and the updater still exits.
                        if (!isSucSetUp)
                            MessageBox.Show("安装更新包失败", "在线升级");

                        LogHelper.WriteLog(filePath);

                        #region 重启应用程序
                        // The restart path is the current directory plus AppProcessName.exe, e.g.
                        // C:\app\Tool.exe.
                        string appPath = Environment.CurrentDirectory +
                     System.IO.Path.DirectorySeparatorChar + ApplicationUpdateManager.AppProcessName + ".exe";

                        System.Diagnostics.Process.Start(appPath);
                         #endregion

                        Close();
                        Environment.Exit(0);
                    }
                    else
                    {
                        string msg = string.Format("即将安装新版本，请手动关闭程序", ApplicationUpdateManager.AppName);
                        if (!string.IsNullOrEmpty(ApplicationUpdateManager.AppName))
                        {
                            msg = string.Format("即将安装新版本，请手动关闭{0}程序后重试。", ApplicationUpdateManager.AppName);
                        }


                        // Retry loops back and checks the process again; Cancel ends the updater
                        // without installing.
                        DialogResult rs = MessageBox.Show(msg, "安装提示", MessageBoxButtons.RetryCancel);
                            if (rs == DialogResult.Retry)
                            {
                                continue;
                            }
                        Close();
                        Environment.Exit(0);
                    }
                    break;
                }
        }
        #endregion

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        /// <param name="disposing">如果应释放托管资源，为 true；否则为 false。</param>
        protected override void Dispose( bool disposing )
        {
            if( disposing && (components != null) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }
      
        #region Windows 窗体设计器生成的代码
        /// <summary>
        /// 设计器支持所需的方法 - 不要使用代码编辑器修改
        /// 此方法的内容。
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmInstall));
            this.panel2 = new System.Windows.Forms.Panel();
            this.label1 = new System.Windows.Forms.Label();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.lblLocalVersion = new System.Windows.Forms.Label();
            this.panel1 = new System.Windows.Forms.Panel();
            this.label2 = new System.Windows.Forms.Label();
            this.btnNo = new System.Windows.Forms.Button();
            this.panel2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.panel1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel2
            // 
            this.panel2.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(78)))), ((int)(((byte)(155)))), ((int)(((byte)(253)))));
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.pictureBox1);
            this.panel2.Controls.Add(this.lblLocalVersion);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 0);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(404, 226);
            this.panel2.TabIndex = 19;
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.BackColor = System.Drawing.Color.Transparent;
            this.label1.Font = new System.Drawing.Font("微软雅黑", 26F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(143, 120);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(119, 35);
            this.label1.TabIndex = 19;
            this.label1.Text = "投标管家";
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = ((System.Drawing.Image)(resources.GetObject("pictureBox1.Image")));
            this.pictureBox1.Location = new System.Drawing.Point(124, 41);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(156, 71);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.AutoSize;
            this.pictureBox1.TabIndex = 18;
            this.pictureBox1.TabStop = false;
            // 
            // lblLocalVersion
            // 
            this.lblLocalVersion.AutoSize = true;
            this.lblLocalVersion.BackColor = System.Drawing.Color.Transparent;
            this.lblLocalVersion.Font = new System.Drawing.Font("微软雅黑", 16F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.lblLocalVersion.ForeColor = System.Drawing.Color.White;
            this.lblLocalVersion.Location = new System.Drawing.Point(125, 167);
            this.lblLocalVersion.Name = "lblLocalVersion";
            this.lblLocalVersion.Size = new System.Drawing.Size(154, 21);
            this.lblLocalVersion.TabIndex = 16;
            this.lblLocalVersion.Text = "让天下再无难招的标";
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.btnNo);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Bottom;
            this.panel1.Location = new System.Drawing.Point(0, 226);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(404, 56);
            this.panel1.TabIndex = 18;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.BackColor = System.Drawing.Color.Transparent;
            this.label2.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.label2.ForeColor = System.Drawing.SystemColors.ControlText;
            this.label2.Location = new System.Drawing.Point(30, 18);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(144, 19);
            this.label2.TabIndex = 20;
            this.label2.Text = "正在安装中，请稍候......";
            // 
            // btnNo
            // 
            this.btnNo.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Bottom | System.Windows.Forms.AnchorStyles.Right)));
            this.btnNo.DialogResult = System.Windows.Forms.DialogResult.No;
            this.btnNo.Font = new System.Drawing.Font("微软雅黑", 13F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Pixel);
            this.btnNo.Location = new System.Drawing.Point(309, 14);
            this.btnNo.Margin = new System.Windows.Forms.Padding(3, 4, 3, 4);
            this.btnNo.Name = "btnNo";
            this.btnNo.Size = new System.Drawing.Size(75, 27);
            this.btnNo.TabIndex = 7;
            this.btnNo.Text = "取消";
            this.btnNo.UseVisualStyleBackColor = true;
            // 
            // FrmInstall
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.ClientSize = new System.Drawing.Size(404, 282);
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmInstall";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "在线升级";
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
