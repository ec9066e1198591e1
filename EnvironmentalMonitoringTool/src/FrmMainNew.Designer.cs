namespace EnvironmentalMonitoringTool
{
    partial class FrmMainNew
    {
        /// <summary>
        /// 必需的设计器变量。
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// 清理所有正在使用的资源。
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows 窗体设计器生成的代码

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            Comm.Controls.VCL.TBorderRenderStyle tBorderRenderStyle1 = new Comm.Controls.VCL.TBorderRenderStyle();
            Comm.Controls.VCL.TBorderRenderStyle tBorderRenderStyle2 = new Comm.Controls.VCL.TBorderRenderStyle();
            Comm.Controls.VCL.TBorderRenderStyle tBorderRenderStyle3 = new Comm.Controls.VCL.TBorderRenderStyle();
            Comm.Controls.VCL.TBorderRenderStyle tBorderRenderStyle4 = new Comm.Controls.VCL.TBorderRenderStyle();
            Comm.Controls.VCL.TBorderRenderStyle tBorderRenderStyle5 = new Comm.Controls.VCL.TBorderRenderStyle();
            Comm.Controls.VCL.TBorderRenderStyle tBorderRenderStyle6 = new Comm.Controls.VCL.TBorderRenderStyle();
            Comm.Controls.VCL.TBorderRenderStyle tBorderRenderStyle7 = new Comm.Controls.VCL.TBorderRenderStyle();
            Comm.Controls.VCL.TBorderRenderStyle tBorderRenderStyle8 = new Comm.Controls.VCL.TBorderRenderStyle();
            Comm.Controls.VCL.TBorderRenderStyle tBorderRenderStyle9 = new Comm.Controls.VCL.TBorderRenderStyle();
            Comm.Controls.VCL.TBorderRenderStyle tBorderRenderStyle10 = new Comm.Controls.VCL.TBorderRenderStyle();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(FrmMainNew));
            this.panel1 = new System.Windows.Forms.Panel();
            this.pictureBox4 = new System.Windows.Forms.PictureBox();
            this.picClose = new System.Windows.Forms.PictureBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.btnImmediateDetection = new System.Windows.Forms.Button();
            this.panel2 = new System.Windows.Forms.Panel();
            this.panel5 = new System.Windows.Forms.Panel();
            this.pictureBox3 = new System.Windows.Forms.PictureBox();
            this.pnlHtmlToWord = new Comm.Controls.VCL.PanelEx();
            this.lblHtmlToWordMessage = new System.Windows.Forms.Label();
            this.lblHtmlToWordResult = new System.Windows.Forms.Label();
            this.pbHtmlToWord = new System.Windows.Forms.PictureBox();
            this.pnlJinGe = new Comm.Controls.VCL.PanelEx();
            this.btnJinGeDriverDown = new Comm.Controls.VCL.LabelRound();
            this.btnTestSIgnature = new Comm.Controls.VCL.LabelRound();
            this.lblJinGeMessage = new System.Windows.Forms.Label();
            this.lblJinGeResult = new System.Windows.Forms.Label();
            this.pbJinGe = new System.Windows.Forms.PictureBox();
            this.pnlTianWeiCA = new Comm.Controls.VCL.PanelEx();
            this.btnTianWeiCADriverDown = new Comm.Controls.VCL.LabelRound();
            this.btnTestCA = new Comm.Controls.VCL.LabelRound();
            this.lblTianWeiCAMessage = new System.Windows.Forms.Label();
            this.lblTianWeiCAResult = new System.Windows.Forms.Label();
            this.pbTianWeiCA = new System.Windows.Forms.PictureBox();
            this.panel8 = new System.Windows.Forms.Panel();
            this.label5 = new System.Windows.Forms.Label();
            this.panel4 = new System.Windows.Forms.Panel();
            this.pictureBox2 = new System.Windows.Forms.PictureBox();
            this.pnlWPS = new Comm.Controls.VCL.PanelEx();
            this.btnCASetHelp = new Comm.Controls.VCL.LabelRound();
            this.lblWPSMessage = new System.Windows.Forms.Label();
            this.lblWPSResult = new System.Windows.Forms.Label();
            this.pbWPS = new System.Windows.Forms.PictureBox();
            this.pnlOffice = new Comm.Controls.VCL.PanelEx();
            this.lblOfficeMessage = new System.Windows.Forms.Label();
            this.lblOfficeResult = new System.Windows.Forms.Label();
            this.pbOffice = new System.Windows.Forms.PictureBox();
            this.panel7 = new System.Windows.Forms.Panel();
            this.label4 = new System.Windows.Forms.Label();
            this.panel3 = new System.Windows.Forms.Panel();
            this.pictureBox1 = new System.Windows.Forms.PictureBox();
            this.pnlDSOFile = new Comm.Controls.VCL.PanelEx();
            this.lblDSOFileMessage = new System.Windows.Forms.Label();
            this.lblDSOFileResult = new System.Windows.Forms.Label();
            this.pbDSOFile = new System.Windows.Forms.PictureBox();
            this.pnlDSOFramer = new Comm.Controls.VCL.PanelEx();
            this.lblDSOFramerMessage = new System.Windows.Forms.Label();
            this.lblDSOFramerResult = new System.Windows.Forms.Label();
            this.pbDSOFramer = new System.Windows.Forms.PictureBox();
            this.pnlRPC = new Comm.Controls.VCL.PanelEx();
            this.lblRPCMessage = new System.Windows.Forms.Label();
            this.lblRPCResult = new System.Windows.Forms.Label();
            this.pbRPC = new System.Windows.Forms.PictureBox();
            this.pnlNetWork = new Comm.Controls.VCL.PanelEx();
            this.lblNetWorkMessage = new System.Windows.Forms.Label();
            this.lblNetWorkResult = new System.Windows.Forms.Label();
            this.pbNetWork = new System.Windows.Forms.PictureBox();
            this.panel6 = new System.Windows.Forms.Panel();
            this.label3 = new System.Windows.Forms.Label();
            this.progressBar1 = new System.Windows.Forms.ProgressBar();
            this.panelEx1 = new Comm.Controls.VCL.PanelEx();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel5.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).BeginInit();
            this.pnlHtmlToWord.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbHtmlToWord)).BeginInit();
            this.pnlJinGe.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbJinGe)).BeginInit();
            this.pnlTianWeiCA.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTianWeiCA)).BeginInit();
            this.panel4.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).BeginInit();
            this.pnlWPS.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbWPS)).BeginInit();
            this.pnlOffice.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbOffice)).BeginInit();
            this.panel3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).BeginInit();
            this.pnlDSOFile.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDSOFile)).BeginInit();
            this.pnlDSOFramer.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDSOFramer)).BeginInit();
            this.pnlRPC.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbRPC)).BeginInit();
            this.pnlNetWork.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbNetWork)).BeginInit();
            this.panelEx1.SuspendLayout();
            this.SuspendLayout();
            // 
            // panel1
            // 
            this.panel1.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(118)))), ((int)(((byte)(219)))));
            this.panel1.Controls.Add(this.pictureBox4);
            this.panel1.Controls.Add(this.picClose);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.label1);
            this.panel1.Controls.Add(this.btnImmediateDetection);
            this.panel1.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel1.Location = new System.Drawing.Point(0, 0);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(898, 100);
            this.panel1.TabIndex = 0;
            this.panel1.MouseDown += new System.Windows.Forms.MouseEventHandler(this.panel1_MouseDown);
            // 
            // pictureBox4
            // 
            this.pictureBox4.Cursor = System.Windows.Forms.Cursors.Hand;
            this.pictureBox4.Image = global::EnvironmentalMonitoringTool.Properties.Resources.check;
            this.pictureBox4.Location = new System.Drawing.Point(10, 9);
            this.pictureBox4.Name = "pictureBox4";
            this.pictureBox4.Size = new System.Drawing.Size(17, 17);
            this.pictureBox4.SizeMode = System.Windows.Forms.PictureBoxSizeMode.CenterImage;
            this.pictureBox4.TabIndex = 34;
            this.pictureBox4.TabStop = false;
            // 
            // picClose
            // 
            this.picClose.Cursor = System.Windows.Forms.Cursors.Hand;
            this.picClose.Image = global::EnvironmentalMonitoringTool.Properties.Resources.close_01;
            this.picClose.Location = new System.Drawing.Point(870, 2);
            this.picClose.Name = "picClose";
            this.picClose.Size = new System.Drawing.Size(25, 24);
            this.picClose.TabIndex = 3;
            this.picClose.TabStop = false;
            this.picClose.Click += new System.EventHandler(this.picClose_Click);
            this.picClose.MouseEnter += new System.EventHandler(this.picClose_MouseEnter);
            this.picClose.MouseLeave += new System.EventHandler(this.picClose_MouseLeave);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Font = new System.Drawing.Font("Microsoft YaHei", 15.75F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label2.ForeColor = System.Drawing.Color.White;
            this.label2.Location = new System.Drawing.Point(17, 43);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(454, 28);
            this.label2.TabIndex = 33;
            this.label2.Text = "对软件基础环境、office环境和CA环境进行检测";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Font = new System.Drawing.Font("Microsoft YaHei", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label1.ForeColor = System.Drawing.Color.White;
            this.label1.Location = new System.Drawing.Point(29, 9);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(116, 17);
            this.label1.TabIndex = 32;
            this.label1.Text = "环境检测及优化工具";
            // 
            // btnImmediateDetection
            // 
            this.btnImmediateDetection.Anchor = ((System.Windows.Forms.AnchorStyles)((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnImmediateDetection.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(161)))), ((int)(((byte)(197)))), ((int)(((byte)(14)))));
            this.btnImmediateDetection.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnImmediateDetection.FlatAppearance.BorderSize = 0;
            this.btnImmediateDetection.FlatStyle = System.Windows.Forms.FlatStyle.Flat;
            this.btnImmediateDetection.Font = new System.Drawing.Font("Microsoft YaHei", 12F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnImmediateDetection.ForeColor = System.Drawing.Color.White;
            this.btnImmediateDetection.Location = new System.Drawing.Point(725, 36);
            this.btnImmediateDetection.Name = "btnImmediateDetection";
            this.btnImmediateDetection.Size = new System.Drawing.Size(140, 38);
            this.btnImmediateDetection.TabIndex = 31;
            this.btnImmediateDetection.Text = "检测";
            this.btnImmediateDetection.UseVisualStyleBackColor = false;
            this.btnImmediateDetection.Click += new System.EventHandler(this.btnImmediateDetection_Click);
            // 
            // panel2
            // 
            this.panel2.Controls.Add(this.panel5);
            this.panel2.Controls.Add(this.panel4);
            this.panel2.Controls.Add(this.panel3);
            this.panel2.Controls.Add(this.progressBar1);
            this.panel2.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panel2.Location = new System.Drawing.Point(0, 100);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(898, 558);
            this.panel2.TabIndex = 1;
            // 
            // panel5
            // 
            this.panel5.Controls.Add(this.pictureBox3);
            this.panel5.Controls.Add(this.pnlHtmlToWord);
            this.panel5.Controls.Add(this.pnlJinGe);
            this.panel5.Controls.Add(this.pnlTianWeiCA);
            this.panel5.Controls.Add(this.panel8);
            this.panel5.Controls.Add(this.label5);
            this.panel5.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel5.Location = new System.Drawing.Point(0, 369);
            this.panel5.Name = "panel5";
            this.panel5.Size = new System.Drawing.Size(898, 180);
            this.panel5.TabIndex = 3;
            // 
            // pictureBox3
            // 
            this.pictureBox3.Image = global::EnvironmentalMonitoringTool.Properties.Resources.ca;
            this.pictureBox3.Location = new System.Drawing.Point(20, 14);
            this.pictureBox3.Name = "pictureBox3";
            this.pictureBox3.Size = new System.Drawing.Size(24, 24);
            this.pictureBox3.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox3.TabIndex = 41;
            this.pictureBox3.TabStop = false;
            // 
            // pnlHtmlToWord
            // 
            this.pnlHtmlToWord.BackColor = System.Drawing.Color.White;
            tBorderRenderStyle1.LineColor = System.Drawing.Color.LightGray;
            tBorderRenderStyle1.LineWidth = 1F;
            tBorderRenderStyle1.ShowBottomLine = false;
            tBorderRenderStyle1.ShowLeftLine = false;
            tBorderRenderStyle1.ShowRightLine = false;
            tBorderRenderStyle1.ShowTopLine = false;
            this.pnlHtmlToWord.BorderRenderStyle = tBorderRenderStyle1;
            this.pnlHtmlToWord.Controls.Add(this.lblHtmlToWordMessage);
            this.pnlHtmlToWord.Controls.Add(this.lblHtmlToWordResult);
            this.pnlHtmlToWord.Controls.Add(this.pbHtmlToWord);
            this.pnlHtmlToWord.Location = new System.Drawing.Point(5, 142);
            this.pnlHtmlToWord.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.pnlHtmlToWord.Name = "pnlHtmlToWord";
            this.pnlHtmlToWord.Size = new System.Drawing.Size(890, 30);
            this.pnlHtmlToWord.TabIndex = 39;
            // 
            // lblHtmlToWordMessage
            // 
            this.lblHtmlToWordMessage.AutoSize = true;
            this.lblHtmlToWordMessage.Location = new System.Drawing.Point(490, 9);
            this.lblHtmlToWordMessage.Name = "lblHtmlToWordMessage";
            this.lblHtmlToWordMessage.Size = new System.Drawing.Size(65, 12);
            this.lblHtmlToWordMessage.TabIndex = 5;
            this.lblHtmlToWordMessage.Text = "已优化完毕";
            // 
            // lblHtmlToWordResult
            // 
            this.lblHtmlToWordResult.AutoSize = true;
            this.lblHtmlToWordResult.Location = new System.Drawing.Point(71, 9);
            this.lblHtmlToWordResult.Name = "lblHtmlToWordResult";
            this.lblHtmlToWordResult.Size = new System.Drawing.Size(59, 12);
            this.lblHtmlToWordResult.TabIndex = 4;
            this.lblHtmlToWordResult.Text = "转PDF检测";
            // 
            // pbHtmlToWord
            // 
            this.pbHtmlToWord.Image = global::EnvironmentalMonitoringTool.Properties.Resources.wait;
            this.pbHtmlToWord.Location = new System.Drawing.Point(38, 4);
            this.pbHtmlToWord.Name = "pbHtmlToWord";
            this.pbHtmlToWord.Size = new System.Drawing.Size(24, 24);
            this.pbHtmlToWord.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbHtmlToWord.TabIndex = 3;
            this.pbHtmlToWord.TabStop = false;
            // 
            // pnlJinGe
            // 
            this.pnlJinGe.BackColor = System.Drawing.Color.White;
            tBorderRenderStyle2.LineColor = System.Drawing.Color.LightGray;
            tBorderRenderStyle2.LineWidth = 1F;
            tBorderRenderStyle2.ShowBottomLine = false;
            tBorderRenderStyle2.ShowLeftLine = false;
            tBorderRenderStyle2.ShowRightLine = false;
            tBorderRenderStyle2.ShowTopLine = false;
            this.pnlJinGe.BorderRenderStyle = tBorderRenderStyle2;
            this.pnlJinGe.Controls.Add(this.btnJinGeDriverDown);
            this.pnlJinGe.Controls.Add(this.btnTestSIgnature);
            this.pnlJinGe.Controls.Add(this.lblJinGeMessage);
            this.pnlJinGe.Controls.Add(this.lblJinGeResult);
            this.pnlJinGe.Controls.Add(this.pbJinGe);
            this.pnlJinGe.Location = new System.Drawing.Point(5, 98);
            this.pnlJinGe.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.pnlJinGe.Name = "pnlJinGe";
            this.pnlJinGe.Size = new System.Drawing.Size(890, 30);
            this.pnlJinGe.TabIndex = 38;
            // 
            // btnJinGeDriverDown
            // 
            this.btnJinGeDriverDown.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(118)))), ((int)(((byte)(219)))));
            this.btnJinGeDriverDown.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnJinGeDriverDown.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnJinGeDriverDown.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(118)))), ((int)(((byte)(219)))));
            this.btnJinGeDriverDown.Location = new System.Drawing.Point(782, 2);
            this.btnJinGeDriverDown.Name = "btnJinGeDriverDown";
            this.btnJinGeDriverDown.Radius = 3;
            this.btnJinGeDriverDown.RoundeStyle = Comm.Controls.VCL.LabelRound.RoundStyle.All;
            this.btnJinGeDriverDown.Size = new System.Drawing.Size(80, 24);
            this.btnJinGeDriverDown.TabIndex = 10;
            this.btnJinGeDriverDown.Text = "下载驱动";
            this.btnJinGeDriverDown.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnJinGeDriverDown.Visible = false;
            this.btnJinGeDriverDown.Click += new System.EventHandler(this.btnJinGeDriverDown_Click);
            // 
            // btnTestSIgnature
            // 
            this.btnTestSIgnature.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(118)))), ((int)(((byte)(219)))));
            this.btnTestSIgnature.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnTestSIgnature.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnTestSIgnature.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(118)))), ((int)(((byte)(219)))));
            this.btnTestSIgnature.Location = new System.Drawing.Point(696, 2);
            this.btnTestSIgnature.Name = "btnTestSIgnature";
            this.btnTestSIgnature.Radius = 3;
            this.btnTestSIgnature.RoundeStyle = Comm.Controls.VCL.LabelRound.RoundStyle.All;
            this.btnTestSIgnature.Size = new System.Drawing.Size(80, 24);
            this.btnTestSIgnature.TabIndex = 9;
            this.btnTestSIgnature.Text = "测试签章";
            this.btnTestSIgnature.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnTestSIgnature.Visible = false;
            this.btnTestSIgnature.Click += new System.EventHandler(this.btnTestSIgnature_Click);
            // 
            // lblJinGeMessage
            // 
            this.lblJinGeMessage.AutoSize = true;
            this.lblJinGeMessage.Location = new System.Drawing.Point(490, 9);
            this.lblJinGeMessage.Name = "lblJinGeMessage";
            this.lblJinGeMessage.Size = new System.Drawing.Size(65, 12);
            this.lblJinGeMessage.TabIndex = 5;
            this.lblJinGeMessage.Text = "已优化完毕";
            // 
            // lblJinGeResult
            // 
            this.lblJinGeResult.AutoSize = true;
            this.lblJinGeResult.Location = new System.Drawing.Point(71, 9);
            this.lblJinGeResult.Name = "lblJinGeResult";
            this.lblJinGeResult.Size = new System.Drawing.Size(101, 12);
            this.lblJinGeResult.TabIndex = 4;
            this.lblJinGeResult.Text = "金格签章环境检测";
            // 
            // pbJinGe
            // 
            this.pbJinGe.Image = global::EnvironmentalMonitoringTool.Properties.Resources.wait;
            this.pbJinGe.Location = new System.Drawing.Point(38, 4);
            this.pbJinGe.Name = "pbJinGe";
            this.pbJinGe.Size = new System.Drawing.Size(24, 24);
            this.pbJinGe.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbJinGe.TabIndex = 3;
            this.pbJinGe.TabStop = false;
            // 
            // pnlTianWeiCA
            // 
            this.pnlTianWeiCA.BackColor = System.Drawing.Color.White;
            tBorderRenderStyle3.LineColor = System.Drawing.Color.LightGray;
            tBorderRenderStyle3.LineWidth = 1F;
            tBorderRenderStyle3.ShowBottomLine = false;
            tBorderRenderStyle3.ShowLeftLine = false;
            tBorderRenderStyle3.ShowRightLine = false;
            tBorderRenderStyle3.ShowTopLine = false;
            this.pnlTianWeiCA.BorderRenderStyle = tBorderRenderStyle3;
            this.pnlTianWeiCA.Controls.Add(this.btnTianWeiCADriverDown);
            this.pnlTianWeiCA.Controls.Add(this.btnTestCA);
            this.pnlTianWeiCA.Controls.Add(this.lblTianWeiCAMessage);
            this.pnlTianWeiCA.Controls.Add(this.lblTianWeiCAResult);
            this.pnlTianWeiCA.Controls.Add(this.pbTianWeiCA);
            this.pnlTianWeiCA.Location = new System.Drawing.Point(5, 53);
            this.pnlTianWeiCA.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.pnlTianWeiCA.Name = "pnlTianWeiCA";
            this.pnlTianWeiCA.Size = new System.Drawing.Size(890, 30);
            this.pnlTianWeiCA.TabIndex = 37;
            // 
            // btnTianWeiCADriverDown
            // 
            this.btnTianWeiCADriverDown.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(118)))), ((int)(((byte)(219)))));
            this.btnTianWeiCADriverDown.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnTianWeiCADriverDown.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnTianWeiCADriverDown.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(118)))), ((int)(((byte)(219)))));
            this.btnTianWeiCADriverDown.Location = new System.Drawing.Point(782, 3);
            this.btnTianWeiCADriverDown.Name = "btnTianWeiCADriverDown";
            this.btnTianWeiCADriverDown.Radius = 3;
            this.btnTianWeiCADriverDown.RoundeStyle = Comm.Controls.VCL.LabelRound.RoundStyle.All;
            this.btnTianWeiCADriverDown.Size = new System.Drawing.Size(80, 24);
            this.btnTianWeiCADriverDown.TabIndex = 10;
            this.btnTianWeiCADriverDown.Text = "下载驱动";
            this.btnTianWeiCADriverDown.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnTianWeiCADriverDown.Visible = false;
            this.btnTianWeiCADriverDown.Click += new System.EventHandler(this.btnTianWeiCADriverDown_Click);
            // 
            // btnTestCA
            // 
            this.btnTestCA.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(118)))), ((int)(((byte)(219)))));
            this.btnTestCA.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnTestCA.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnTestCA.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(118)))), ((int)(((byte)(219)))));
            this.btnTestCA.Location = new System.Drawing.Point(696, 3);
            this.btnTestCA.Name = "btnTestCA";
            this.btnTestCA.Radius = 3;
            this.btnTestCA.RoundeStyle = Comm.Controls.VCL.LabelRound.RoundStyle.All;
            this.btnTestCA.Size = new System.Drawing.Size(80, 24);
            this.btnTestCA.TabIndex = 9;
            this.btnTestCA.Text = "测试CA";
            this.btnTestCA.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnTestCA.Visible = false;
            this.btnTestCA.Click += new System.EventHandler(this.btnTestCA_Click);
            // 
            // lblTianWeiCAMessage
            // 
            this.lblTianWeiCAMessage.AutoSize = true;
            this.lblTianWeiCAMessage.Location = new System.Drawing.Point(490, 9);
            this.lblTianWeiCAMessage.Name = "lblTianWeiCAMessage";
            this.lblTianWeiCAMessage.Size = new System.Drawing.Size(65, 12);
            this.lblTianWeiCAMessage.TabIndex = 5;
            this.lblTianWeiCAMessage.Text = "已优化完毕";
            // 
            // lblTianWeiCAResult
            // 
            this.lblTianWeiCAResult.AutoSize = true;
            this.lblTianWeiCAResult.Location = new System.Drawing.Point(71, 9);
            this.lblTianWeiCAResult.Name = "lblTianWeiCAResult";
            this.lblTianWeiCAResult.Size = new System.Drawing.Size(89, 12);
            this.lblTianWeiCAResult.TabIndex = 4;
            this.lblTianWeiCAResult.Text = "天威CA环境检测";
            // 
            // pbTianWeiCA
            // 
            this.pbTianWeiCA.Image = global::EnvironmentalMonitoringTool.Properties.Resources.wait;
            this.pbTianWeiCA.Location = new System.Drawing.Point(38, 4);
            this.pbTianWeiCA.Name = "pbTianWeiCA";
            this.pbTianWeiCA.Size = new System.Drawing.Size(24, 24);
            this.pbTianWeiCA.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbTianWeiCA.TabIndex = 3;
            this.pbTianWeiCA.TabStop = false;
            // 
            // panel8
            // 
            this.panel8.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(231)))), ((int)(((byte)(235)))));
            this.panel8.Location = new System.Drawing.Point(26, 42);
            this.panel8.Name = "panel8";
            this.panel8.Size = new System.Drawing.Size(845, 1);
            this.panel8.TabIndex = 36;
            // 
            // label5
            // 
            this.label5.AutoSize = true;
            this.label5.Font = new System.Drawing.Font("Microsoft YaHei", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label5.Location = new System.Drawing.Point(45, 13);
            this.label5.Name = "label5";
            this.label5.Size = new System.Drawing.Size(114, 25);
            this.label5.TabIndex = 35;
            this.label5.Text = "CA环境检测";
            // 
            // panel4
            // 
            this.panel4.Controls.Add(this.pictureBox2);
            this.panel4.Controls.Add(this.pnlWPS);
            this.panel4.Controls.Add(this.pnlOffice);
            this.panel4.Controls.Add(this.panel7);
            this.panel4.Controls.Add(this.label4);
            this.panel4.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel4.Location = new System.Drawing.Point(0, 226);
            this.panel4.Name = "panel4";
            this.panel4.Size = new System.Drawing.Size(898, 143);
            this.panel4.TabIndex = 2;
            this.panel4.Visible = false;
            // 
            // pictureBox2
            // 
            this.pictureBox2.Image = global::EnvironmentalMonitoringTool.Properties.Resources.office;
            this.pictureBox2.Location = new System.Drawing.Point(20, 17);
            this.pictureBox2.Name = "pictureBox2";
            this.pictureBox2.Size = new System.Drawing.Size(24, 24);
            this.pictureBox2.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox2.TabIndex = 41;
            this.pictureBox2.TabStop = false;
            // 
            // pnlWPS
            // 
            this.pnlWPS.BackColor = System.Drawing.Color.White;
            tBorderRenderStyle4.LineColor = System.Drawing.Color.LightGray;
            tBorderRenderStyle4.LineWidth = 1F;
            tBorderRenderStyle4.ShowBottomLine = false;
            tBorderRenderStyle4.ShowLeftLine = false;
            tBorderRenderStyle4.ShowRightLine = false;
            tBorderRenderStyle4.ShowTopLine = false;
            this.pnlWPS.BorderRenderStyle = tBorderRenderStyle4;
            this.pnlWPS.Controls.Add(this.btnCASetHelp);
            this.pnlWPS.Controls.Add(this.lblWPSMessage);
            this.pnlWPS.Controls.Add(this.lblWPSResult);
            this.pnlWPS.Controls.Add(this.pbWPS);
            this.pnlWPS.Location = new System.Drawing.Point(5, 101);
            this.pnlWPS.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.pnlWPS.Name = "pnlWPS";
            this.pnlWPS.Size = new System.Drawing.Size(890, 30);
            this.pnlWPS.TabIndex = 38;
            // 
            // btnCASetHelp
            // 
            this.btnCASetHelp.BorderColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(118)))), ((int)(((byte)(219)))));
            this.btnCASetHelp.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnCASetHelp.Font = new System.Drawing.Font("SimSun", 9F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.btnCASetHelp.ForeColor = System.Drawing.Color.FromArgb(((int)(((byte)(10)))), ((int)(((byte)(118)))), ((int)(((byte)(219)))));
            this.btnCASetHelp.Location = new System.Drawing.Point(782, 3);
            this.btnCASetHelp.Name = "btnCASetHelp";
            this.btnCASetHelp.Radius = 3;
            this.btnCASetHelp.RoundeStyle = Comm.Controls.VCL.LabelRound.RoundStyle.All;
            this.btnCASetHelp.Size = new System.Drawing.Size(80, 24);
            this.btnCASetHelp.TabIndex = 8;
            this.btnCASetHelp.Text = "设置说明";
            this.btnCASetHelp.TextAlign = System.Drawing.ContentAlignment.MiddleCenter;
            this.btnCASetHelp.Visible = false;
            this.btnCASetHelp.Click += new System.EventHandler(this.btnCASetHelp_Click);
            // 
            // lblWPSMessage
            // 
            this.lblWPSMessage.AutoSize = true;
            this.lblWPSMessage.Location = new System.Drawing.Point(490, 8);
            this.lblWPSMessage.Name = "lblWPSMessage";
            this.lblWPSMessage.Size = new System.Drawing.Size(65, 12);
            this.lblWPSMessage.TabIndex = 5;
            this.lblWPSMessage.Text = "已优化完毕";
            // 
            // lblWPSResult
            // 
            this.lblWPSResult.AutoSize = true;
            this.lblWPSResult.Location = new System.Drawing.Point(71, 10);
            this.lblWPSResult.Name = "lblWPSResult";
            this.lblWPSResult.Size = new System.Drawing.Size(47, 12);
            this.lblWPSResult.TabIndex = 4;
            this.lblWPSResult.Text = "WPS版本";
            // 
            // pbWPS
            // 
            this.pbWPS.Image = global::EnvironmentalMonitoringTool.Properties.Resources.wait;
            this.pbWPS.Location = new System.Drawing.Point(38, 3);
            this.pbWPS.Name = "pbWPS";
            this.pbWPS.Size = new System.Drawing.Size(24, 24);
            this.pbWPS.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbWPS.TabIndex = 3;
            this.pbWPS.TabStop = false;
            // 
            // pnlOffice
            // 
            this.pnlOffice.BackColor = System.Drawing.Color.White;
            tBorderRenderStyle5.LineColor = System.Drawing.Color.LightGray;
            tBorderRenderStyle5.LineWidth = 1F;
            tBorderRenderStyle5.ShowBottomLine = false;
            tBorderRenderStyle5.ShowLeftLine = false;
            tBorderRenderStyle5.ShowRightLine = false;
            tBorderRenderStyle5.ShowTopLine = false;
            this.pnlOffice.BorderRenderStyle = tBorderRenderStyle5;
            this.pnlOffice.Controls.Add(this.lblOfficeMessage);
            this.pnlOffice.Controls.Add(this.lblOfficeResult);
            this.pnlOffice.Controls.Add(this.pbOffice);
            this.pnlOffice.Location = new System.Drawing.Point(5, 57);
            this.pnlOffice.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.pnlOffice.Name = "pnlOffice";
            this.pnlOffice.Size = new System.Drawing.Size(890, 30);
            this.pnlOffice.TabIndex = 37;
            // 
            // lblOfficeMessage
            // 
            this.lblOfficeMessage.AutoSize = true;
            this.lblOfficeMessage.Location = new System.Drawing.Point(490, 8);
            this.lblOfficeMessage.Name = "lblOfficeMessage";
            this.lblOfficeMessage.Size = new System.Drawing.Size(65, 12);
            this.lblOfficeMessage.TabIndex = 5;
            this.lblOfficeMessage.Text = "已优化完毕";
            // 
            // lblOfficeResult
            // 
            this.lblOfficeResult.AutoSize = true;
            this.lblOfficeResult.Location = new System.Drawing.Point(71, 10);
            this.lblOfficeResult.Name = "lblOfficeResult";
            this.lblOfficeResult.Size = new System.Drawing.Size(65, 12);
            this.lblOfficeResult.TabIndex = 4;
            this.lblOfficeResult.Text = "office版本";
            // 
            // pbOffice
            // 
            this.pbOffice.Image = global::EnvironmentalMonitoringTool.Properties.Resources.wait;
            this.pbOffice.Location = new System.Drawing.Point(38, 3);
            this.pbOffice.Name = "pbOffice";
            this.pbOffice.Size = new System.Drawing.Size(24, 24);
            this.pbOffice.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbOffice.TabIndex = 3;
            this.pbOffice.TabStop = false;
            // 
            // panel7
            // 
            this.panel7.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(231)))), ((int)(((byte)(235)))));
            this.panel7.Location = new System.Drawing.Point(26, 47);
            this.panel7.Name = "panel7";
            this.panel7.Size = new System.Drawing.Size(845, 1);
            this.panel7.TabIndex = 36;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Font = new System.Drawing.Font("Microsoft YaHei", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label4.Location = new System.Drawing.Point(45, 15);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(140, 25);
            this.label4.TabIndex = 35;
            this.label4.Text = "office环境检测";
            // 
            // panel3
            // 
            this.panel3.Controls.Add(this.pictureBox1);
            this.panel3.Controls.Add(this.pnlDSOFile);
            this.panel3.Controls.Add(this.pnlDSOFramer);
            this.panel3.Controls.Add(this.pnlRPC);
            this.panel3.Controls.Add(this.pnlNetWork);
            this.panel3.Controls.Add(this.panel6);
            this.panel3.Controls.Add(this.label3);
            this.panel3.Dock = System.Windows.Forms.DockStyle.Top;
            this.panel3.Location = new System.Drawing.Point(0, 3);
            this.panel3.Name = "panel3";
            this.panel3.Size = new System.Drawing.Size(898, 223);
            this.panel3.TabIndex = 1;
            // 
            // pictureBox1
            // 
            this.pictureBox1.Image = global::EnvironmentalMonitoringTool.Properties.Resources._base;
            this.pictureBox1.Location = new System.Drawing.Point(20, 17);
            this.pictureBox1.Name = "pictureBox1";
            this.pictureBox1.Size = new System.Drawing.Size(24, 24);
            this.pictureBox1.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pictureBox1.TabIndex = 40;
            this.pictureBox1.TabStop = false;
            // 
            // pnlDSOFile
            // 
            this.pnlDSOFile.BackColor = System.Drawing.Color.White;
            tBorderRenderStyle6.LineColor = System.Drawing.Color.LightGray;
            tBorderRenderStyle6.LineWidth = 1F;
            tBorderRenderStyle6.ShowBottomLine = false;
            tBorderRenderStyle6.ShowLeftLine = false;
            tBorderRenderStyle6.ShowRightLine = false;
            tBorderRenderStyle6.ShowTopLine = false;
            this.pnlDSOFile.BorderRenderStyle = tBorderRenderStyle6;
            this.pnlDSOFile.Controls.Add(this.lblDSOFileMessage);
            this.pnlDSOFile.Controls.Add(this.lblDSOFileResult);
            this.pnlDSOFile.Controls.Add(this.pbDSOFile);
            this.pnlDSOFile.Location = new System.Drawing.Point(5, 184);
            this.pnlDSOFile.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.pnlDSOFile.Name = "pnlDSOFile";
            this.pnlDSOFile.Size = new System.Drawing.Size(890, 30);
            this.pnlDSOFile.TabIndex = 39;
            // 
            // lblDSOFileMessage
            // 
            this.lblDSOFileMessage.AutoSize = true;
            this.lblDSOFileMessage.Location = new System.Drawing.Point(490, 11);
            this.lblDSOFileMessage.Name = "lblDSOFileMessage";
            this.lblDSOFileMessage.Size = new System.Drawing.Size(65, 12);
            this.lblDSOFileMessage.TabIndex = 5;
            this.lblDSOFileMessage.Text = "已优化完毕";
            // 
            // lblDSOFileResult
            // 
            this.lblDSOFileResult.AutoSize = true;
            this.lblDSOFileResult.Location = new System.Drawing.Point(71, 11);
            this.lblDSOFileResult.Name = "lblDSOFileResult";
            this.lblDSOFileResult.Size = new System.Drawing.Size(119, 12);
            this.lblDSOFileResult.TabIndex = 4;
            this.lblDSOFileResult.Text = "dsofile.oxc是否注册";
            // 
            // pbDSOFile
            // 
            this.pbDSOFile.Image = global::EnvironmentalMonitoringTool.Properties.Resources.wait;
            this.pbDSOFile.Location = new System.Drawing.Point(38, 3);
            this.pbDSOFile.Name = "pbDSOFile";
            this.pbDSOFile.Size = new System.Drawing.Size(24, 24);
            this.pbDSOFile.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbDSOFile.TabIndex = 3;
            this.pbDSOFile.TabStop = false;
            // 
            // pnlDSOFramer
            // 
            this.pnlDSOFramer.BackColor = System.Drawing.Color.White;
            tBorderRenderStyle7.LineColor = System.Drawing.Color.LightGray;
            tBorderRenderStyle7.LineWidth = 1F;
            tBorderRenderStyle7.ShowBottomLine = false;
            tBorderRenderStyle7.ShowLeftLine = false;
            tBorderRenderStyle7.ShowRightLine = false;
            tBorderRenderStyle7.ShowTopLine = false;
            this.pnlDSOFramer.BorderRenderStyle = tBorderRenderStyle7;
            this.pnlDSOFramer.Controls.Add(this.lblDSOFramerMessage);
            this.pnlDSOFramer.Controls.Add(this.lblDSOFramerResult);
            this.pnlDSOFramer.Controls.Add(this.pbDSOFramer);
            this.pnlDSOFramer.Location = new System.Drawing.Point(5, 140);
            this.pnlDSOFramer.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.pnlDSOFramer.Name = "pnlDSOFramer";
            this.pnlDSOFramer.Size = new System.Drawing.Size(890, 30);
            this.pnlDSOFramer.TabIndex = 38;
            // 
            // lblDSOFramerMessage
            // 
            this.lblDSOFramerMessage.AutoSize = true;
            this.lblDSOFramerMessage.Location = new System.Drawing.Point(490, 9);
            this.lblDSOFramerMessage.Name = "lblDSOFramerMessage";
            this.lblDSOFramerMessage.Size = new System.Drawing.Size(65, 12);
            this.lblDSOFramerMessage.TabIndex = 5;
            this.lblDSOFramerMessage.Text = "已优化完毕";
            // 
            // lblDSOFramerResult
            // 
            this.lblDSOFramerResult.AutoSize = true;
            this.lblDSOFramerResult.Location = new System.Drawing.Point(71, 11);
            this.lblDSOFramerResult.Name = "lblDSOFramerResult";
            this.lblDSOFramerResult.Size = new System.Drawing.Size(155, 12);
            this.lblDSOFramerResult.TabIndex = 4;
            this.lblDSOFramerResult.Text = "dsoframer.ocx控件是否注册";
            // 
            // pbDSOFramer
            // 
            this.pbDSOFramer.Image = global::EnvironmentalMonitoringTool.Properties.Resources.wait;
            this.pbDSOFramer.Location = new System.Drawing.Point(38, 4);
            this.pbDSOFramer.Name = "pbDSOFramer";
            this.pbDSOFramer.Size = new System.Drawing.Size(24, 24);
            this.pbDSOFramer.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbDSOFramer.TabIndex = 3;
            this.pbDSOFramer.TabStop = false;
            // 
            // pnlRPC
            // 
            this.pnlRPC.BackColor = System.Drawing.Color.White;
            tBorderRenderStyle8.LineColor = System.Drawing.Color.LightGray;
            tBorderRenderStyle8.LineWidth = 1F;
            tBorderRenderStyle8.ShowBottomLine = false;
            tBorderRenderStyle8.ShowLeftLine = false;
            tBorderRenderStyle8.ShowRightLine = false;
            tBorderRenderStyle8.ShowTopLine = false;
            this.pnlRPC.BorderRenderStyle = tBorderRenderStyle8;
            this.pnlRPC.Controls.Add(this.lblRPCMessage);
            this.pnlRPC.Controls.Add(this.lblRPCResult);
            this.pnlRPC.Controls.Add(this.pbRPC);
            this.pnlRPC.Location = new System.Drawing.Point(5, 96);
            this.pnlRPC.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.pnlRPC.Name = "pnlRPC";
            this.pnlRPC.Size = new System.Drawing.Size(890, 30);
            this.pnlRPC.TabIndex = 37;
            // 
            // lblRPCMessage
            // 
            this.lblRPCMessage.AutoSize = true;
            this.lblRPCMessage.Location = new System.Drawing.Point(490, 9);
            this.lblRPCMessage.Name = "lblRPCMessage";
            this.lblRPCMessage.Size = new System.Drawing.Size(65, 12);
            this.lblRPCMessage.TabIndex = 5;
            this.lblRPCMessage.Text = "已优化完毕";
            // 
            // lblRPCResult
            // 
            this.lblRPCResult.AutoSize = true;
            this.lblRPCResult.Location = new System.Drawing.Point(71, 9);
            this.lblRPCResult.Name = "lblRPCResult";
            this.lblRPCResult.Size = new System.Drawing.Size(83, 12);
            this.lblRPCResult.TabIndex = 4;
            this.lblRPCResult.Text = "RPC服务不可用";
            // 
            // pbRPC
            // 
            this.pbRPC.Image = global::EnvironmentalMonitoringTool.Properties.Resources.wait;
            this.pbRPC.Location = new System.Drawing.Point(38, 3);
            this.pbRPC.Name = "pbRPC";
            this.pbRPC.Size = new System.Drawing.Size(24, 24);
            this.pbRPC.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbRPC.TabIndex = 3;
            this.pbRPC.TabStop = false;
            // 
            // pnlNetWork
            // 
            this.pnlNetWork.BackColor = System.Drawing.Color.White;
            tBorderRenderStyle9.LineColor = System.Drawing.Color.LightGray;
            tBorderRenderStyle9.LineWidth = 1F;
            tBorderRenderStyle9.ShowBottomLine = false;
            tBorderRenderStyle9.ShowLeftLine = false;
            tBorderRenderStyle9.ShowRightLine = false;
            tBorderRenderStyle9.ShowTopLine = false;
            this.pnlNetWork.BorderRenderStyle = tBorderRenderStyle9;
            this.pnlNetWork.Controls.Add(this.lblNetWorkMessage);
            this.pnlNetWork.Controls.Add(this.lblNetWorkResult);
            this.pnlNetWork.Controls.Add(this.pbNetWork);
            this.pnlNetWork.Location = new System.Drawing.Point(5, 52);
            this.pnlNetWork.Margin = new System.Windows.Forms.Padding(3, 5, 3, 5);
            this.pnlNetWork.Name = "pnlNetWork";
            this.pnlNetWork.Size = new System.Drawing.Size(890, 30);
            this.pnlNetWork.TabIndex = 36;
            // 
            // lblNetWorkMessage
            // 
            this.lblNetWorkMessage.AutoSize = true;
            this.lblNetWorkMessage.Location = new System.Drawing.Point(490, 9);
            this.lblNetWorkMessage.Name = "lblNetWorkMessage";
            this.lblNetWorkMessage.Size = new System.Drawing.Size(65, 12);
            this.lblNetWorkMessage.TabIndex = 5;
            this.lblNetWorkMessage.Text = "已优化完毕";
            // 
            // lblNetWorkResult
            // 
            this.lblNetWorkResult.AutoSize = true;
            this.lblNetWorkResult.Location = new System.Drawing.Point(71, 9);
            this.lblNetWorkResult.Name = "lblNetWorkResult";
            this.lblNetWorkResult.Size = new System.Drawing.Size(53, 12);
            this.lblNetWorkResult.TabIndex = 4;
            this.lblNetWorkResult.Text = "网络连接";
            // 
            // pbNetWork
            // 
            this.pbNetWork.Image = global::EnvironmentalMonitoringTool.Properties.Resources.wait;
            this.pbNetWork.Location = new System.Drawing.Point(38, 3);
            this.pbNetWork.Name = "pbNetWork";
            this.pbNetWork.Size = new System.Drawing.Size(24, 24);
            this.pbNetWork.SizeMode = System.Windows.Forms.PictureBoxSizeMode.StretchImage;
            this.pbNetWork.TabIndex = 3;
            this.pbNetWork.TabStop = false;
            // 
            // panel6
            // 
            this.panel6.BackColor = System.Drawing.Color.FromArgb(((int)(((byte)(226)))), ((int)(((byte)(231)))), ((int)(((byte)(235)))));
            this.panel6.Location = new System.Drawing.Point(26, 48);
            this.panel6.Name = "panel6";
            this.panel6.Size = new System.Drawing.Size(845, 1);
            this.panel6.TabIndex = 35;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Font = new System.Drawing.Font("Microsoft YaHei", 14.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(134)));
            this.label3.Location = new System.Drawing.Point(45, 16);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(126, 25);
            this.label3.TabIndex = 34;
            this.label3.Text = "基础环境检测";
            // 
            // progressBar1
            // 
            this.progressBar1.Dock = System.Windows.Forms.DockStyle.Top;
            this.progressBar1.Location = new System.Drawing.Point(0, 0);
            this.progressBar1.Name = "progressBar1";
            this.progressBar1.Size = new System.Drawing.Size(898, 3);
            this.progressBar1.TabIndex = 0;
            // 
            // panelEx1
            // 
            tBorderRenderStyle10.LineWidth = 1F;
            this.panelEx1.BorderRenderStyle = tBorderRenderStyle10;
            this.panelEx1.BorderStyle = System.Windows.Forms.BorderStyle.FixedSingle;
            this.panelEx1.Controls.Add(this.panel2);
            this.panelEx1.Controls.Add(this.panel1);
            this.panelEx1.Dock = System.Windows.Forms.DockStyle.Fill;
            this.panelEx1.Location = new System.Drawing.Point(0, 0);
            this.panelEx1.Name = "panelEx1";
            this.panelEx1.Size = new System.Drawing.Size(900, 660);
            this.panelEx1.TabIndex = 2;
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // FrmMainNew
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 12F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.Color.White;
            this.ClientSize = new System.Drawing.Size(900, 660);
            this.Controls.Add(this.panelEx1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.None;
            this.Icon = ((System.Drawing.Icon)(resources.GetObject("$this.Icon")));
            this.Name = "FrmMainNew";
            this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
            this.Text = "环境检测及优化工具";
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.FrmMainNew_FormClosed);
            this.Load += new System.EventHandler(this.FrmMainNew_Load);
            this.Shown += new System.EventHandler(this.FrmMainNew_Shown);
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox4)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.picClose)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel5.ResumeLayout(false);
            this.panel5.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox3)).EndInit();
            this.pnlHtmlToWord.ResumeLayout(false);
            this.pnlHtmlToWord.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbHtmlToWord)).EndInit();
            this.pnlJinGe.ResumeLayout(false);
            this.pnlJinGe.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbJinGe)).EndInit();
            this.pnlTianWeiCA.ResumeLayout(false);
            this.pnlTianWeiCA.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbTianWeiCA)).EndInit();
            this.panel4.ResumeLayout(false);
            this.panel4.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox2)).EndInit();
            this.pnlWPS.ResumeLayout(false);
            this.pnlWPS.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbWPS)).EndInit();
            this.pnlOffice.ResumeLayout(false);
            this.pnlOffice.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbOffice)).EndInit();
            this.panel3.ResumeLayout(false);
            this.panel3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pictureBox1)).EndInit();
            this.pnlDSOFile.ResumeLayout(false);
            this.pnlDSOFile.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDSOFile)).EndInit();
            this.pnlDSOFramer.ResumeLayout(false);
            this.pnlDSOFramer.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbDSOFramer)).EndInit();
            this.pnlRPC.ResumeLayout(false);
            this.pnlRPC.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbRPC)).EndInit();
            this.pnlNetWork.ResumeLayout(false);
            this.pnlNetWork.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.pbNetWork)).EndInit();
            this.panelEx1.ResumeLayout(false);
            this.ResumeLayout(false);

        }

        #endregion

        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnImmediateDetection;
        private System.Windows.Forms.ProgressBar progressBar1;
        private System.Windows.Forms.Panel panel5;
        private System.Windows.Forms.Panel panel4;
        private System.Windows.Forms.Panel panel3;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label2;
        private Comm.Controls.VCL.PanelEx panelEx1;
        private System.Windows.Forms.Panel panel8;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Panel panel7;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Panel panel6;
        private System.Windows.Forms.Label label3;
        private Comm.Controls.VCL.PanelEx pnlDSOFramer;
        private System.Windows.Forms.Label lblDSOFramerMessage;
        private System.Windows.Forms.Label lblDSOFramerResult;
        private System.Windows.Forms.PictureBox pbDSOFramer;
        private Comm.Controls.VCL.PanelEx pnlRPC;
        private System.Windows.Forms.Label lblRPCMessage;
        private System.Windows.Forms.Label lblRPCResult;
        private System.Windows.Forms.PictureBox pbRPC;
        private Comm.Controls.VCL.PanelEx pnlNetWork;
        private System.Windows.Forms.Label lblNetWorkMessage;
        private System.Windows.Forms.Label lblNetWorkResult;
        private System.Windows.Forms.PictureBox pbNetWork;
        private Comm.Controls.VCL.PanelEx pnlDSOFile;
        private System.Windows.Forms.Label lblDSOFileMessage;
        private System.Windows.Forms.Label lblDSOFileResult;
        private System.Windows.Forms.PictureBox pbDSOFile;
        private Comm.Controls.VCL.PanelEx pnlWPS;
        private System.Windows.Forms.Label lblWPSMessage;
        private System.Windows.Forms.Label lblWPSResult;
        private System.Windows.Forms.PictureBox pbWPS;
        private Comm.Controls.VCL.PanelEx pnlOffice;
        private System.Windows.Forms.Label lblOfficeMessage;
        private System.Windows.Forms.Label lblOfficeResult;
        private System.Windows.Forms.PictureBox pbOffice;
        private Comm.Controls.VCL.PanelEx pnlHtmlToWord;
        private System.Windows.Forms.Label lblHtmlToWordMessage;
        private System.Windows.Forms.Label lblHtmlToWordResult;
        private System.Windows.Forms.PictureBox pbHtmlToWord;
        private Comm.Controls.VCL.PanelEx pnlJinGe;
        private System.Windows.Forms.Label lblJinGeMessage;
        private System.Windows.Forms.Label lblJinGeResult;
        private System.Windows.Forms.PictureBox pbJinGe;
        private Comm.Controls.VCL.PanelEx pnlTianWeiCA;
        private System.Windows.Forms.Label lblTianWeiCAMessage;
        private System.Windows.Forms.Label lblTianWeiCAResult;
        private System.Windows.Forms.PictureBox pbTianWeiCA;
        private System.Windows.Forms.PictureBox picClose;
        private System.Windows.Forms.PictureBox pictureBox1;
        private System.Windows.Forms.PictureBox pictureBox3;
        private System.Windows.Forms.PictureBox pictureBox2;
        private System.Windows.Forms.PictureBox pictureBox4;
        private Comm.Controls.VCL.LabelRound btnTestCA;
        private Comm.Controls.VCL.LabelRound btnCASetHelp;
        private Comm.Controls.VCL.LabelRound btnJinGeDriverDown;
        private Comm.Controls.VCL.LabelRound btnTestSIgnature;
        private Comm.Controls.VCL.LabelRound btnTianWeiCADriverDown;
        private System.Windows.Forms.Timer timer1;
    }
}
