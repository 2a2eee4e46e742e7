/*
 * Main window of the driver tool: it connects to a drive, opens and saves parameter projects, and
 * hosts the tool windows in a dock panel. Connecting (tsbtnCommConfig_Click) reads all parameters,
 * then InitControlsAndFlags marks the link online and starts timer1. ChangeControlState is the one
 * disconnect path; it is used on user request, on a model mismatch and whenever polling fails.
 * Opening a file builds a new DriverProject, and CheckOpenServoFile installs it as Project.Driver.
 * Language changes are saved to the settings file and can restart the program.
 */
using MotorSelection;
using MotorSelection.Definition.Enum;
using StepDriver.CommConfig;
using StepDriver.Definition;
using StepDriver.ModbusComm;
using StepDriver.Monitor;
using StepDriver.ParamsConfig;
using StepDriver.StepPara;
using StepDriver.WaveformCurve.CurveAcquisition;
using StepDriver.WaveformCurve.RealtimeMonitor;
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Reflection;
using System.Security;
using System.Windows.Forms;
using WeifenLuo.WinFormsUI.Docking;
using DockPanel = WeifenLuo.WinFormsUI.Docking.DockPanel;
using Microsoft.Win32;
using static StepDriver.Definition.NotifyEvent;

namespace StepDriver
{
    public partial class MainForm : Form
    {
        /// <summary>
        /// Single shared form, filled lazily by GetInstance.
        /// </summary>
        private static MainForm _mainForm;

        /// <summary>
        /// 通过启动方式启动时的文件路径
        /// </summary>
        internal static string StartFilePath;

        #region 标记
        /// <summary>
        /// 打开文件的次数
        /// </summary>
        private int _openTimes = 0;

        /// <summary>
        /// 上位机触发的连接次数
        /// </summary>
        private int _conTimes = 0;

        /// <summary>
        /// 是否切换语言重启
        /// </summary>
        private bool _isLangReStart;
        #endregion

        /// <summary>
        /// 单窗口模式
        /// </summary>
        /// <returns></returns>
        internal static MainForm GetInstance()
        {
            // A disposed form is replaced as well, so callers never get a closed window back.
            if (_mainForm == null || _mainForm.IsDisposed)
            {
                _mainForm = new MainForm();
            }
            return _mainForm;
        }

        public MainForm()
        {
            InitializeComponent();

            dockPanel1.Theme = new VS2012LightTheme();
            // The update menu is enabled only if the updater file exists when the form is built;
            // it is not rechecked later.
            tsmiUpdate.Enabled = File.Exists(Utility.Path_SoftUpdate);

            // These handlers let other windows pause and resume status polling and reset the title
            // and model labels without reaching into this form.
            NotifyManager.ChangeControlState.CloseTimer += CloseTimer;
            NotifyManager.ChangeControlState.OpenTimer += OpenTimer;
            NotifyManager.ChangeControlState.BlankLabel += BlankingFilepath;
        }

        /// <summary>
        /// Load
        /// </summary>
        private void MainForm_Load(object sender, EventArgs e)
        {
            // The tags hold the language codes that the language menu handlers compare against
            // Lang.Nation.
            tsmiChinese.Tag = Lang.N_ZH;
            tsmiEnglish.Tag = Lang.N_EN;

            tsslblCommState.Text = Lang.Tr("通信状态：离线");
            tsslblCommState.ForeColor = Color.Red;

            var ver = IniClass.ReadString("AboutForm", "ver", "", Project.SetupIniPath);
            var date = IniClass.ReadString("AboutForm", "date", "", Project.SetupIniPath);
            tsslblSoftVer.Text = Lang.Tr("软件版本：") + ver + " " + date;

            // A path given at startup is opened as a .dpro project; no extension check is done
            // here.
            if (!string.IsNullOrEmpty(StartFilePath))
            {
                Project.IsOpenFile = true;

                OpenFileDpro(StartFilePath);
            }
        }

