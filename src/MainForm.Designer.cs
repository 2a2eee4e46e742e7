namespace StepDriver
{
    partial class MainForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(MainForm));
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.tsbtnCommConfig = new System.Windows.Forms.ToolStripButton();
            this.tsbtnParamConfig = new System.Windows.Forms.ToolStripButton();
            this.toolStripDropDownButton1 = new System.Windows.Forms.ToolStripDropDownButton();
            this.tsmiCurve = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiRealTime = new System.Windows.Forms.ToolStripMenuItem();
            this.tsbtnCompare = new System.Windows.Forms.ToolStripButton();
            this.tsbtnTestRun = new System.Windows.Forms.ToolStripButton();
            this.tsbtnMonitor = new System.Windows.Forms.ToolStripButton();
            this.tsbtnAlarm = new System.Windows.Forms.ToolStripButton();
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.tsslblCommState = new System.Windows.Forms.ToolStripStatusLabel();
            this.tslblEnable = new System.Windows.Forms.ToolStripStatusLabel();
            this.tslblType = new System.Windows.Forms.ToolStripStatusLabel();
            this.tslblSoft = new System.Windows.Forms.ToolStripStatusLabel();
            this.tslblHard = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripStatusLabel1 = new System.Windows.Forms.ToolStripStatusLabel();
            this.tspgbProgress = new System.Windows.Forms.ToolStripProgressBar();
            this.tsslblSoftVer = new System.Windows.Forms.ToolStripStatusLabel();
            this.dockPanel1 = new WeifenLuo.WinFormsUI.Docking.DockPanel();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.menuStrip1 = new System.Windows.Forms.MenuStrip();
            this.文件ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.新建工程ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.打开工程ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.保存工程ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.退出ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.工具ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.电机选型ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiUpdate = new System.Windows.Forms.ToolStripMenuItem();
            this.选项ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.语言ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiChinese = new System.Windows.Forms.ToolStripMenuItem();
            this.tsmiEnglish = new System.Windows.Forms.ToolStripMenuItem();
            this.帮助ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.帮助文档ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.版本信息ToolStripMenuItem = new System.Windows.Forms.ToolStripMenuItem();
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.menuStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsbtnCommConfig,
            this.tsbtnParamConfig,
            this.toolStripDropDownButton1,
            this.tsbtnCompare,
            this.tsbtnTestRun,
            this.tsbtnMonitor,
            this.tsbtnAlarm});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // tsbtnCommConfig
            // 
            this.tsbtnCommConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbtnCommConfig, "tsbtnCommConfig");
            this.tsbtnCommConfig.Name = "tsbtnCommConfig";
            this.tsbtnCommConfig.Click += new System.EventHandler(this.tsbtnCommConfig_Click);
            // 
            // tsbtnParamConfig
            // 
            this.tsbtnParamConfig.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbtnParamConfig, "tsbtnParamConfig");
            this.tsbtnParamConfig.Name = "tsbtnParamConfig";
            this.tsbtnParamConfig.Click += new System.EventHandler(this.tsbtnParamConfig_Click);
            // 
            // toolStripDropDownButton1
            // 
            this.toolStripDropDownButton1.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            this.toolStripDropDownButton1.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiCurve,
            this.tsmiRealTime});
            resources.ApplyResources(this.toolStripDropDownButton1, "toolStripDropDownButton1");
            this.toolStripDropDownButton1.Name = "toolStripDropDownButton1";
            // 
            // tsmiCurve
            // 
            this.tsmiCurve.Name = "tsmiCurve";
            resources.ApplyResources(this.tsmiCurve, "tsmiCurve");
            this.tsmiCurve.Click += new System.EventHandler(this.tsmiCurve_Click);
            // 
            // tsmiRealTime
            // 
            this.tsmiRealTime.Name = "tsmiRealTime";
            resources.ApplyResources(this.tsmiRealTime, "tsmiRealTime");
            this.tsmiRealTime.Click += new System.EventHandler(this.tsmiRealTime_Click);
            // 
            // tsbtnCompare
            // 
            this.tsbtnCompare.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbtnCompare, "tsbtnCompare");
            this.tsbtnCompare.Name = "tsbtnCompare";
            this.tsbtnCompare.Click += new System.EventHandler(this.tsbtnCompare_Click);
            // 
            // tsbtnTestRun
            // 
            this.tsbtnTestRun.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbtnTestRun, "tsbtnTestRun");
            this.tsbtnTestRun.Name = "tsbtnTestRun";
            this.tsbtnTestRun.Click += new System.EventHandler(this.tsbtnTestRun_Click);
            // 
            // tsbtnMonitor
            // 
            this.tsbtnMonitor.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbtnMonitor, "tsbtnMonitor");
            this.tsbtnMonitor.Name = "tsbtnMonitor";
            this.tsbtnMonitor.Click += new System.EventHandler(this.tsbtnMonitor_Click);
            // 
            // tsbtnAlarm
            // 
            this.tsbtnAlarm.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Text;
            resources.ApplyResources(this.tsbtnAlarm, "tsbtnAlarm");
            this.tsbtnAlarm.Name = "tsbtnAlarm";
            this.tsbtnAlarm.Click += new System.EventHandler(this.tsbtnAlarm_Click);
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsslblCommState,
            this.tslblEnable,
            this.tslblType,
            this.tslblSoft,
            this.tslblHard,
            this.toolStripStatusLabel1,
            this.tspgbProgress,
            this.tsslblSoftVer});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // tsslblCommState
            // 
            this.tsslblCommState.DoubleClickEnabled = true;
            this.tsslblCommState.Name = "tsslblCommState";
            resources.ApplyResources(this.tsslblCommState, "tsslblCommState");
            this.tsslblCommState.DoubleClick += new System.EventHandler(this.tsslblCommState_DoubleClick);
            this.tsslblCommState.MouseLeave += new System.EventHandler(this.tsslblCommState_MouseLeave);
            this.tsslblCommState.MouseHover += new System.EventHandler(this.tsslblCommState_MouseHover);
            // 
            // tslblEnable
            // 
            this.tslblEnable.Name = "tslblEnable";
            this.tslblEnable.Padding = new System.Windows.Forms.Padding(10, 0, 10, 0);
            resources.ApplyResources(this.tslblEnable, "tslblEnable");
            // 
            // tslblType
            // 
            this.tslblType.Name = "tslblType";
            resources.ApplyResources(this.tslblType, "tslblType");
            // 
            // tslblSoft
            // 
            this.tslblSoft.Name = "tslblSoft";
            resources.ApplyResources(this.tslblSoft, "tslblSoft");
            // 
            // tslblHard
            // 
            this.tslblHard.Name = "tslblHard";
            resources.ApplyResources(this.tslblHard, "tslblHard");
            // 
            // toolStripStatusLabel1
            // 
            this.toolStripStatusLabel1.Name = "toolStripStatusLabel1";
            resources.ApplyResources(this.toolStripStatusLabel1, "toolStripStatusLabel1");
            this.toolStripStatusLabel1.Spring = true;
            // 
            // tspgbProgress
            // 
            this.tspgbProgress.MarqueeAnimationSpeed = 5;
            this.tspgbProgress.Name = "tspgbProgress";
            resources.ApplyResources(this.tspgbProgress, "tspgbProgress");
            // 
            // tsslblSoftVer
            // 
            this.tsslblSoftVer.Name = "tsslblSoftVer";
            resources.ApplyResources(this.tsslblSoftVer, "tsslblSoftVer");
            // 
            // dockPanel1
            // 
            resources.ApplyResources(this.dockPanel1, "dockPanel1");
            this.dockPanel1.Name = "dockPanel1";
            // 
            // timer1
            // 
            this.timer1.Interval = 500;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // menuStrip1
            // 
            this.menuStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.menuStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.文件ToolStripMenuItem,
            this.工具ToolStripMenuItem,
            this.选项ToolStripMenuItem,
            this.帮助ToolStripMenuItem});
            resources.ApplyResources(this.menuStrip1, "menuStrip1");
            this.menuStrip1.Name = "menuStrip1";
            // 
            // 文件ToolStripMenuItem
            // 
            this.文件ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.新建工程ToolStripMenuItem,
            this.打开工程ToolStripMenuItem,
            this.保存工程ToolStripMenuItem,
            this.toolStripSeparator2,
            this.退出ToolStripMenuItem});
            this.文件ToolStripMenuItem.Name = "文件ToolStripMenuItem";
            resources.ApplyResources(this.文件ToolStripMenuItem, "文件ToolStripMenuItem");
            // 
            // 新建工程ToolStripMenuItem
            // 
            this.新建工程ToolStripMenuItem.Name = "新建工程ToolStripMenuItem";
            resources.ApplyResources(this.新建工程ToolStripMenuItem, "新建工程ToolStripMenuItem");
            this.新建工程ToolStripMenuItem.Click += new System.EventHandler(this.新建工程ToolStripMenuItem_Click);
            // 
            // 打开工程ToolStripMenuItem
            // 
            this.打开工程ToolStripMenuItem.Name = "打开工程ToolStripMenuItem";
            resources.ApplyResources(this.打开工程ToolStripMenuItem, "打开工程ToolStripMenuItem");
            this.打开工程ToolStripMenuItem.Click += new System.EventHandler(this.打开工程ToolStripMenuItem_Click);
            // 
            // 保存工程ToolStripMenuItem
            // 
            this.保存工程ToolStripMenuItem.Name = "保存工程ToolStripMenuItem";
            resources.ApplyResources(this.保存工程ToolStripMenuItem, "保存工程ToolStripMenuItem");
            this.保存工程ToolStripMenuItem.Click += new System.EventHandler(this.保存工程ToolStripMenuItem_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // 退出ToolStripMenuItem
            // 
            this.退出ToolStripMenuItem.Name = "退出ToolStripMenuItem";
            resources.ApplyResources(this.退出ToolStripMenuItem, "退出ToolStripMenuItem");
            this.退出ToolStripMenuItem.Click += new System.EventHandler(this.退出ToolStripMenuItem_Click);
            // 
            // 工具ToolStripMenuItem
            // 
            this.工具ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.电机选型ToolStripMenuItem,
            this.tsmiUpdate});
            this.工具ToolStripMenuItem.Name = "工具ToolStripMenuItem";
            resources.ApplyResources(this.工具ToolStripMenuItem, "工具ToolStripMenuItem");
            // 
            // 电机选型ToolStripMenuItem
            // 
            this.电机选型ToolStripMenuItem.Name = "电机选型ToolStripMenuItem";
            resources.ApplyResources(this.电机选型ToolStripMenuItem, "电机选型ToolStripMenuItem");
            this.电机选型ToolStripMenuItem.Click += new System.EventHandler(this.电机选型ToolStripMenuItem_Click);
            // 
            // tsmiUpdate
            // 
            this.tsmiUpdate.Name = "tsmiUpdate";
            resources.ApplyResources(this.tsmiUpdate, "tsmiUpdate");
            this.tsmiUpdate.Click += new System.EventHandler(this.tsmiUpdate_Click);
            // 
            // 选项ToolStripMenuItem
            // 
            this.选项ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.语言ToolStripMenuItem});
            this.选项ToolStripMenuItem.Name = "选项ToolStripMenuItem";
            resources.ApplyResources(this.选项ToolStripMenuItem, "选项ToolStripMenuItem");
            // 
            // 语言ToolStripMenuItem
            // 
            this.语言ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.tsmiChinese,
            this.tsmiEnglish});
            this.语言ToolStripMenuItem.Name = "语言ToolStripMenuItem";
            resources.ApplyResources(this.语言ToolStripMenuItem, "语言ToolStripMenuItem");
            // 
            // tsmiChinese
            // 
            this.tsmiChinese.Name = "tsmiChinese";
            resources.ApplyResources(this.tsmiChinese, "tsmiChinese");
            this.tsmiChinese.Click += new System.EventHandler(this.tsmiChinese_Click);
            // 
            // tsmiEnglish
            // 
            this.tsmiEnglish.Name = "tsmiEnglish";
            resources.ApplyResources(this.tsmiEnglish, "tsmiEnglish");
            this.tsmiEnglish.Click += new System.EventHandler(this.tsmiEnglish_Click);
            // 
            // 帮助ToolStripMenuItem
            // 
            this.帮助ToolStripMenuItem.DropDownItems.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.帮助文档ToolStripMenuItem,
            this.版本信息ToolStripMenuItem});
            this.帮助ToolStripMenuItem.Name = "帮助ToolStripMenuItem";
            resources.ApplyResources(this.帮助ToolStripMenuItem, "帮助ToolStripMenuItem");
            // 
            // 帮助文档ToolStripMenuItem
            // 
            this.帮助文档ToolStripMenuItem.Name = "帮助文档ToolStripMenuItem";
            resources.ApplyResources(this.帮助文档ToolStripMenuItem, "帮助文档ToolStripMenuItem");
            this.帮助文档ToolStripMenuItem.Click += new System.EventHandler(this.帮助文档ToolStripMenuItem_Click);
            // 
            // 版本信息ToolStripMenuItem
            // 
            this.版本信息ToolStripMenuItem.Name = "版本信息ToolStripMenuItem";
            resources.ApplyResources(this.版本信息ToolStripMenuItem, "版本信息ToolStripMenuItem");
            this.版本信息ToolStripMenuItem.Click += new System.EventHandler(this.版本信息ToolStripMenuItem_Click);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // MainForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.dockPanel1);
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.menuStrip1);
            this.IsMdiContainer = true;
            this.MainMenuStrip = this.menuStrip1;
            this.Name = "MainForm";
            this.WindowState = System.Windows.Forms.FormWindowState.Maximized;
            this.FormClosing += new System.Windows.Forms.FormClosingEventHandler(this.MainForm_FormClosing);
            this.Load += new System.EventHandler(this.MainForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.menuStrip1.ResumeLayout(false);
            this.menuStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton tsbtnCommConfig;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel tsslblCommState;
        private System.Windows.Forms.ToolStripButton tsbtnCompare;
        private System.Windows.Forms.ToolStripStatusLabel tsslblSoftVer;
        private System.Windows.Forms.ToolStripStatusLabel tslblType;
        private System.Windows.Forms.ToolStripStatusLabel tslblSoft;
        private System.Windows.Forms.ToolStripStatusLabel tslblHard;
        private WeifenLuo.WinFormsUI.Docking.DockPanel dockPanel1;
        private System.Windows.Forms.ToolStripButton tsbtnParamConfig;
        private System.Windows.Forms.ToolStripButton tsbtnAlarm;
        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.ToolStripProgressBar tspgbProgress;
        private System.Windows.Forms.ToolStripStatusLabel toolStripStatusLabel1;
        private System.Windows.Forms.ToolStripButton tsbtnMonitor;
        private System.Windows.Forms.MenuStrip menuStrip1;
        private System.Windows.Forms.ToolStripMenuItem 文件ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 新建工程ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 打开工程ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 保存工程ToolStripMenuItem;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripMenuItem 退出ToolStripMenuItem;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ToolStripMenuItem 帮助ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 帮助文档ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 版本信息ToolStripMenuItem;
        private System.Windows.Forms.ToolStripStatusLabel tslblEnable;
        private System.Windows.Forms.ToolStripMenuItem 工具ToolStripMenuItem;
        private System.Windows.Forms.ToolStripDropDownButton toolStripDropDownButton1;
        private System.Windows.Forms.ToolStripMenuItem tsmiCurve;
        private System.Windows.Forms.ToolStripMenuItem tsmiRealTime;
        private System.Windows.Forms.ToolStripMenuItem tsmiUpdate;
        private System.Windows.Forms.ToolStripButton tsbtnTestRun;
        private System.Windows.Forms.ToolStripMenuItem 选项ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem 语言ToolStripMenuItem;
        private System.Windows.Forms.ToolStripMenuItem tsmiChinese;
        private System.Windows.Forms.ToolStripMenuItem tsmiEnglish;
        private System.Windows.Forms.ToolStripMenuItem 电机选型ToolStripMenuItem;
    }
}
