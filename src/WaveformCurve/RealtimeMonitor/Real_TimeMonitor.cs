/*
 * A docking window that samples up to four drive channels, plots them as live ZedGraph curves,
 * records them to an .rdcf file and plays such files back. Load queues RTMonitor.ReadData on a
 * worker thread; StartMonitor pushes the channel boxes into RTMonitor and starts timer1, whose
 * ticks call RTMonitor.Refresh with AddVals, which appends points to _lists and, while recording,
 * to _saveRealTimeDatas. Recording runs timer2 as a one-second clock that also ends a recording on
 * its own. Playback loads a file into _historyLists, builds curves in GetChannelset and lets
 * timeDraw add one sample per curve per tick. Most channel state sits in static fields shared with
 * later instances, and FormClosed writes the settings back to config.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using StepDriver.Definition;
using static StepDriver.Definition.NotifyManager;
using StepDriver.ModbusComm;
using ZedGraph;
using WeifenLuo.WinFormsUI.Docking;
using Ionic.Utils.Zip;
using System.Drawing;

namespace StepDriver.WaveformCurve.RealtimeMonitor
{
    public class Real_TimeMonitor : DockContent
    {
        /// <summary>
        /// Singleton backing field; a disposed form is replaced on the next Instance access.
        /// </summary>
        static Real_TimeMonitor m_instance;
        /// <summary>
        /// FormClosed disposes the form, so after a close this getter builds a fresh window with
        /// freshly initialised controls.
        /// </summary>
        public static Real_TimeMonitor Instance
        {
            get
            {
                if (m_instance == null || m_instance.IsDisposed)
                    m_instance = new Real_TimeMonitor();
                return m_instance;
            }
        }
        /// <summary>
        /// The four control lists are aligned by channel row: index i in each refers to the same
        /// group box, and GetCurrentCurvesAttr relies on that alignment.
        /// </summary>
        private static List<ComboBox> _channelSet = new List<ComboBox>();       //Set Channel
        private static List<ComboBox> _channelDisplayAxis = new List<ComboBox>();//Display Axis
        private static List<Button> _channelColorBtn = new List<Button>();      //Set CurveColor
        private static List<CheckBox> _channelShow = new List<CheckBox>();      //Set CurveShow
        /// <summary>
        /// One point list per active curve, indexed by AddVals; ChangeChannel replaces it with an
        /// empty list, and StartMonitor hands the current list to RTMonitor.Init.
        /// </summary>
        private static List<RollingPointPairList> _lists = new List<RollingPointPairList>();
        /// <summary>
        /// Set by the timer1 and timeDraw ticks; the ChangeCurve* methods do nothing while it is
        /// false because there are no curves to edit.
        /// </summary>
        private bool _hasChart = false;      //Judge zedGraph have curve
        /// <summary>
        /// One list per nonzero channel of the loaded file; timeDraw reads entry starttime from
        /// each.
        /// </summary>
        private readonly List<List<double>> _historyLists = new List<List<double>>();  //Save ViewData

        private bool playFlag = false; //Playback flag
        private static bool recordFlag = false;   //record flag
        /// <summary>
        /// Counts timer2 seconds during a recording; timer2_Tick ends the recording after 600 of
        /// them.
        /// </summary>
        private int tickStart = 0;  //record time
        /// <summary>
        /// Index of the next recorded sample timeDraw will plot.
        /// </summary>
        private int starttime = 0;  //play  time
        /// <summary>
        /// Start time shown on the status bar; timer2 advances it one second per tick.
        /// </summary>
        private static DisplayTime _stime;  //The display time 
        private static RealTimeDatas _saveRealTimeDatas = new RealTimeDatas(); //Save test data

        /// <summary>
        /// Holds the date text and a time of day that timer2 advances by hand rather than by
        /// re-reading the clock.
        /// </summary>
        private struct DisplayTime
        {
            public string today;
            public int year;
            public int hour;
            public int min;
            public int sec;
        }

        /// <summary>
        /// Last channel text applied per box; ChangeChannel compares against it to skip unchanged
        /// boxes, so a box still showing the not-sampled text at load is not re-applied.
        /// </summary>
        private List<string> _comboxConfigName = new List<string>() { Lang.Tr("不采样"), Lang.Tr("不采样"), Lang.Tr("不采样"), Lang.Tr("不采样") };

        /// <summary>
        /// Controls are filled before the port check, so with a closed port the saved settings
        /// still show but cannot be edited; the static event subscription is removed again in
        /// FormClosed.
        /// </summary>
        public Real_TimeMonitor()
        {
            InitializeComponent();
            InitAllControls();
            if (!Project.SerialPortState)
            {
                ChangeControlEnable(false);
            }
            ChangeControlState.ChangeRTControlsState += Change_RTControlsState;
        }

        /// <summary>
        /// Arguments that are not ControlEnableState count as disable; on enable the channel boxes
        /// are reloaded from config.
        /// </summary>
        void Change_RTControlsState(object sender, EventArgs e)
        {
            ControlEnableState state = e as ControlEnableState;
            ChangeControlEnable(state != null && state.EnableState);
            if (state != null && state.EnableState)
            {
                InitAllChannelCombox();
            }
        }


        /// <summary>
        /// The sampling values are loaded before the ValueChanged handlers are attached, so loading
        /// them does not run the clamp in nudSample_ValueChanged.
        /// </summary>
        private void InitAllControls()
        {
            InitAllChannelCombox();
            InitChannelDisplayAxis();
            InitAllChannelColorBtn();
            InitSampFreqAndSampTimes();
            nudSampleFre.ValueChanged += nudSample_ValueChanged;
            nudSampleTime.ValueChanged += nudSample_ValueChanged;
            //init zedGraph
            InitZedGraph(zedGraphControl1);

            // RTMonitor.InitHistoryConfig runs after the graph is set up; Load later calls
            // RTMonitor.ReadHistoryConfig when the port is open.
            RTMonitor.InitHistoryConfig();
            StartBtn.Focus();
        }

        /// <summary>
        /// Init ZedGraph
        /// </summary>
        private void InitZedGraph(ZedGraphControl graph)
        {
            GraphPane pane = graph.GraphPane;
            pane.Title.IsVisible = false;
            pane.XAxis.Title.IsVisible = false;
            pane.YAxis.Title.IsVisible = false;
            pane.XAxis.Scale.FontSpec.Size = 10;
            pane.XAxis.Title.FontSpec.Size = 10;
            pane.YAxis.Scale.FontSpec.Size = 8;
            pane.YAxis.Title.FontSpec.Size = 8;
            pane.Legend.FontSpec.Size = 10;

            // Three clones plus the pane's default Y axis give four Y axes, index 0 visible and 1
            // to 3 hidden, one per possible display axis chosen in comboBox1 to comboBox4.
            for (int i = 0; i < 3; i++)
            {
                graph.GraphPane.YAxisList.Add(pane.YAxis.Clone());
                graph.GraphPane.YAxisList[i + 1].IsVisible = false;
            }
            graph.ContextMenuBuilder += zedGraph_ContextMenuBuilder;
            graph.IsShowPointValues = true;
            // Starts with no curves, which is what ChangeChannel and timeDraw_Tick test for.
            graph.GraphPane.CurveList.Clear();
            graph.AxisChange();
            graph.Refresh();
        }


        /// <summary>
        /// Init AllChannelCombox
        /// </summary>
        private void InitAllChannelCombox()
        {
            List<ComboBox> comboBoxControls = new List<ComboBox>
                {
                    channelOne, channelTwo, channelThree, channelFour
                };
            // Saved channel codes are written as four-digit uppercase hex, for example 4097
            // becomes "1001"; the config may hold at most four codes, one per box.
            InitControl.InitAllCombox(comboBoxControls);
            for (int i = 0; i < RTMonitorConfig.RtSampleChannel.Count; i++)
            {
                comboBoxControls[i].Text = RTMonitorConfig.RtSampleChannel[i].ToString("X4");
            }
            // Replacing the static list points it at this instance's boxes, since the static lists
            // outlive a disposed form.
            _channelSet = comboBoxControls;
        }

        /// <summary>
        /// Init Channel Display Axis
        /// </summary>
        private void InitChannelDisplayAxis()
        {
            List<ComboBox> comboBoxControls = new List<ComboBox> { comboBox1, comboBox2, comboBox3, comboBox4 };
            // The display-axis boxes are filled by InitControl.InitDisplayAxis;
            // GetCurrentCurvesAttr reads their item values as Y axis indices.
            InitControl.InitDisplayAxis(comboBoxControls);
            _channelDisplayAxis = comboBoxControls;
        }

        /// <summary>
        /// Init All ChannelColorBtn
        /// </summary>
        private void InitAllChannelColorBtn()
        {
            List<Button> colorBtns = new List<Button>{channel1color, channel2color, channel3color, channel4color};
            List<CheckBox> checkBoxList = new List<CheckBox> { checkBox1, checkBox2, checkBox3, checkBox4 };
            // Config lists shorter than four leave the remaining rows at their designer defaults:
            // transparent color and checked.
            for (int i = 0; i < RTMonitorConfig.ChannelColor.Count; i++)
            {
                colorBtns[i].BackColor = RTMonitorConfig.ChannelColor[i];
            }
            for (int j = 0; j < RTMonitorConfig.ChannelVisible.Count; j++)
            {
                checkBoxList[j].Checked = RTMonitorConfig.ChannelVisible[j];
            }
            _channelColorBtn = colorBtns;
            _channelShow = checkBoxList;
        }

        /// <summary>
        /// Init Sample Freq And Times
        /// </summary>
        private void InitSampFreqAndSampTimes()
        {
            // int.Parse throws on non-numeric config text, and NumericUpDown throws
            // ArgumentOutOfRangeException when the saved value lies outside the control's Minimum
            // and Maximum.
            nudSampleFre.Value = int.Parse(RTMonitorConfig.SampFreq);
            nudSampleTime.Value = int.Parse(RTMonitorConfig.SampTimes);
        }

        /// <summary>
        /// Init savedata
        /// </summary>
        private void InitSavedata()
        {
            // Starts a fresh recording buffer stamped with the start time in _stime and the
            // current sampling settings; called when recording begins.
            _saveRealTimeDatas = new RealTimeDatas
                {
                    hour = _stime.hour,
                    min = _stime.min,
                    sec = _stime.sec,
                    today = _stime.today,
                    sampFreq = nudSampleFre.Value,
                    times = nudSampleTime.Value
                };

            // Every channel box gets a sample list and a code, so SampData and ChannelSet each
            // hold four entries in box order.
            _channelSet.ForEach(item =>
                {
                    _saveRealTimeDatas.SampData.Add(new List<double>());
                    // A box whose text names a list item is converted through
                    // Utility.GetUiControl; other text is read as hex, so "00FF" is stored as the
                    // decimal string "255".
                    short code = SampleConfig.FindNameInCombox(item) ? short.Parse(Utility.GetUiControl(item)) : short.Parse(item.Text, System.Globalization.NumberStyles.HexNumber);
                    _saveRealTimeDatas.ChannelSet.Add(code.ToString());//Save the real time data channel name
                });
        }

        /// <summary>
        /// Save ChannelColor and channelVisible setting 
        /// </summary>
        private void UpdateChannelColorAndVisibleConfig()
        {
            // Both lists are emptied and refilled in row order from the buttons and check boxes.
            RTMonitorConfig.ChannelColor.Clear();
            RTMonitorConfig.ChannelVisible.Clear();
            _channelColorBtn.ForEach(item => RTMonitorConfig.ChannelColor.Add(item.BackColor));
            _channelShow.ForEach(item => RTMonitorConfig.ChannelVisible.Add(item.Checked));
        }

        /// <summary>
        /// Save SampFreq and SampTimes setting
        /// </summary>
        private void UpdateSampFreqAndTimesConfig()
        {
            RTMonitorConfig.SampFreq = nudSampleFre.Value.ToString(); //Save sample Frequency
            RTMonitorConfig.SampTimes = nudSampleTime.Value.ToString(); //Save sample times
        }

        /// <summary>
        /// UpdateRTmonitorConfig method
        /// </summary>
        private void UpdateRTmonitorConfig()
        {
            // Emptied first, then each box is passed to RTMonitor.GetChannelConfigVal in row
            // order, so the saved channel list reflects the boxes as they are at close.
            RTMonitorConfig.RtSampleChannel.Clear();
            _channelSet.ForEach(RTMonitor.GetChannelConfigVal);
            UpdateChannelColorAndVisibleConfig();//Save ChannelColor and channelVisible setting
            UpdateSampFreqAndTimesConfig();     //Save SampFreq and SampTimes setting
        }

        /// <summary>
        /// Form load event
        /// </summary>
        private void Real_TimeMonitor_Load(object sender, EventArgs e)
        {
            // recordFlag is static and would otherwise carry over from an earlier, closed window.
            playFlag = false;   //play flag false
            recordFlag = false; //record flag false
            RTMonitor.IsChangeYAxisColor = false;

            //If open communication port
            if (!Project.SerialPortState)
            {
                // With no open port, neither the reader thread nor timer3 is started.
                return;
            }
            RTMonitor.ReadHistoryConfig();
            //Change channel
            _channelSet.ForEach(ChangeChannel);
            RTMonitor.ClearChannel();//Clear Channel
            // MonitorFlag stays false until StartMonitor sets it, and ThreadFlag is set before the
            // worker is queued; FormClosed clears both.
            RTMonitor.MonitorFlag = false;
            RTMonitor.ThreadFlag = true;//Thread flag
            timer3.Start();
            System.Threading.ThreadPool.QueueUserWorkItem(RTMonitor.ReadData);//A worker thread to read data
        }

        /// <summary>
        /// Form close event
        /// </summary>
        private void Real_TimeMonitor_FormClosed(object sender, FormClosedEventArgs e)
        {
            // Timers are stopped before the config is written so no tick runs against a closing
            // form.
            timer1.Stop();
            timer3.Stop();
            UpdateRTmonitorConfig();
            _saveRealTimeDatas.SampData.Clear();
            RTMonitor.MonitorFlag = false;
            RTMonitor.ThreadFlag = false;
            RTMonitor.WriteHistoryConfig();
            // The handler is removed because the event is static and would otherwise keep calling
            // into the disposed form.
            ChangeControlState.ChangeRTControlsState -= Change_RTControlsState;
            Instance.Dispose();
        }

        /// <summary>
        /// Rebuild of the zedGraph mouse the menu
        /// </summary>
        private void zedGraph_ContextMenuBuilder(ZedGraphControl sender, ContextMenuStrip menuStrip, System.Drawing.Point mousePt, ZedGraphControl.ContextMenuObjectState objState)
        {
            // Matches ZedGraph's built-in menu items by Name: copy, page setup, print, export,
            // undo all and show cursor value are hidden, and the remaining entries get translated
            // captions.
            foreach (ToolStripMenuItem menu in menuStrip.Items)
            {
                switch (menu.Name)
                {
                    case "copy":
                        menu.Visible = false;
                        menu.Text = "复制";
                        break;
                    case "page_setup":
                        menu.Visible = false;
                        menu.Text = "页面设置";
                        break;
                    case "print":
                        menu.Visible = false;
                        menu.Text = "打印";
                        break;
                    case "save_as":
                        menu.Text = Lang.Tr("另存图表");
                        break;
                    case "export":
                        menu.Visible = false;
                        menu.Text = Lang.Tr("导出数据");
                        break;
                    case "set_default":
                        menu.Text = Lang.Tr("还原至原始缩放比例");
                        break;
                    case "show_val":
                        menu.Text = Lang.Tr("显示节点数值");
                        break;
                    case "undo_all":
                        menu.Visible = false;
                        menu.Text = "还原缩放/移动";
                        break;
                    case "unzoom":
                        menu.Text = Lang.Tr("还原至上一次缩放比例");
                        break;
                    case "vertical_zoom":
                        menu.Text = Lang.Tr("纵向缩放");
                        break;
                    case "horizontal_zoom":
                        menu.Text = Lang.Tr("横向缩放");
                        break;
                    case "show_cursorval":
                        menu.Visible = false;
                        menu.Text = "显示游标数值";
                        break;
                }
            }
        }

        /// <summary>
        /// Event of zedGraphControl ResetScale
        /// </summary>
        private void zedGraphControl1_ResetScale(object sender, EventArgs e)
        {
            // Wired to the control's ZoomEvent in InitializeComponent, so every zoom or unzoom
            // rescales through RTMonitor.
            RTMonitor.ZedGraphResetScale(zedGraphControl1, null);
        }

        /// <summary>
        /// Event of zedGraphControl MouseUpEvent
        /// </summary>
        private bool zedGraphControl1_MouseUpEvent(ZedGraphControl sender, MouseEventArgs e)
        {
            // Returning false lets ZedGraph continue its own mouse-up handling after the redraw.
            zedGraphControl1.Refresh();
            return false;
        }

        /// <summary>
        /// Writes StartEnable to the enable register when the drive is not enabled and StopEnable
        /// when it is, making one button a toggle.
        /// </summary>
        public static void btnClickEnable()
        {
            if (!Project.IsEnable)
                Modbus.WriteSingleRegister(TestRunForm.EnableAdd, TestRunForm.StartEnable);
            else
                Modbus.WriteSingleRegister(TestRunForm.EnableAdd, TestRunForm.StopEnable);
        }

        private void btnEnable_Click(object sender, EventArgs e)
        {
            btnClickEnable();
            // The enable parameter is P0-04 on DP3C models and P2-00 otherwise; with
            // Project.IsEnable true it writes 0 on DP3C and 1 on other models, and the reverse
            // when false.
            DriverVal driver = new DriverVal
            {
                SerialNum = Project.Driver.Model.IsDP3C ? "P0-04" : "P2-00",
                Value = Project.IsEnable ? (Project.Driver.Model.IsDP3C ? 0 : 1) : (Project.Driver.Model.IsDP3C ? 1 : 0)
            };
            string msg;
            if (Modbus.SingleWrite(driver, out msg))
            {
                // The cached driver value is updated only after a successful write; a failed write
                // shows the Modbus error text instead.
                Project.Driver.Update(driver);
            }
            else
            {
                Utility.ShowErrMsg(msg);
            }
        }

        private void timer3_Tick(object sender, EventArgs e)
        {
            // timer3 uses the default 100 ms interval, so the button colour follows the enable
            // state within a tenth of a second.
            btnEnable.BackColor = Project.IsEnable ? Color.Green : SystemColors.Control;
        }

        private void StartBtn_Click(object sender, EventArgs e)
        {
            // The button caption is the run state: StartMonitor sets it to the stop label, while
            // StopMonitor and ChangeControlEnable(true) reset it to the start label.
            if (StartBtn.Text == Lang.Tr("开始"))
            {
                StartMonitor();
            }
            else
            {
                StopMonitor();
            }
        }

        private void timer1_Tick(object sender, EventArgs e)
        {
            // timer1 fires every 50 ms; RTMonitor.Refresh receives AddVals to store points and
            // RefreshMath to rescale the graph.
            RTMonitor.Refresh(new List<ZedGraphControl> { zedGraphControl1 }, AddVals, RefreshMath);
            _hasChart = true;
        }

        private void channelcolor_Click(object sender, EventArgs e)
        {
            //Create ColorDialog
            ColorDialog dlg = new ColorDialog();
            // Cancelling the dialog leaves the colour and the curves unchanged.
            if (!dlg.ShowDialog().Equals(DialogResult.OK))
            {
                return;
            }
            ((Button) sender).BackColor = dlg.Color;
            ChangeCurveColor();
        }

        private void checkBox_CheckedChanged(object sender, EventArgs e)
        {
            ChangeCurveVisible();
        }

        private void displayAxis_SelectedIndexChange(object sender, EventArgs e)
        {
            ChangeCurveDisplayAxis();
        }

        private void channel_KeyPress(object sender, KeyPressEventArgs e)
        {
            // Only 0-9, a-f and A-F reach the box; backspace (8) is then let through, and Enter
            // (13) is swallowed but moves focus to the graph, which raises the box's Leave event
            // and so applies the channel.
            e.Handled = ((e.KeyChar < 'a' || e.KeyChar > 'f') && (e.KeyChar < 'A' || e.KeyChar > 'F') && (!char.IsNumber(e.KeyChar)));
            if (e.KeyChar == 8)
                e.Handled = false;
            if (e.KeyChar == 13)        //Entry listener
                zedGraphControl1.Focus();
        }

        private void channel_Leave(object sender, EventArgs e)
        {
            // Leaving a box applies its channel through ChangeChannel, which ignores text equal to
            // the last applied value.
            ChangeChannel((ComboBox)sender);
        }

        #region To ensure that sampling time is greater than the sampling frequency
        private void nudSample_ValueChanged(object sender, EventArgs e)
        {
            // Example: frequency raised to 200 with times at 100 sets times to 200; that
            // assignment raises ValueChanged again, but the condition is then false.
            if (nudSampleTime.Value < nudSampleFre.Value)
                nudSampleTime.Value = nudSampleFre.Value;
        }
        #endregion

        private void toolOpen_Click(object sender, EventArgs e)
        {
            // Opening a file is refused while timer1 drives live sampling.
            if (timer1.Enabled)
            {
                Utility.ShowInfoMsg(Lang.Tr("请先关闭实时采集！"));
                return;
            }
            RealTimeDataSave sampDatas = new RealTimeDataSave();
            OpenFileDialog openDlg = new OpenFileDialog { Filter = "RDCF|*.rdcf", RestoreDirectory = true };


            if (openDlg.ShowDialog() != DialogResult.OK) 
                return;
            try
            {
                sampDatas.ReadSampDatas(openDlg.FileName);
                // Only the first saved record in the file is played.
                _saveRealTimeDatas = sampDatas.saveSampData[0];
                // PlaySampDatas fills the channel boxes that GetChannelset then reads for curve
                // names, so this order is required.
                PlaySampDatas();
                GetChannelset();
                // The play button becomes usable, playback rewinds to the first sample and the
                // live-sampling inputs are locked.
                toolStop.Enabled = true;
                starttime = 0;
                ChangeControlEnable(false);
                toolStripFilePath.Text = Lang.Tr("文件路径：") + openDlg.FileName;
            }
            catch (Exception err)
            {
                Utility.ShowErrMsg(Lang.Tr("打开文件出错：") + err.Message);
            }
        }

        private void toolClose_Click(object sender, EventArgs e)
        {
            // An empty path label means no file is loaded; otherwise the loaded data is dropped
            // and the live inputs come back, unless the port is closed.
            if (toolStripFilePath.Text != string.Empty)
            {
                ChangeControlEnable(true);
                toolStop.Enabled = false;
                toolStripTime.Text = string.Empty;
                toolStripFilePath.Text = string.Empty;
                _saveRealTimeDatas = new RealTimeDatas();
            }
            //Playback recording of stop operation
            if (playFlag)
            {
                timeDraw.Stop();
                timer2.Stop();
                toolStop.Text = Lang.Tr("播放");
                toolStop.Image = imageList1.Images[2];
                playFlag = !playFlag;
            }
            // Curves are removed and tickStart reset whether or not a file was loaded.
            _hasChart = false;
            zedGraphControl1.GraphPane.CurveList.Clear();
            RTMonitor.ZedGraphResetScale(zedGraphControl1, null);
            tickStart = 0;
        }

        private void toolStop_Click(object sender, EventArgs e)
        {
            // Toggles between playing and paused; pressing play after the last sample rewinds
            // first, which needs at least one nonzero channel in the file for _historyLists[0].
            tickStart = Environment.TickCount;
            playFlag = !playFlag;
            if (playFlag)
            {
                //If all of the begin to play
                if (starttime >= _historyLists[0].Count)
                {
                    _stime.hour = _saveRealTimeDatas.hour;
                    _stime.min = _saveRealTimeDatas.min;
                    _stime.sec = _saveRealTimeDatas.sec;
                    starttime = 0;
                    //Delete the current chart
                    zedGraphControl1.GraphPane.CurveList.Clear();
                    RTMonitor.ZedGraphResetScale(zedGraphControl1, null);
                    //Again on Horizontal
                    GetChannelset();
                }
                // One sample per channel per tick at the recorded per-channel rate: 200 Hz over 2
                // channels gives 200 / 2 = 100, so 1000 / 100 = 10 ms, using integer division.
                timeDraw.Interval = 1000 / ((int)_saveRealTimeDatas.sampFreq / _saveRealTimeDatas.ChannelSet.FindAll(c => c != "0").Count);
                timeDraw.Start();
                timer2.Start();
                toolStop.Text = Lang.Tr("暂停");
                toolStop.Image = imageList1.Images[1];
            }
            else
            {
                //Whether the suspension or end
                timeDraw.Stop();
                timer2.Stop(); //Recording system time stop
                toolStop.Text = Lang.Tr("播放");
                toolStop.Image = imageList1.Images[2];
            }
        }

        /// <summary>
        /// Start recording
        /// </summary>
        private void toolRecord_Click(object sender, EventArgs e)
        {
            // The record button is enabled only while live sampling runs; pressing it again stops
            // and offers to save.
            recordFlag = !recordFlag;//Records the Logo
            if (recordFlag)
            {
                _stime.today = DateTime.Today.ToString("yyyy-MM-dd");
                _stime.hour = DateTime.Now.Hour;
                _stime.min = DateTime.Now.Minute;
                _stime.sec = DateTime.Now.Second;
                InitSavedata();
                // Each recording counts its own ten minutes.
                tickStart = 0;
                toolRecord.Text = Lang.Tr("停止");
                timer2.Start();
            }
            else
            {
                SaveRecord();
            }
        }

        private void timeDraw_Tick(object sender, EventArgs e)
        {
            // With no curves built there is nothing to append to, so the tick is ignored.
            if (zedGraphControl1.GraphPane.CurveList.Count <= 0)
            {
                return;
            }
            List<IPointListEdit> ipList = new List<IPointListEdit>();
            // The first _historyLists.Count curves must be LineItems with editable point lists;
            // any other curve ends the tick without drawing.
            for (int i = 0; i < _historyLists.Count; i++)
            {
                LineItem curve = zedGraphControl1.GraphPane.CurveList[i] as LineItem;
                if (curve == null)
                {
                    return;
                }
                IPointListEdit ip = curve.Points as IPointListEdit;
                if (ip == null)
                {
                    return;
                }
                ipList.Add(ip);
            }
            // Converts the sample index to seconds at the per-channel rate: frequency 200 over 2
            // curves is 100 per second, so sample 250 plots at x = 2.5.
            double x = starttime / (double)(nudSampleFre.Value / _historyLists.Count);
            for (int i = 0; i < _historyLists.Count; i++)
            {
                // When any list runs out, playback stops and the button returns to play, while
                // lists that still have data keep their point for this tick.
                if (starttime < _historyLists[i].Count)
                {
                    ipList[i].Add(x, _historyLists[i][starttime]);
                }
                else
                {
                    timeDraw.Stop();
                    timer2.Stop();
                    toolStop.Text = Lang.Tr("播放");
                    toolStop.Image = imageList1.Images[2];
                    playFlag = false;
                }
            }
            // Incremented after the loop, so the next tick reads the following sample of every
            // channel.
            starttime++;
            // Check for moved past the end of the X scale
            Scale xScale = zedGraphControl1.GraphPane.XAxis.Scale;
            // Keeps a 5-second window: with MajorStep 1 and Max 5, x = 4.01 moves the window to
            // 0.01 through 5.01.
            if (x > xScale.Max - xScale.MajorStep)
            {
                //Scroll the scale over by one step size
                xScale.Max = x + xScale.MajorStep;
                xScale.Min = xScale.Max - 5;
            }
            _hasChart = true;
            RTMonitor.ZedGraphResetScale(zedGraphControl1, null);
        }

        private void timer2_Tick(object sender, EventArgs e)
        {
            // Runs once per second, both while recording and during playback, advancing the shown
            // start time with its own carry; hour wraps at 24 without changing the date text.
            tickStart++;        //record time
            _stime.sec++;
            if (_stime.sec >= 60)
            {
                _stime.sec = 0;
                _stime.min += 1;
            }
            if (_stime.min >= 60)
            {
                _stime.min = 0;
                _stime.hour += 1;
            }
            if (_stime.hour >= 24)
            {
                _stime.hour = 0;
            }

            //Display sample start time
            toolStripTime.Text = string.Format(" {0} {1}:{2}:{3}", _stime.today, _stime.hour, _stime.min, _stime.sec);
            // After more than 600 seconds of recording, the flag is cleared and the save prompt
            // appears; SaveRecord also stops timer2.
            if (tickStart <= 600 || !recordFlag)
            {
                return;
            }
            recordFlag = !recordFlag;
            SaveRecord();
            tickStart = 0; //Set to 0
        }

        /// <summary>
        /// Change Channel
        /// </summary>
        private void ChangeChannel(ComboBox channel)
        {
            // The box must be one of the four channel boxes, since its index selects the slot in
            // _comboxConfigName.
            int index = _channelSet.IndexOf(channel);
            if (_comboxConfigName[index] == channel.Text)//不更改
            {
                return;
            }
            _hasChart = false;
            // Only a changed channel is sent to RTMonitor, and its text is then remembered so
            // repeated Leave events do nothing.
            RTMonitor.SetChannelVal(channel, index);
            _comboxConfigName[index] = channel.Text;

            // The sampling limits depend on how many channels are active, so they are recalculated
            // whenever a channel changes.
            SetnudSampleFreMinAndMax(GetChannelNum());

            int itemIndex;
            if (IsExist(channel, out itemIndex))
                channel.SelectedIndex = itemIndex;
            // Any old curve data is discarded, because the curve set no longer matches the
            // channels.
            _lists = new List<RollingPointPairList>();
            if (zedGraphControl1.GraphPane == null || zedGraphControl1.GraphPane.CurveList.Count == 0)
            {
                return;
            }
            zedGraphControl1.GraphPane.CurveList.Clear();
            RTMonitor.ZedGraphResetScale(zedGraphControl1, null);
            StartBtn.Focus();
        }

        /// <summary>
        /// Finds the list item matching the box text, first by item Name and then by numeric Value;
        /// on no match it returns false with index 0. Every item must be an ItemStruct, or the
        /// foreach cast throws.
        /// </summary>
        private static bool IsExist(ComboBox comboBox, out int index)
        {
            index = 0;
            foreach (ItemStruct item in comboBox.Items)
            {
                if (item.Name != comboBox.Text) continue;
                index = comboBox.Items.IndexOf(item);
                return true;
            }
            //Keep only the lower 16 bits of the hex value; an empty box counts as 0
            short data = RTMonitor.ChannelCode(comboBox);
            // Example: "8001" parses to 32769, and its low 16 bits read as a short give -32767;
            // that string is compared with each item's Value.
            foreach (ItemStruct item in comboBox.Items)
            {
                if (item.Value.ToString() != data.ToString()) continue;
                index = comboBox.Items.IndexOf(item);
                return true;
            }
            return false;
        }

        #region draw picture
        /// <summary>
        /// Passed to RTMonitor.Refresh as its callback for rescaling after new points.
        /// </summary>
        private void RefreshMath()
        {
            RTMonitor.ZedGraphResetScale(zedGraphControl1, null);
        }

        /// <summary>
        /// index is the curve position in _lists; while recording the same value goes to SampData
        /// at that index, so AddVals(0, x, v) extends the first curve and, when recording, the
        /// first saved list.
        /// </summary>
        private static void AddVals(int index, double x, double data)
        {
            _lists[index].Add(x, data);
            if (recordFlag)
            {
                _saveRealTimeDatas.SampData[index].Add(data);   //Use the list to add data
            }
        }

        #endregion

        #region Start or Stop monitor

        //Stop monitor
        private void StopMonitor()
        {
            // MonitorFlag is cleared before timer1 stops, and any running recording is offered for
            // saving before its flag is cleared.
            StartBtn.Text = Lang.Tr("开始");
            ChangeControlEnable(true);
            RTMonitor.MonitorFlag = false;
            timer1.Stop();
            if (recordFlag)
            {
                SaveRecord();
                recordFlag = !recordFlag;
            }
            RTMonitor.EnableControlAttr(false, zedGraphControl1);
            // Recording needs live data, so its button is disabled, and closing a file becomes
            // possible again.
            toolRecord.Enabled = false;
            toolClose.Enabled = true;
        }

        //Start monitor
        private void StartMonitor()
        {
            // Settings are locked while sampling, but StartBtn stays enabled so the same button
            // can stop it.
            RTMonitor.EnableControlAttr(true, zedGraphControl1);
            ChangeControlEnable(false);
            StartBtn.Enabled = true;
            SampleConfig.SampleReset();//Clear the sample parameter
            RTMonitor.RtSampleChannel.Clear();
            _channelSet.ForEach(RTMonitor.GetChannelConfigVal);
            // No usable channel: the user is told and the inputs are unlocked again without
            // starting.
            if (RTMonitor.RtSampleChannel.Count == 0)
            {
                Utility.ShowInfoMsg(Lang.Tr("请选择需要监控的通道！"));
                ChangeControlEnable(true);
            }
            else
            {
                // Pending channel edits are applied first, because ChangeChannel replaces _lists,
                // which RTMonitor.Init must receive in its new form.
                _channelSet.ForEach(ChangeChannel);
                StartBtn.Text = Lang.Tr("停止");
                RTMonitor.Sample_TimesAndIntervals((int)nudSampleFre.Value, (int)nudSampleTime.Value);
                RTMonitor.Init(zedGraphControl1, _lists, GetCurrentCurvesAttr());
                RTMonitor.InitGlobalParams();
                // The X range is taken from RTMonitor after InitGlobalParams has run.
                zedGraphControl1.GraphPane.XAxis.Scale.Max = RTMonitor.ScaleMax;
                zedGraphControl1.GraphPane.XAxis.Scale.Min = RTMonitor.ScaleMin;
                SampleConfig.SampleReset();//Clear the sample parameter
                System.Threading.Thread.Sleep(50);
                toolStripTime.Text = string.Empty;
                toolRecord.Enabled = true;
                toolClose.Enabled = false;
                // MonitorFlag is set last, after all setup, before timer1 starts reading points.
                RTMonitor.MonitorFlag = true;
                timer1.Start();
            }
        }
        #endregion

        /// <summary>
        /// Save record
        /// </summary>
        private void SaveRecord()
        {
            // timer2 stops whichever answer is given; only an OK answer opens the save dialog.
            DialogResult result = Utility.ShowAskMsg(Lang.Tr("确认保存录制?"));
            timer2.Stop();//System time stop
            if (result == DialogResult.OK)
            {
                SaveRecordFile();
            }
            toolRecord.Text = Lang.Tr("录制");
            toolStripTime.Text = string.Empty;
        }

        /// <summary>
        /// save record file, file name file extension rdcf
        /// </summary>
        private void SaveRecordFile()
        {
           
            RealTimeDataSave rtSaveDatas = new RealTimeDataSave();

            // The default file name is driver type, software version and a yyyyMMddHHmmss
            // timestamp joined by underscores.
            saveFileDialog1.Filter = @"RDCF|*.rdcf";
            string thistime = DateTime.Now.ToString("yyyyMMddHHmmss");
            saveFileDialog1.FileName = string.Format("{0}_{1}_{2}", DriverInfo.Model.DriverType, DriverInfo.Model.SoftVer, thistime);
            saveFileDialog1.RestoreDirectory = true;

            DialogResult result = saveFileDialog1.ShowDialog();
            //Displays the save file dialog box
            if (result != DialogResult.OK || saveFileDialog1.FileName.Length <= 0) return;
            rtSaveDatas.SaveSampData(_saveRealTimeDatas, saveFileDialog1.FileName);
            _saveRealTimeDatas = new RealTimeDatas();
            Utility.ShowInfoMsg(Lang.Tr("存储文件成功！"));
        }

        /// <summary>
        /// Play rdcf file
        /// </summary>
        private void PlaySampDatas()
        {
            // Restores the recorded start time so timer2 continues the clock from the moment
            // recording began.
            _stime.hour = _saveRealTimeDatas.hour;
            _stime.min = _saveRealTimeDatas.min;
            _stime.sec = _saveRealTimeDatas.sec;
            _stime.today = _saveRealTimeDatas.today;

            // Each saved code is shown by its item name when the box lists it, otherwise as hex,
            // so "255" becomes "00FF".
            _channelSet.ForEach(item =>
                {
                    string name = Utility.GetCombBoxItemName(item, int.Parse(_saveRealTimeDatas.ChannelSet[_channelSet.IndexOf(item)]));
                    if (string.IsNullOrEmpty(name))
                    {
                        item.Text = int.Parse(_saveRealTimeDatas.ChannelSet[_channelSet.IndexOf(item)]).ToString("X4");
                    }
                    else
                    {
                        Utility.SetUIControl(item, int.Parse(_saveRealTimeDatas.ChannelSet[_channelSet.IndexOf(item)]));
                    }
                });
            // Setting either value runs nudSample_ValueChanged, so a recorded times value below
            // the recorded frequency is raised to it; values outside the controls' ranges throw
            // and are caught by toolOpen_Click.
            nudSampleTime.Value = _saveRealTimeDatas.times;
            nudSampleFre.Value = _saveRealTimeDatas.sampFreq;

            _historyLists.Clear();
            // One history list per nonzero channel code; empty saved sample lists are skipped when
            // copying.
            _saveRealTimeDatas.ChannelSet.FindAll(item => item != "0").ForEach(member => _historyLists.Add(new List<double>()));

            for (int i = 0; i < _saveRealTimeDatas.SampData.Count; i++)
            {
                if (_saveRealTimeDatas.SampData[i].Count == 0)
                {
                    continue;
                }
                _historyLists[i].AddRange(_saveRealTimeDatas.SampData[i]);
            }
        } 
        
        #region Initialization of channel and curve
        /// <summary>
        /// Get the channel set waveform curve
        /// </summary>
        private void GetChannelset()
        {
            // Builds one curve per sampled box in row order, matching the curve indices
            // timeDraw_Tick uses.
            zedGraphControl1.GraphPane.CurveList.Clear(); //Delete the current chart
            zedGraphControl1.GraphPane.XAxis.Type = AxisType.Linear;
            zedGraphControl1.GraphPane.XAxis.Title.Text = "/s";      //Set the X axis name
            zedGraphControl1.GraphPane.XAxis.Title.IsVisible = true;
            CurveAttr attr = GetCurrentCurvesAttr();
            //Add a waveform curve
            for (int i = 0; i < attr.Names.Count; i++)
            {
                // Each curve gets a rolling buffer of 100000 points; once it is full, new points
                // push out the oldest.
                RollingPointPairList list = new RollingPointPairList(100000);
                LineItem curve = zedGraphControl1.GraphPane.AddCurve(attr.Names[i], list, attr.Colors[i], SymbolType.None); //Initial curve
                curve.IsVisible = attr.Shown[i];
            }
            RTMonitor.RefreshYAxes(zedGraphControl1.GraphPane, attr.Names, attr.DisplayAxis, attr.Colors);
            // Playback starts with a 0 to 5 second window and a 1-second major step, which the
            // scrolling in timeDraw_Tick relies on.
            zedGraphControl1.GraphPane.XAxis.Scale.Max = 5;
            zedGraphControl1.GraphPane.XAxis.Scale.Min = 0;
            zedGraphControl1.GraphPane.XAxis.Scale.MinorStep = 0.1;
            zedGraphControl1.GraphPane.XAxis.Scale.MajorStep = 1; //step size
            zedGraphControl1.AxisChange();
            zedGraphControl1.Refresh();
        }

        /// <summary>
        /// Get the current channel attr
        /// Name,color,displayaxis
        /// </summary>
        private static CurveAttr GetCurrentCurvesAttr()
        {
            // Boxes showing the not-sampled text are skipped, so the four lists in the result stay
            // the same length and in row order, one entry per curve.
            CurveAttr attr = new CurveAttr();
            for (int i = 0; i < _channelSet.Count; i++)
            {
                if (_channelSet[i].Text == Lang.Tr("不采样"))
                {
                    continue;
                }
                attr.Names.Add(_channelSet[i].Text);
                attr.Colors.Add(_channelColorBtn[i].BackColor);
                attr.Shown.Add(_channelShow[i].Checked);
                // The display axis is the selected item's value in the row's axis box, used as an
                // index into the pane's Y axes.
                attr.DisplayAxis.Add(Utility.GetCombBoxItemValue(_channelDisplayAxis[i], _channelDisplayAxis[i].Text));
            }
            return attr;
        }
        #endregion

        #region Change waveform attr
        /// <summary>
        /// Changes the waveform color
        /// </summary>
        private void ChangeCurveColor()
        {
            if (!_hasChart)
            {
                return;
            }
            GraphPane pane = zedGraphControl1.GraphPane;
            CurveAttr attr = GetCurrentCurvesAttr();
            // Assumes CurveList was built from the same sampled boxes, so curve i matches entry i.
            for (int i = 0; i < pane.CurveList.Count; i++)
            {
                pane.CurveList[i].Color = attr.Colors[i];
            }
            RTMonitor.ZedGraphResetScale(zedGraphControl1, null);
        }

        /// <summary>
        /// Changes the waveform visible
        /// </summary>
        private void ChangeCurveVisible()
        {
            if (!_hasChart)
            {
                return;
            }
            GraphPane pane = zedGraphControl1.GraphPane;
            CurveAttr attr = GetCurrentCurvesAttr();
            for (int i = 0; i < pane.CurveList.Count; i++)
            {
                pane.CurveList[i].IsVisible = attr.Shown[i];
                // A Y axis stays visible only while at least one visible curve is drawn on it.
                pane.YAxisList[attr.DisplayAxis[i]].IsVisible = pane.CurveList.Exists(c => c.YAxisIndex == attr.DisplayAxis[i] && c.IsVisible);

            }
            RTMonitor.ZedGraphResetScale(zedGraphControl1, null);
        }

        /// <summary>
        /// Changes the waveform DisplayAxis
        /// </summary>
        private void ChangeCurveDisplayAxis()
        {
            if (!_hasChart)
            {
                return;
            }
            GraphPane pane = zedGraphControl1.GraphPane;
            CurveAttr attr = GetCurrentCurvesAttr();
            // RTMonitor.RefreshYAxes reassigns curves to axes from the current axis boxes.
            RTMonitor.RefreshYAxes(pane, attr.Names, attr.DisplayAxis, attr.Colors);
            RTMonitor.ZedGraphResetScale(zedGraphControl1, null);
        }
        #endregion

        #region Change form enable
        /// <summary>
        /// Changes the form set enable
        /// </summary>
        private void ChangeControlEnable(bool enable)
        {
            // Enabling is refused with a closed port; disabling always applies.
            if (!Project.SerialPortState && enable)
            {
                return;
            }
            channelOne.Enabled =
            channelTwo.Enabled =
            channelThree.Enabled =
            channelFour.Enabled =
            nudSampleTime.Enabled =
            nudSampleFre.Enabled =
            StartBtn.Enabled = enable;
            if (!enable)
            {
                return;
            }
            // Resets the caption that StartBtn_Click reads as the stopped state.
            StartBtn.Text = Lang.Tr("开始");
        }
        #endregion

        #region Set nud min and max
        /// <summary>
        /// Get channelnum
        /// </summary>
        private static int GetChannelNum()
        {
            // Counts boxes that are neither the not-sampled text nor "0" nor "0000": "1001",
            // "0000", "0" and the not-sampled text give 1.
            return _channelSet.FindAll(item =>
                item.Text != Lang.Tr("不采样") && item.Text != "0" && item.Text != "0000"
                ).Count;
        }

        /// <summary>
        /// Set SampleFreq Max and min
        /// </summary>
        private void SetnudSampleFreMinAndMax(int channelnum)
        {
            // Without an open port the designer limits stay in place.
            if (!Project.SerialPortState)
            {
                return;
            }
            DriverVal data;
            // Reads the baud-rate setting and looks up the limit row for this channel count. When
            // the read fails or no row matches the rate or the count, the current limits stay.
            if (Modbus.SingleRead(new DriverVal("P7-01.0～1", 0), out data) != ErrCode.Success) return;
            // The baud-rate row is matched on the raw parameter value, then the channel-count row
            // within it.
            BaundRate baudRate = RTMonitor.RtFreq.BaudRates.Find(item => item.BaundRateNum == data.Value);
            Info info = baudRate?.Infos.Find(item => item.ChannelNum == channelnum);//Get object from channelnum
            if (info == null)
            {
                return;
            }
            // Both controls get the same range; NumericUpDown pulls a value outside a new range
            // back inside it, which can raise ValueChanged and the clamp.
            nudSampleFre.Minimum = info.FreqMin;
            nudSampleFre.Maximum = info.FreqMax;
            nudSampleTime.Minimum = info.FreqMin;
            nudSampleTime.Maximum = info.FreqMax;
        }
        #endregion

        /// <summary>
        /// Container the designer gives to the timers and image list so they are disposed with the
        /// form.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Disposes the designer components before the base DockContent cleanup.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Designer layout: timer1 ticks every 50 ms, timeDraw every 10 ms until toolStop_Click
        /// sets its interval, timer2 every 1000 ms, and both sampling inputs start at 100 within 50
        /// to 500.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(Real_TimeMonitor));
            this.splitContainer1 = new System.Windows.Forms.SplitContainer();
            this.tableLayoutPanel1 = new System.Windows.Forms.TableLayoutPanel();
            this.zedGraphControl1 = new ZedGraph.ZedGraphControl();
            this.tableLayoutPanel2 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel3 = new System.Windows.Forms.TableLayoutPanel();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel4 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBox1 = new System.Windows.Forms.CheckBox();
            this.channelOne = new System.Windows.Forms.ComboBox();
            this.channel1color = new System.Windows.Forms.Button();
            this.comboBox1 = new System.Windows.Forms.ComboBox();
            this.groupBox4 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel6 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBox2 = new System.Windows.Forms.CheckBox();
            this.channel2color = new System.Windows.Forms.Button();
            this.channelTwo = new System.Windows.Forms.ComboBox();
            this.comboBox2 = new System.Windows.Forms.ComboBox();
            this.groupBox5 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel7 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBox3 = new System.Windows.Forms.CheckBox();
            this.channel3color = new System.Windows.Forms.Button();
            this.channelThree = new System.Windows.Forms.ComboBox();
            this.comboBox3 = new System.Windows.Forms.ComboBox();
            this.groupBox6 = new System.Windows.Forms.GroupBox();
            this.tableLayoutPanel8 = new System.Windows.Forms.TableLayoutPanel();
            this.checkBox4 = new System.Windows.Forms.CheckBox();
            this.channel4color = new System.Windows.Forms.Button();
            this.channelFour = new System.Windows.Forms.ComboBox();
            this.comboBox4 = new System.Windows.Forms.ComboBox();
            this.groupBox7 = new System.Windows.Forms.GroupBox();
            this.nudSampleFre = new System.Windows.Forms.NumericUpDown();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.nudSampleTime = new System.Windows.Forms.NumericUpDown();
            this.panel2 = new System.Windows.Forms.Panel();
            this.btnEnable = new System.Windows.Forms.Button();
            this.StartBtn = new System.Windows.Forms.Button();
            this.timer1 = new System.Windows.Forms.Timer(this.components);
            this.panel1 = new System.Windows.Forms.Panel();
            this.toolStrip1 = new System.Windows.Forms.ToolStrip();
            this.toolOpen = new System.Windows.Forms.ToolStripButton();
            this.toolClose = new System.Windows.Forms.ToolStripButton();
            this.toolStop = new System.Windows.Forms.ToolStripButton();
            this.toolRecord = new System.Windows.Forms.ToolStripButton();
            this.toolFilePath = new System.Windows.Forms.ToolStripLabel();
            this.timeDraw = new System.Windows.Forms.Timer(this.components);
            this.openFileDialog1 = new System.Windows.Forms.OpenFileDialog();
            this.saveFileDialog1 = new System.Windows.Forms.SaveFileDialog();
            this.timer2 = new System.Windows.Forms.Timer(this.components);
            this.statusStrip1 = new System.Windows.Forms.StatusStrip();
            this.toolStripFilePath = new System.Windows.Forms.ToolStripStatusLabel();
            this.toolStripTime = new System.Windows.Forms.ToolStripStatusLabel();
            this.imageList1 = new System.Windows.Forms.ImageList(this.components);
            this.timer3 = new System.Windows.Forms.Timer(this.components);
            this.splitContainer1.Panel1.SuspendLayout();
            this.splitContainer1.Panel2.SuspendLayout();
            this.splitContainer1.SuspendLayout();
            this.tableLayoutPanel1.SuspendLayout();
            this.tableLayoutPanel2.SuspendLayout();
            this.groupBox1.SuspendLayout();
            this.tableLayoutPanel3.SuspendLayout();
            this.groupBox3.SuspendLayout();
            this.tableLayoutPanel4.SuspendLayout();
            this.groupBox4.SuspendLayout();
            this.tableLayoutPanel6.SuspendLayout();
            this.groupBox5.SuspendLayout();
            this.tableLayoutPanel7.SuspendLayout();
            this.groupBox6.SuspendLayout();
            this.tableLayoutPanel8.SuspendLayout();
            this.groupBox7.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSampleFre)).BeginInit();
            this.groupBox2.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.nudSampleTime)).BeginInit();
            this.panel2.SuspendLayout();
            this.panel1.SuspendLayout();
            this.toolStrip1.SuspendLayout();
            this.statusStrip1.SuspendLayout();
            this.SuspendLayout();
            // 
            // splitContainer1
            // 
            resources.ApplyResources(this.splitContainer1, "splitContainer1");
            this.splitContainer1.Name = "splitContainer1";
            // 
            // splitContainer1.Panel1
            // 
            this.splitContainer1.Panel1.Controls.Add(this.tableLayoutPanel1);
            // 
            // splitContainer1.Panel2
            // 
            this.splitContainer1.Panel2.Controls.Add(this.tableLayoutPanel2);
            // 
            // tableLayoutPanel1
            // 
            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.zedGraphControl1, 0, 0);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";
            // 
            // zedGraphControl1
            // 
            resources.ApplyResources(this.zedGraphControl1, "zedGraphControl1");
            this.tableLayoutPanel1.SetColumnSpan(this.zedGraphControl1, 2);
            this.zedGraphControl1.Name = "zedGraphControl1";
            this.tableLayoutPanel1.SetRowSpan(this.zedGraphControl1, 4);
            this.zedGraphControl1.ScrollGrace = 0D;
            this.zedGraphControl1.ScrollMaxX = 0D;
            this.zedGraphControl1.ScrollMaxY = 0D;
            this.zedGraphControl1.ScrollMaxY2 = 0D;
            this.zedGraphControl1.ScrollMinX = 0D;
            this.zedGraphControl1.ScrollMinY = 0D;
            this.zedGraphControl1.ScrollMinY2 = 0D;
            this.zedGraphControl1.ZoomEvent += (control, oldState, newState) => this.zedGraphControl1_ResetScale(control, System.EventArgs.Empty);
            this.zedGraphControl1.MouseUpEvent += new ZedGraph.ZedGraphControl.ZedMouseEventHandler(this.zedGraphControl1_MouseUpEvent);
            // 
            // tableLayoutPanel2
            // 
            resources.ApplyResources(this.tableLayoutPanel2, "tableLayoutPanel2");
            this.tableLayoutPanel2.Controls.Add(this.groupBox1, 0, 0);
            this.tableLayoutPanel2.Name = "tableLayoutPanel2";
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.tableLayoutPanel3);
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.TabStop = false;
            // 
            // tableLayoutPanel3
            // 
            resources.ApplyResources(this.tableLayoutPanel3, "tableLayoutPanel3");
            this.tableLayoutPanel3.Controls.Add(this.groupBox3, 0, 0);
            this.tableLayoutPanel3.Controls.Add(this.groupBox4, 0, 2);
            this.tableLayoutPanel3.Controls.Add(this.groupBox5, 0, 4);
            this.tableLayoutPanel3.Controls.Add(this.groupBox6, 0, 6);
            this.tableLayoutPanel3.Controls.Add(this.groupBox7, 0, 8);
            this.tableLayoutPanel3.Controls.Add(this.groupBox2, 0, 9);
            this.tableLayoutPanel3.Controls.Add(this.panel2, 0, 10);
            this.tableLayoutPanel3.Name = "tableLayoutPanel3";
            // 
            // groupBox3
            // 
            this.tableLayoutPanel3.SetColumnSpan(this.groupBox3, 3);
            this.groupBox3.Controls.Add(this.tableLayoutPanel4);
            resources.ApplyResources(this.groupBox3, "groupBox3");
            this.groupBox3.Name = "groupBox3";
            this.tableLayoutPanel3.SetRowSpan(this.groupBox3, 2);
            this.groupBox3.TabStop = false;
            // 
            // tableLayoutPanel4
            // 
            resources.ApplyResources(this.tableLayoutPanel4, "tableLayoutPanel4");
            this.tableLayoutPanel4.Controls.Add(this.checkBox1, 1, 1);
            this.tableLayoutPanel4.Controls.Add(this.channelOne, 0, 0);
            this.tableLayoutPanel4.Controls.Add(this.channel1color, 0, 1);
            this.tableLayoutPanel4.Controls.Add(this.comboBox1, 2, 1);
            this.tableLayoutPanel4.Name = "tableLayoutPanel4";
            // 
            // checkBox1
            // 
            this.checkBox1.Checked = true;
            this.checkBox1.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBox1, "checkBox1");
            this.checkBox1.Name = "checkBox1";
            this.checkBox1.UseVisualStyleBackColor = true;
            this.checkBox1.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // channelOne
            // 
            this.tableLayoutPanel4.SetColumnSpan(this.channelOne, 4);
            resources.ApplyResources(this.channelOne, "channelOne");
            this.channelOne.FormattingEnabled = true;
            this.channelOne.Name = "channelOne";
            this.channelOne.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.channel_KeyPress);
            this.channelOne.Leave += new System.EventHandler(this.channel_Leave);
            // 
            // channel1color
            // 
            this.channel1color.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.channel1color, "channel1color");
            this.channel1color.Name = "channel1color";
            this.channel1color.UseVisualStyleBackColor = false;
            this.channel1color.Click += new System.EventHandler(this.channelcolor_Click);
            // 
            // comboBox1
            // 
            resources.ApplyResources(this.comboBox1, "comboBox1");
            this.comboBox1.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox1.FormattingEnabled = true;
            this.comboBox1.Name = "comboBox1";
            this.comboBox1.SelectedIndexChanged += new System.EventHandler(this.displayAxis_SelectedIndexChange);
            // 
            // groupBox4
            // 
            this.tableLayoutPanel3.SetColumnSpan(this.groupBox4, 3);
            this.groupBox4.Controls.Add(this.tableLayoutPanel6);
            resources.ApplyResources(this.groupBox4, "groupBox4");
            this.groupBox4.Name = "groupBox4";
            this.tableLayoutPanel3.SetRowSpan(this.groupBox4, 2);
            this.groupBox4.TabStop = false;
            // 
            // tableLayoutPanel6
            // 
            resources.ApplyResources(this.tableLayoutPanel6, "tableLayoutPanel6");
            this.tableLayoutPanel6.Controls.Add(this.checkBox2, 1, 1);
            this.tableLayoutPanel6.Controls.Add(this.channel2color, 0, 1);
            this.tableLayoutPanel6.Controls.Add(this.channelTwo, 0, 0);
            this.tableLayoutPanel6.Controls.Add(this.comboBox2, 2, 1);
            this.tableLayoutPanel6.Name = "tableLayoutPanel6";
            // 
            // checkBox2
            // 
            this.checkBox2.Checked = true;
            this.checkBox2.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBox2, "checkBox2");
            this.checkBox2.Name = "checkBox2";
            this.checkBox2.UseVisualStyleBackColor = true;
            this.checkBox2.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // channel2color
            // 
            this.channel2color.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.channel2color, "channel2color");
            this.channel2color.Name = "channel2color";
            this.channel2color.UseVisualStyleBackColor = false;
            this.channel2color.Click += new System.EventHandler(this.channelcolor_Click);
            // 
            // channelTwo
            // 
            this.tableLayoutPanel6.SetColumnSpan(this.channelTwo, 4);
            resources.ApplyResources(this.channelTwo, "channelTwo");
            this.channelTwo.FormattingEnabled = true;
            this.channelTwo.Name = "channelTwo";
            this.channelTwo.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.channel_KeyPress);
            this.channelTwo.Leave += new System.EventHandler(this.channel_Leave);
            // 
            // comboBox2
            // 
            resources.ApplyResources(this.comboBox2, "comboBox2");
            this.comboBox2.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox2.FormattingEnabled = true;
            this.comboBox2.Name = "comboBox2";
            this.comboBox2.SelectedIndexChanged += new System.EventHandler(this.displayAxis_SelectedIndexChange);
            // 
            // groupBox5
            // 
            this.tableLayoutPanel3.SetColumnSpan(this.groupBox5, 3);
            this.groupBox5.Controls.Add(this.tableLayoutPanel7);
            resources.ApplyResources(this.groupBox5, "groupBox5");
            this.groupBox5.Name = "groupBox5";
            this.tableLayoutPanel3.SetRowSpan(this.groupBox5, 2);
            this.groupBox5.TabStop = false;
            // 
            // tableLayoutPanel7
            // 
            resources.ApplyResources(this.tableLayoutPanel7, "tableLayoutPanel7");
            this.tableLayoutPanel7.Controls.Add(this.checkBox3, 1, 1);
            this.tableLayoutPanel7.Controls.Add(this.channel3color, 0, 1);
            this.tableLayoutPanel7.Controls.Add(this.channelThree, 0, 0);
            this.tableLayoutPanel7.Controls.Add(this.comboBox3, 2, 1);
            this.tableLayoutPanel7.Name = "tableLayoutPanel7";
            // 
            // checkBox3
            // 
            this.checkBox3.Checked = true;
            this.checkBox3.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBox3, "checkBox3");
            this.checkBox3.Name = "checkBox3";
            this.checkBox3.UseVisualStyleBackColor = true;
            this.checkBox3.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // channel3color
            // 
            this.channel3color.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.channel3color, "channel3color");
            this.channel3color.Name = "channel3color";
            this.channel3color.UseVisualStyleBackColor = false;
            this.channel3color.Click += new System.EventHandler(this.channelcolor_Click);
            // 
            // channelThree
            // 
            this.tableLayoutPanel7.SetColumnSpan(this.channelThree, 4);
            resources.ApplyResources(this.channelThree, "channelThree");
            this.channelThree.FormattingEnabled = true;
            this.channelThree.Name = "channelThree";
            this.channelThree.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.channel_KeyPress);
            this.channelThree.Leave += new System.EventHandler(this.channel_Leave);
            // 
            // comboBox3
            // 
            resources.ApplyResources(this.comboBox3, "comboBox3");
            this.comboBox3.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox3.FormattingEnabled = true;
            this.comboBox3.Name = "comboBox3";
            this.comboBox3.SelectedIndexChanged += new System.EventHandler(this.displayAxis_SelectedIndexChange);
            // 
            // groupBox6
            // 
            this.tableLayoutPanel3.SetColumnSpan(this.groupBox6, 3);
            this.groupBox6.Controls.Add(this.tableLayoutPanel8);
            resources.ApplyResources(this.groupBox6, "groupBox6");
            this.groupBox6.Name = "groupBox6";
            this.tableLayoutPanel3.SetRowSpan(this.groupBox6, 2);
            this.groupBox6.TabStop = false;
            // 
            // tableLayoutPanel8
            // 
            resources.ApplyResources(this.tableLayoutPanel8, "tableLayoutPanel8");
            this.tableLayoutPanel8.Controls.Add(this.checkBox4, 1, 1);
            this.tableLayoutPanel8.Controls.Add(this.channel4color, 0, 1);
            this.tableLayoutPanel8.Controls.Add(this.channelFour, 0, 0);
            this.tableLayoutPanel8.Controls.Add(this.comboBox4, 2, 1);
            this.tableLayoutPanel8.Name = "tableLayoutPanel8";
            // 
            // checkBox4
            // 
            this.checkBox4.Checked = true;
            this.checkBox4.CheckState = System.Windows.Forms.CheckState.Checked;
            resources.ApplyResources(this.checkBox4, "checkBox4");
            this.checkBox4.Name = "checkBox4";
            this.checkBox4.UseVisualStyleBackColor = true;
            this.checkBox4.CheckedChanged += new System.EventHandler(this.checkBox_CheckedChanged);
            // 
            // channel4color
            // 
            this.channel4color.BackColor = System.Drawing.Color.Transparent;
            resources.ApplyResources(this.channel4color, "channel4color");
            this.channel4color.Name = "channel4color";
            this.channel4color.UseVisualStyleBackColor = false;
            this.channel4color.Click += new System.EventHandler(this.channelcolor_Click);
            // 
            // channelFour
            // 
            this.tableLayoutPanel8.SetColumnSpan(this.channelFour, 4);
            resources.ApplyResources(this.channelFour, "channelFour");
            this.channelFour.FormattingEnabled = true;
            this.channelFour.Name = "channelFour";
            this.channelFour.KeyPress += new System.Windows.Forms.KeyPressEventHandler(this.channel_KeyPress);
            this.channelFour.Leave += new System.EventHandler(this.channel_Leave);
            // 
            // comboBox4
            // 
            resources.ApplyResources(this.comboBox4, "comboBox4");
            this.comboBox4.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBox4.FormattingEnabled = true;
            this.comboBox4.Name = "comboBox4";
            this.comboBox4.SelectedIndexChanged += new System.EventHandler(this.displayAxis_SelectedIndexChange);
            // 
            // groupBox7
            // 
            this.tableLayoutPanel3.SetColumnSpan(this.groupBox7, 3);
            this.groupBox7.Controls.Add(this.nudSampleFre);
            resources.ApplyResources(this.groupBox7, "groupBox7");
            this.groupBox7.Name = "groupBox7";
            this.groupBox7.TabStop = false;
            // 
            // nudSampleFre
            // 
            resources.ApplyResources(this.nudSampleFre, "nudSampleFre");
            this.nudSampleFre.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.nudSampleFre.Minimum = new decimal(new int[] { 50, 0, 0, 0 });
            this.nudSampleFre.Name = "nudSampleFre";
            this.nudSampleFre.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // groupBox2
            // 
            this.tableLayoutPanel3.SetColumnSpan(this.groupBox2, 3);
            this.groupBox2.Controls.Add(this.nudSampleTime);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // nudSampleTime
            // 
            resources.ApplyResources(this.nudSampleTime, "nudSampleTime");
            this.nudSampleTime.Maximum = new decimal(new int[] { 500, 0, 0, 0 });
            this.nudSampleTime.Minimum = new decimal(new int[] { 50, 0, 0, 0 });
            this.nudSampleTime.Name = "nudSampleTime";
            this.nudSampleTime.Value = new decimal(new int[] { 100, 0, 0, 0 });
            // 
            // panel2
            // 
            this.tableLayoutPanel3.SetColumnSpan(this.panel2, 3);
            this.panel2.Controls.Add(this.btnEnable);
            this.panel2.Controls.Add(this.StartBtn);
            resources.ApplyResources(this.panel2, "panel2");
            this.panel2.Name = "panel2";
            // 
            // btnEnable
            // 
            resources.ApplyResources(this.btnEnable, "btnEnable");
            this.btnEnable.Name = "btnEnable";
            this.btnEnable.UseVisualStyleBackColor = true;
            this.btnEnable.Click += new System.EventHandler(this.btnEnable_Click);
            // 
            // StartBtn
            // 
            resources.ApplyResources(this.StartBtn, "StartBtn");
            this.StartBtn.Name = "StartBtn";
            this.StartBtn.UseVisualStyleBackColor = true;
            this.StartBtn.Click += new System.EventHandler(this.StartBtn_Click);
            // 
            // timer1
            // 
            this.timer1.Interval = 50;
            this.timer1.Tick += new System.EventHandler(this.timer1_Tick);
            // 
            // panel1
            // 
            this.panel1.Controls.Add(this.splitContainer1);
            resources.ApplyResources(this.panel1, "panel1");
            this.panel1.Name = "panel1";
            // 
            // toolStrip1
            // 
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolOpen,
            this.toolClose,
            this.toolStop,
            this.toolRecord,
            this.toolFilePath});
            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.Name = "toolStrip1";
            // 
            // toolOpen
            // 
            resources.ApplyResources(this.toolOpen, "toolOpen");
            this.toolOpen.Name = "toolOpen";
            this.toolOpen.Click += new System.EventHandler(this.toolOpen_Click);
            // 
            // toolClose
            // 
            resources.ApplyResources(this.toolClose, "toolClose");
            this.toolClose.Name = "toolClose";
            this.toolClose.Click += new System.EventHandler(this.toolClose_Click);
            // 
            // toolStop
            // 
            resources.ApplyResources(this.toolStop, "toolStop");
            this.toolStop.Name = "toolStop";
            this.toolStop.Click += new System.EventHandler(this.toolStop_Click);
            // 
            // toolRecord
            // 
            resources.ApplyResources(this.toolRecord, "toolRecord");
            this.toolRecord.Name = "toolRecord";
            this.toolRecord.Click += new System.EventHandler(this.toolRecord_Click);
            // 
            // toolFilePath
            // 
            this.toolFilePath.Name = "toolFilePath";
            resources.ApplyResources(this.toolFilePath, "toolFilePath");
            // 
            // timeDraw
            // 
            this.timeDraw.Interval = 10;
            this.timeDraw.Tick += new System.EventHandler(this.timeDraw_Tick);
            // 
            // openFileDialog1
            // 
            this.openFileDialog1.FileName = "openFileDialog1";
            // 
            // timer2
            // 
            this.timer2.Interval = 1000;
            this.timer2.Tick += new System.EventHandler(this.timer2_Tick);
            // 
            // statusStrip1
            // 
            this.statusStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.statusStrip1.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripFilePath,
            this.toolStripTime});
            resources.ApplyResources(this.statusStrip1, "statusStrip1");
            this.statusStrip1.Name = "statusStrip1";
            // 
            // toolStripFilePath
            // 
            this.toolStripFilePath.Name = "toolStripFilePath";
            resources.ApplyResources(this.toolStripFilePath, "toolStripFilePath");
            // 
            // toolStripTime
            // 
            this.toolStripTime.Name = "toolStripTime";
            resources.ApplyResources(this.toolStripTime, "toolStripTime");
            // 
            // imageList1
            // 
            this.imageList1.ImageStream = ((System.Windows.Forms.ImageListStreamer)(resources.GetObject("imageList1.ImageStream")));
            this.imageList1.TransparentColor = System.Drawing.Color.Transparent;
            this.imageList1.Images.SetKeyName(0, "PLayer_back.ico");
            this.imageList1.Images.SetKeyName(1, "player_pause.ico");
            this.imageList1.Images.SetKeyName(2, "player_playt.ico");
            this.imageList1.Images.SetKeyName(3, "PLayer_STop.ico");
            // 
            // timer3
            // 
            this.timer3.Tick += new System.EventHandler(this.timer3_Tick);
            // 
            // Real_TimeMonitor
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.Controls.Add(this.statusStrip1);
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.panel1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "Real_TimeMonitor";
            this.ShowInTaskbar = false;
            this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.Real_TimeMonitor_FormClosed);
            this.Load += new System.EventHandler(this.Real_TimeMonitor_Load);
            this.splitContainer1.Panel1.ResumeLayout(false);
            this.splitContainer1.Panel2.ResumeLayout(false);
            this.splitContainer1.ResumeLayout(false);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.tableLayoutPanel2.ResumeLayout(false);
            this.groupBox1.ResumeLayout(false);
            this.tableLayoutPanel3.ResumeLayout(false);
            this.groupBox3.ResumeLayout(false);
            this.tableLayoutPanel4.ResumeLayout(false);
            this.groupBox4.ResumeLayout(false);
            this.tableLayoutPanel6.ResumeLayout(false);
            this.groupBox5.ResumeLayout(false);
            this.tableLayoutPanel7.ResumeLayout(false);
            this.groupBox6.ResumeLayout(false);
            this.tableLayoutPanel8.ResumeLayout(false);
            this.groupBox7.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudSampleFre)).EndInit();
            this.groupBox2.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.nudSampleTime)).EndInit();
            this.panel2.ResumeLayout(false);
            this.panel1.ResumeLayout(false);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.statusStrip1.ResumeLayout(false);
            this.statusStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.Timer timer1;
        private System.Windows.Forms.SplitContainer splitContainer1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel1;
        private ZedGraph.ZedGraphControl zedGraphControl1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel2;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel3;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel4;
        private System.Windows.Forms.CheckBox checkBox1;
        private System.Windows.Forms.ComboBox channelOne;
        private System.Windows.Forms.Button channel1color;
        private System.Windows.Forms.GroupBox groupBox4;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel6;
        private System.Windows.Forms.CheckBox checkBox2;
        private System.Windows.Forms.Button channel2color;
        private System.Windows.Forms.ComboBox channelTwo;
        private System.Windows.Forms.GroupBox groupBox5;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel7;
        private System.Windows.Forms.CheckBox checkBox3;
        private System.Windows.Forms.Button channel3color;
        private System.Windows.Forms.ComboBox channelThree;
        private System.Windows.Forms.GroupBox groupBox6;
        private System.Windows.Forms.TableLayoutPanel tableLayoutPanel8;
        private System.Windows.Forms.CheckBox checkBox4;
        private System.Windows.Forms.Button channel4color;
        private System.Windows.Forms.ComboBox channelFour;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.NumericUpDown nudSampleTime;
        private System.Windows.Forms.GroupBox groupBox7;
        private System.Windows.Forms.NumericUpDown nudSampleFre;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.ToolStrip toolStrip1;
        private System.Windows.Forms.ToolStripButton toolOpen;
        private System.Windows.Forms.ToolStripButton toolStop;
        /// <summary>
        /// Playback timer; its interval is recalculated from the file's rate each time play is
        /// pressed.
        /// </summary>
        private System.Windows.Forms.Timer timeDraw;
        private System.Windows.Forms.OpenFileDialog openFileDialog1;
        private System.Windows.Forms.SaveFileDialog saveFileDialog1;
        private System.Windows.Forms.ToolStripButton toolRecord;
        /// <summary>
        /// One-second clock for the status time and for the recording length limit.
        /// </summary>
        private System.Windows.Forms.Timer timer2;
        private System.Windows.Forms.ToolStripLabel toolFilePath;
        private System.Windows.Forms.StatusStrip statusStrip1;
        private System.Windows.Forms.ToolStripStatusLabel toolStripFilePath;
        private System.Windows.Forms.ToolStripButton toolClose;
        private System.Windows.Forms.ToolStripStatusLabel toolStripTime;
        private System.Windows.Forms.ImageList imageList1;
        private System.Windows.Forms.Timer timer3;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Button btnEnable;
        private System.Windows.Forms.Button StartBtn;
        private System.Windows.Forms.ComboBox comboBox1;
        private System.Windows.Forms.ComboBox comboBox2;
        private System.Windows.Forms.ComboBox comboBox3;
        private System.Windows.Forms.ComboBox comboBox4;
    }
}