        /// <summary>
        /// 退出
        /// </summary>
        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The parameter zip is disposed only when closing is confirmed. Cancelling keeps it
            // open. A language restart was confirmed already and is not asked again.
            if (!_isLangReStart && Utility.ShowAskMsg(Lang.Tr("确定关闭软件？")) != DialogResult.OK)
            {
                e.Cancel = true;
            }
            else
                Project.ParaLibZip.Dispose();
        }

        /// <summary>
        /// 新建工程
        /// </summary>
        private void 新建工程ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The parameter save prompt runs only after the dialog is confirmed, so cancelling
            // leaves the current project untouched.
            DriverSeriesForm form = new DriverSeriesForm();
            if (form.ShowDialog() != DialogResult.OK)
                return;

            //检查并保存修改的参数
            CheckIsSaveParams();

            // TmpProject replaces Project.Driver at the end; until then, Project.Driver still
            // refers to the old project.
            DriverProject series = form.TmpProject;
            //此时在线，且新工程型号和此时不同
            if (Project.SerialPortState)
            {
                // A mismatch counts only when the connected model is known. An empty connected
                // type never forces a disconnect here.
                if (!string.IsNullOrEmpty(DriverInfo.Model.DriverType) && !DriverInfo.Model.DriverType.Equals(form.TmpDriverType))
                {
                    string msg = Lang.Tr("本次新建工程的驱动器型号与此时连接的型号不同！");

                    Utility.ShowInfoMsg(msg);
                    //断开连接
                    ChangeControlState();
                }
            }

            // Checked again on purpose: a mismatch above has already set SerialPortState to false.
            // The device values from the old project are then passed to the new one only when the
            // link is still up.
            if (Project.SerialPortState)
            {
                series.InitModifyAndDriver(Project.Driver.DriverValueList);
            }

            Project.Driver = series;

            Text = Lang.Tr("信捷步进驱动器调试软件");
            // The status labels take the new project's model, worded for the current language.
            tslblType.Text = Lang.Nation == Lang.N_ZH ? $"驱动器型号：{Project.Driver.Model.DriverType}" : $"Driver model: {Project.Driver.Model.DriverType}";
            tslblSoft.Text = Lang.Nation == Lang.N_ZH ? $"软件：{Project.Driver.Model.SoftVer}" : $"Software：{Project.Driver.Model.SoftVer}";
            tslblHard.Text = Lang.Nation == Lang.N_ZH ? $"硬件：{Project.Driver.Model.HardVer}" : $"Hardware：{Project.Driver.Model.HardVer}";

            // The parameter form is closed and shown again so it rebuilds from the new
            // Project.Driver.
            ParamsConfigForm.GetInstance().Close();
            ParamsConfigForm.GetInstance().Show(dockPanel1, DockState.Document);
        }

        /// <summary>
        /// 打开工程
        /// </summary>
        private void 打开工程ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The dialog offers the current .dpro format and the older .dpv format.
            openFileDialog1.Filter = "DPRO|*.dpro|DPV|*.dpv";
            if (openFileDialog1.ShowDialog() != DialogResult.OK) return;

            string filePath = openFileDialog1.FileName;
            string ext = Path.GetExtension(filePath);

            // The flag is set before parsing starts, so it stays set even if opening fails.
            Project.IsOpenFile = true;

            Cursor = Cursors.WaitCursor;
            // ".dpv" and ".dpro" are handled in any letter case. Any other extension opens nothing.
            switch (ext.ToLowerInvariant())
            {
                case ".dpv":  //兼容
                    OpenFileDpv(filePath);
                    break;

                case ".dpro":
                    OpenFileDpro(filePath);
                    break;

            }
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// 保存工程
        /// </summary>
        private void 保存工程ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // An empty interface value list means no project is loaded, so there is nothing to
            // write.
            if (Project.Driver.InterfaceValueList.Count == 0)
            {
                Utility.ShowInfoMsg(Lang.Tr("暂无可保存文件"));
                return;
            }

            saveFileDialog1.Filter = "DPRO|*.dpro";
            string time = DateTime.Now.ToString("yyyyMMddHHmmss");
            // The default name is driver type, software version and a 14-digit yyyyMMddHHmmss
            // timestamp, joined by underscores.
            saveFileDialog1.FileName = $"{DriverInfo.Model.DriverType}_{DriverInfo.Model.SoftVer}_{time}";
            if (saveFileDialog1.ShowDialog() != DialogResult.OK) return;

            string filePath = saveFileDialog1.FileName;

            // Both WriteZip calls target this same path with different entry names. The old file
            // is removed first so only these two entries go into it.
            if (File.Exists(filePath))
                File.Delete(filePath);

            // The saved parameters are the values shown in the interface, together with the
            // current model.
            Project.DriverData.Parameter = new ParameterSave
            {
                DriverVals = Project.Driver.InterfaceValueList,
                Model = Project.Driver.Model
            };

            XmlFile.WriteZip(Project.DriverData.Parameter, filePath, "Parameter.xml");
            XmlFile.WriteZip(Project.DriverData.SampData, filePath, "SampData.xml");
        }

        /// <summary>
        /// 退出软件
        /// </summary>
        private void 退出ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            this.Close();
        }

        /// <summary>
        /// 电机选型
        /// </summary>
        private void 电机选型ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            MotorSelectionForm.GetInstance(MotorSelectionToolType.Digial).Show();
        }

        /// <summary>
        /// 检查更新
        /// </summary>
        private void tsmiUpdate_Click(object sender, EventArgs e)
        {
            // If Utility.PrevInstance reports true for the updater path, no second updater is
            // started.
            if (Utility.PrevInstance(Utility.Path_SoftUpdate)) return;
            // The updater receives the fixed arguments "SetTool StepDriver".
            Process.Start(Utility.Path_SoftUpdate, @"SetTool StepDriver");
        }

        /// <summary>
        /// 帮助文档
        /// </summary>
        private void 帮助文档ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            // The help file is chosen by language. If it is missing, the click does nothing.
            if (Lang.Nation == Lang.N_ZH)
            {
                if (!File.Exists(Utility.Path_HelpFile)) return;
                Utility.OpenDocument(Utility.Path_HelpFile);
            }
            else
            {
                if (!File.Exists(Utility.Path_HelpFile_en)) return;
                Utility.OpenDocument(Utility.Path_HelpFile_en);
            }
        }

        /// <summary>
        /// 版本信息
        /// </summary>
        private void 版本信息ToolStripMenuItem_Click(object sender, EventArgs e)
        {
            AbortForm form = new AbortForm();
            form.ShowDialog();
        }


        /// <summary>
        /// 通信配置
        /// </summary>
        private void tsbtnCommConfig_Click(object sender, EventArgs e)
        {
            // Both the cancel path and the OK path reset the Modbus timeout and retry count to 500
            // and 3, so settings the dialog left behind are undone either way.
            if (CommConfigForm.GetInstance().ShowDialog() != DialogResult.OK)
            {
                Modbus.RefreshTimeOutAndRetries(500, 3);
                return;
            }

            //还原
            Modbus.RefreshTimeOutAndRetries(500, 3);

            //从xml中读取参数信息
            Project.Driver.ReadXmlParams(DriverInfo.Model.DriverType, DriverInfo.Model.SoftVer);
            // The parameter definitions for the connected model must be loaded from XML before the
            // read. A failed read shows the error and leaves the link marked offline.
            ErrCode error = ReadParams(ParameterGroup.All);
            if (error != ErrCode.Success)
            {
                Utility.ShowInfoMsg(Lang.Tr(error));
                return;
            }

            //1.初始化窗体、标记
            InitControlsAndFlags();
            // The project takes the connected drive's model only after all parameters were read.
            Project.Driver.Model = DriverInfo.Model;

            //显示参数设定
            if (ParamsConfigForm.GetInstance().Created)
            {
                // An existing parameter form is disposed so the form shown next rebuilds from the
                // values just read.
                ParamsConfigForm.GetInstance().Dispose();
            }

            ParamsConfigForm.GetInstance().Show(dockPanel1, DockState.Document);
        }

        /// <summary>
        /// 参数设定
        /// </summary>
        private void tsbtnParamConfig_Click(object sender, EventArgs e)
        {
            // A form docked in a pane with zero logical width is disposed before Show, not shown
            // again in that collapsed pane. The same check is made for the curve, compare, monitor
            // and alarm windows.
            if (ParamsConfigForm.GetInstance().Pane != null && ParamsConfigForm.GetInstance().Pane.NestedDockingStatus.LogicalBounds.Width == 0)
                ParamsConfigForm.GetInstance().Dispose();

            ParamsConfigForm.GetInstance().Show(dockPanel1, DockState.Document);
        }

        /// <summary>
        /// 曲线总线
        /// </summary>
        private void tsmiCurve_Click(object sender, EventArgs e)
        {
            // Errors from docking the curve window are shown as a message box, not thrown.
            try
            {
                if (CurveInterface.Instance.Pane != null && CurveInterface.Instance.Pane.NestedDockingStatus.LogicalBounds.Width == 0)
                    CurveInterface.Instance.Dispose();

                CurveInterface.Instance.Show(dockPanel1, DockState.Document);
            }
            catch (Exception ex)
            {
                Utility.ShowErrMsg(ex.Message);
            }
        }

        /// <summary>
        /// 实时监控
        /// </summary>
        private void tsmiRealTime_Click(object sender, EventArgs e)
        {
            // Real-time sampling is refused while the monitor window exists.
            if (MonitorForm.GetInstance().Created)
            {
                Utility.ShowInfoMsg($"{Lang.Tr("监视器打开时，实时监控数据失真。")}\r\n{Lang.Tr("请关闭监视器。")}");
                return;
            }

            var isCloseCurveForm = false;
            // The dialog opens only when RTMonitor.RTsample_timesintervals returns true. An open
            // curve window is disposed first and reopened afterwards.
            if (RTMonitor.RTsample_timesintervals())
            {
                if (CurveInterface.Instance.Created)
                {
                    isCloseCurveForm = true;
                    CurveInterface.Instance.Dispose();
                }
                Real_TimeMonitor.Instance.ShowDialog();
            }

            if (isCloseCurveForm)
            {
                // tsmiCurve_Click ignores its arguments, so nulls are enough here.
                tsmiCurve_Click(null, null);
            }

        }

        /// <summary>
        /// 参数对比
        /// </summary>
        private void tsbtnCompare_Click(object sender, EventArgs e)
        {
            if (ParamsCompareForm.GetInstance().Pane != null && ParamsCompareForm.GetInstance().Pane.NestedDockingStatus.LogicalBounds.Width == 0)
                ParamsCompareForm.GetInstance().Dispose();

            ParamsCompareForm.GetInstance().Show(dockPanel1, DockState.Document);
        }

        /// <summary>
        /// 试运行
        /// </summary>
        private void tsbtnTestRun_Click(object sender, EventArgs e)
        {
            // Project.IsAlarm is refreshed by timer1_Tick, so a test run is blocked for as long as
            // the last poll reported an alarm.
            if (Project.IsAlarm)
            {
                Utility.ShowInfoMsg(Lang.Tr("请先清除报警"));
                return;
            }

            TestRunForm.Instance.ShowDialog();
        }

        /// <summary>
        /// 监视器
        /// </summary>
        private void tsbtnMonitor_Click(object sender, EventArgs e)
        {
            // Monitor and alarm windows need a live link, because both read from the drive.
            if (!Project.SerialPortState)
            {
                Utility.ShowInfoMsg(Lang.Tr(ErrCode.UnConnect));
                return;
            }

            if (MonitorForm.GetInstance().Pane != null && MonitorForm.GetInstance().Pane.NestedDockingStatus.LogicalBounds.Width == 0)
                MonitorForm.GetInstance().Dispose();

            MonitorForm.GetInstance().Show(dockPanel1, DockState.DockRight);
        }

        /// <summary>
        /// 报警
        /// </summary>
        private void tsbtnAlarm_Click(object sender, EventArgs e)
        {
            if (!Project.SerialPortState)
            {
                Utility.ShowInfoMsg(Lang.Tr(ErrCode.UnConnect));
                return;
            }

            if (AlarmForm.GetInstance().Pane != null && AlarmForm.GetInstance().Pane.NestedDockingStatus.LogicalBounds.Width == 0)
                AlarmForm.GetInstance().Dispose();

            AlarmForm.GetInstance().Show(dockPanel1, DockState.DockRight);
        }


        private void tsslblCommState_MouseHover(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void tsslblCommState_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Arrow;
        }

        /// <summary>
        /// Double-clicking the status label toggles the link: online disconnects, offline runs the
        /// same path as the connect button.
        /// </summary>
        private void tsslblCommState_DoubleClick(object sender, EventArgs e)
        {
            if (Project.SerialPortState)//在线
            {
                ChangeControlState();
            }
            else//离线
            {
                //工具栏连接按钮功能一样
                tsbtnCommConfig_Click(sender, e);
            }
        }



        /// <summary>
        /// Runs every 500 ms while connected. Any failed status read, or any exception, drops the
        /// link through ChangeControlState.
        /// </summary>
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                //Modbus
                var errCode = DriverInfo.GetDriverStatusInfo(out var isENA, out var alarmNo, out var isAlarm);
                if (errCode != ErrCode.Success)
                {
                    ChangeControlState();
                    return;
                }

                // The enable label is green while the drive reports enabled.
                Project.IsEnable = isENA;   //1->ON
                tslblEnable.BackColor = Project.IsEnable ? Color.Green : SystemColors.Control;

                // An alarm is set when the drive returns alarm numbers or reports its alarm bit.
                Project.IsAlarm = alarmNo.Count != 0 | isAlarm;
                // While an alarm is set, each tick flips the button between yellow and the normal
                // color: Control becomes Yellow, the next tick sets it back. That is one blink per
                // second. Without an alarm it stays normal.
                tsbtnAlarm.BackColor = alarmNo.Count != 0 | isAlarm ? tsbtnAlarm.BackColor == Color.Yellow ? SystemColors.Control : Color.Yellow : SystemColors.Control;
            }
            catch (Exception)
            {
                ChangeControlState();
            }
        }

        /// <summary>
        /// 读参数
        /// </summary>
        /// <param name="parameterGroup"></param>
        internal ErrCode ReadParams(ParameterGroup parameterGroup)
        {
            // Progress is shown only during the read. The catch hides the bar again and rethrows,
            // so callers still see the exception.
            ErrCode errCode;
            try
            {
                tspgbProgress.Value = 0;
                tspgbProgress.Visible = true;

                // ReadDriverValues reports progress through the callback, which writes it straight
                // into the bar.
                errCode = Project.Driver.ReadDriverValues(parameterGroup,
                    value =>
                    {
                        tspgbProgress.Value = value;
                    });

                // 进度到100%
                tspgbProgress.Value = 100;
                tspgbProgress.Visible = false;
            }
            catch
            {
                tspgbProgress.Value = 100;
                tspgbProgress.Visible = false;
                throw;
            }

            return errCode;
        }

        /// <summary>
        /// 初始化状态
        /// </summary>
        private void InitControlsAndFlags()
        {
            // Marks the link online and enables the buttons that need it, then starts polling.
            Project.SerialPortState = true;

            tsbtnTestRun.Enabled = true;
            tsbtnAlarm.Enabled = true;
            tsbtnMonitor.Enabled = true;

            //通知关联控件的状态
            NotifyManager.ChangeControlState.Change_RTControlsState(null, new ControlEnableState(true));

            tsslblCommState.Text = Lang.Tr("通信状态：在线");
            tsslblCommState.ForeColor = Color.Green;

            // Resets the title and model labels to the connected drive's model and clears the
            // open-file flag.
            BlankingFilepath(null, null);

            //开启定时器刷新当前使能状态和报警状态
            timer1.Enabled = true;
        }

        /// <summary>
        /// 改变控件状态
        /// </summary>
        private void ChangeControlState()
        {
            // 改变状态
            Project.SerialPortState = false;
            // Disconnect sequence: flags, buttons, dependent windows, the shared notification, the
            // Modbus port, and finally polling.
            Project.IsEnable = false;

            tsbtnTestRun.Enabled = false;
            tsbtnAlarm.Enabled = false;
            tsbtnMonitor.Enabled = false;

            //关闭监视器
            MonitorForm.GetInstance().Close();
            AlarmForm.GetInstance().Close();
            // The test run window is disposed, not only closed.
            TestRunForm.Instance.Dispose();

            tsslblCommState.Text = Lang.Tr("通信状态：离线");
            //关闭关联控件的使能
            NotifyManager.ChangeControlState.Change_RTControlsState(null, new ControlEnableState(false));

            tsslblCommState.ForeColor = Color.Red;
            tslblEnable.BackColor = SystemColors.Control;

            //有关闭串口
            Modbus.Close();

            timer1.Enabled = false;
        }

        /// <summary>
        /// 写控制字过程中关闭所有定时器
        /// </summary>
        private void CloseTimer(object sender, EventArgs e)
        {
            // Invoke runs the body on the form's thread, so these handlers can be raised from
            // another thread.
            Invoke(new MethodInvoker(() =>
            {
                timer1.Stop();
            }));
        }

        /// <summary>
        /// 操作完成重启定时器
        /// </summary>
        private void OpenTimer(object sender, EventArgs e)
        {
            Invoke(new MethodInvoker(() =>
            {
                timer1.Start();
            }));
        }

        /// <summary>
        /// Puts the file path after the program title, in the current language.
        /// </summary>
        public void Show_FilePath(string filepath)
        {
            if (Lang.Nation == Lang.N_ZH)
            {
                Text = string.Format("信捷步进驱动器调试软件  {0}", filepath);
            }
            else
            {
                Text = string.Format("Fenbemex Step Driver Debugging Software  {0}", filepath);
            }
        }

        /// <summary>
        /// Used both as the BlankLabel notification handler and directly after connecting, which is
        /// why it has the event signature.
        /// </summary>
        private void BlankingFilepath(object sender, EventArgs e)
        {
            Project.IsOpenFile = false;
            Text = Lang.Tr("信捷步进驱动器调试软件");
            tslblType.Text = Lang.Nation == Lang.N_ZH ? $"驱动器型号：{DriverInfo.Model.DriverType}" : $"Driver model: {DriverInfo.Model.DriverType}";
            tslblSoft.Text = Lang.Nation == Lang.N_ZH ? $"软件：{DriverInfo.Model.SoftVer}" : $"Software：{DriverInfo.Model.SoftVer}";
            tslblHard.Text = Lang.Nation == Lang.N_ZH ? $"硬件：{DriverInfo.Model.HardVer}" : $"Hardware：{DriverInfo.Model.HardVer}";
        }


        /// <summary>
        /// 打开DPV（兼容老版本打开方式）
        /// </summary>
        /// <param name="filepath"></param>
        internal void OpenFileDpv(string filepath)
        {
            // The open counter is read by the failure branch below.
            _openTimes++;

            var proj = new DriverProject();
            // When no driver values are loaded, the new project is installed at once, before
            // parsing.
            if (Project.Driver.DriverValueList.Count == 0)
            {
                Project.Driver = proj;
            }

            object objModel = new ParameterSave();
            // ReadZip fills objModel by reference. If it is not a ParameterSave afterwards, the
            // project keeps its empty model and values.
            XmlFile.ReadZip(ref objModel, filepath);
            //获取参数
            if (objModel is ParameterSave model)
            {
                proj.Model = model.Model;
                proj.InterfaceValueList = model.DriverVals;
            }

            try
            {
                // Errors from loading definitions or applying the file come back here and are
                // shown instead of thrown.
                CheckOpenServoFile(proj, filepath);
                Show_FilePath(filepath);
                ParamsConfigForm.GetInstance().Dispose();
                ParamsConfigForm.GetInstance().Show(dockPanel1, DockState.Document);
            }
            catch (Exception ex)
            {
                Utility.ShowErrMsg(ex.Message);

                //不连接串口读取本地参数时失败进行的初始化状态，在其它正常情况下读取本地参数串口也不连接会出现程序异常
                if (_openTimes == 1 && _conTimes < 1)
                {
                    Project.Driver = new DriverProject();
                }
            }
        }

        private void OpenFileDpro(string filepath)
        {
            _openTimes++;

            var proj = new DriverProject();
            if (Project.Driver.DriverValueList.Count == 0)
            {
                Project.Driver = proj;
            }

            //打开文件
            Project.DriverData.OpenFile(filepath);
            proj.Model = Project.DriverData.Parameter.Model;
            proj.InterfaceValueList = Project.DriverData.Parameter.DriverVals;

            try
            {
                CheckOpenServoFile(proj, filepath);
                Show_FilePath(filepath);
                ParamsConfigForm.GetInstance().Dispose();
                // The curve window is closed first and shown again only when the file holds
                // samples, so it never shows data from an earlier file.
                CurveInterface.Instance.Close();
                ParamsConfigForm.GetInstance().Show(dockPanel1, DockState.Document);
                if (Project.DriverData.SampData.SampData.Count != 0)
                {
                    CurveInterface.Instance.Show(dockPanel1, DockState.Document);
                }
            }
            catch (Exception ex)
            {
                Utility.ShowErrMsg(ex.Message);

                //不连接串口读取本地参数时失败进行的初始化状态，在其它正常情况下读取本地参数串口也不连接会出现程序异常
                if (_openTimes == 1 && _conTimes < 1)
                {
                    Project.Driver = new DriverProject();
                }
            }
        }


        /// <summary>
        /// Loads the parameter definitions for the file's model, offers to save pending edits,
        /// checks the model against the live link, then installs the project as Project.Driver.
        /// </summary>
        private void CheckOpenServoFile(DriverProject project, string filePath)
        {
            //从xml中读取参数信息
            project.ReadXmlParams(project.Model.DriverType, project.Model.SoftVer);

            //检查并保存修改的参数
            CheckIsSaveParams();

            //此时在线，且打开工程型号和此时不同
            if (Project.SerialPortState)
            {
                string msg = string.Empty;
                // A mismatch includes either type being empty. For example, a connected drive with
                // an empty type still triggers the warning and a disconnect.
                if (string.IsNullOrEmpty(DriverInfo.Model.DriverType) || string.IsNullOrEmpty(project.Model.DriverType) || !DriverInfo.Model.DriverType.Equals(project.Model.DriverType))
                {
                    msg += Lang.Tr("本次打开工程的驱动器型号与此时连接的型号不同") + '\n';
                }

                if (!string.IsNullOrEmpty(msg))
                {
                    Utility.ShowInfoMsg(msg);
                    //断开连接
                    ChangeControlState();
                }
            }

            // If still online, the project is built from the values read from the drive; offline,
            // from the values in the file.
            project.InitModifyAndDriver(Project.SerialPortState ? Project.Driver.DriverValueList : project.InterfaceValueList);
            tslblType.Text = Lang.Nation == Lang.N_ZH ? $"驱动器型号：{project.Model.DriverType}" : $"Driver model: {project.Model.DriverType}";
            tslblSoft.Text = Lang.Nation == Lang.N_ZH ? $"软件：{project.Model.SoftVer}" : $"Software：{project.Model.SoftVer}";
            tslblHard.Text = Lang.Nation == Lang.N_ZH ? $"硬件：{project.Model.HardVer}" : $"Hardware：{project.Model.HardVer}";
            // The project becomes current only at the end, so an exception above leaves the
            // previous Project.Driver in place.
            Project.Driver = project;
        }

        /// <summary>
        /// 提示是否保存参数到本地
        /// </summary>
        private void CheckIsSaveParams()
        {
            //检查并保存修改的参数值
            if (Project.Driver.ModifyValuesList.Count != 0)
            {
                // The question appears only when unsaved edits exist; declining discards nothing
                // here.
                DialogResult dlr = Utility.ShowAskMsg(Lang.Tr("是否保存当前参数？"));
                if (dlr == DialogResult.OK) Project.Driver.SaveParams();
            }

            //关闭已打开的参数列表
            ParamsConfigForm.GetInstance().Close();

            //标记窗体关闭
            Application.DoEvents();
        }

        /// <summary>
		/// 更新指令接口文件相关信息
		/// </summary>
		public static void UpdateFileTypeRegInfo()
		{
			// Any of the keys DPRO_FileType, Shell, Open or Command may be missing; then nothing
			// is written.
			try
			{
				using (RegistryKey _rkSub = Registry.ClassesRoot.OpenSubKey("DPRO_FileType", true))
				{
					if (_rkSub == null) return;

					using (RegistryKey _rkShell = _rkSub.OpenSubKey("Shell"))
					using (RegistryKey _rkOpen = _rkShell?.OpenSubKey("Open"))
					using (RegistryKey _rkInner = _rkOpen?.OpenSubKey("Command", true))
					{
						// The default value of the Command key becomes the quoted executable path
						// followed by the quoted "%1", so paths with spaces stay whole.
						if (_rkInner != null) _rkInner.SetValue("", $"\"{Application.ExecutablePath}\" \"%1\"");
					}
				}
			}
			catch (SecurityException)
			{
			}
		}

        /// <summary>
        /// The language code comes from the menu item's Tag, set in MainForm_Load. Choosing the
        /// current language does nothing.
        /// </summary>
        private void tsmiChinese_Click(object sender, EventArgs e)
        {
            var menuItem = (ToolStripMenuItem)sender;
            var lang = (string)menuItem.Tag;

            if (Lang.Nation == lang) return;

            ChangeLanguage(lang);
        }
        private void tsmiEnglish_Click(object sender, EventArgs e)
        {
            var menuItem = (ToolStripMenuItem)sender;
            var lang = (string)menuItem.Tag;

            if (Lang.Nation == lang) return;

            ChangeLanguage(lang);
        }

        private void ChangeLanguage(string lang)
        {
            // Cancel saves nothing. Any other answer stores the language, and only Yes also
            // restarts.
            var dr = Utility.ShowPromptCancelMsg(Lang.Tr("设置成功，下次启动时生效。是否马上重启软件？"));

            if (dr == DialogResult.Cancel) return;

            StepConfig.WriteString("General", "language", lang, Project.SoftSetupIniPath);

            if (dr != DialogResult.Yes) return;

            // Set before exiting so that MainForm_FormClosing closes without asking again.
            _isLangReStart = true;
            Application.Exit();
            Process.Start(Assembly.GetExecutingAssembly().Location);
        }
    }
}
