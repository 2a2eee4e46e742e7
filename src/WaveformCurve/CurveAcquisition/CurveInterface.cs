/*
 * Provides a dockable oscilloscope view of four tab pages, each with a graph and four channel
 * rows. The 16 rows are addressed as page*4+row in parallel control lists. Edits in the rows and
 * the settings panel go to the drive through SampleConfig, while _filling suppresses writes during
 * code-driven fills. Online, the shown settings come from the drive's P8-00…P8-15 values. Offline,
 * they come from the sample data stored in the project. Sample triggers, waits for DONE, reads and
 * splits the bytes per channel, and stores them in Project.DriverData.SampData, and Redraw draws
 * only from that stored data.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using StepDriver.Definition;
using StepDriver.WaveformCurve.RealtimeMonitor;
using WeifenLuo.WinFormsUI.Docking;
using ZedGraph;

namespace StepDriver.WaveformCurve.CurveAcquisition
{
    /// <summary>
    /// 曲线：驱动器示波器的通道、触发和采样设置，采样后按通道画出曲线
    /// </summary>
    public class CurveInterface : DockContent
    {
        /// <summary>
        /// Backing field for Instance, recreated after the docked window is disposed.
        /// </summary>
        private static CurveInterface _instance;

        internal static CurveInterface Instance
        {
            get
            {
                if (_instance == null || _instance.IsDisposed) _instance = new CurveInterface();
                return _instance;
            }
        }

        /// <summary>
        /// 每页是否已画出曲线
        /// </summary>
        internal bool[] HasChart = { false, false, false, false };

        /// <summary>
        /// Each of the four row lists holds 16 entries in page-major order, so the same index
        /// addresses the channel, colour, visibility and axis of one row.
        /// </summary>
        private readonly List<ComboBox> _channels = new List<ComboBox>();
        private readonly List<Button> _colors = new List<Button>();
        private readonly List<CheckBox> _shows = new List<CheckBox>();
        private readonly List<ComboBox> _axes = new List<ComboBox>();
        private readonly List<ZedGraphControl> _graphs = new List<ZedGraphControl>();
        private readonly ComboBox _combMode = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ComboBox _combFre = new ComboBox();
        private readonly TextBox _txtNumber = new TextBox();
        private readonly ComboBox _combTrigger = new ComboBox();
        private readonly TextBox _txtThreshold = new TextBox();
        private readonly ComboBox _combCondition = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly NumericUpDown _nudRatio = new NumericUpDown { Minimum = 1, Maximum = 65535, Value = 1 };
        private readonly ComboBox _combSaved = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly TextBox _txtName = new TextBox();
        private readonly Button _btnSample = new Button();
        private readonly ProgressBar _progress = new ProgressBar();
        /// <summary>
        /// Settings controls enabled and disabled together with the connection state. The channel
        /// rows, graphs and progress bar are not part of this list.
        /// </summary>
        private readonly List<Control> _settings = new List<Control>();
        /// <summary>
        /// True while code writes values into controls. Handlers check it so those changes are not
        /// written back to the drive, and Redraw is skipped until the fill ends.
        /// </summary>
        private bool _filling;

        /// <summary>
        /// The file name includes the driver type and firmware version, so each model and version
        /// keeps its own saved configurations.
        /// </summary>
        private static string SavePath => $"{Application.StartupPath}/{DriverInfo.Model.DriverType}_{DriverInfo.Model.SoftVer}_Config.xml";

        public CurveInterface()
        {
            Text = Lang.Tr("曲线");
            var tabs = new TabControl { Dock = DockStyle.Fill };
            for (int page = 0; page < 4; page++)
            {
                var tab = new TabPage($"{Lang.Tr("曲线")}{page + 1}");
                var graph = new ZedGraphControl { Dock = DockStyle.Fill };
                InitGraph(graph);
                _graphs.Add(graph);
                var rows = new TableLayoutPanel { Dock = DockStyle.Right, Width = 260, ColumnCount = 4, RowCount = 5, AutoScroll = true };
                for (int row = 0; row < 4; row++)
                {
                    // Captured per iteration for the handlers. For example, page 2 row 1 gives
                    // index 9, and its colour click redraws page 9/4 = 2.
                    int index = page * 4 + row;
                    var channel = new ComboBox { Width = 150 };
                    var color = new Button { Width = 24, Height = 22 };
                    var show = new CheckBox { Checked = true, Width = 20 };
                    var axis = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 62 };
                    // Both commit and Leave are handled, so an address typed by hand is applied as
                    // well as a list choice.
                    channel.SelectionChangeCommitted += (s, e) => ChannelChanged(index);
                    channel.Leave += (s, e) => ChannelChanged(index);
                    color.Click += (s, e) => ChooseColor(color, index / 4);
                    show.CheckedChanged += (s, e) => Redraw(index / 4);
                    axis.SelectedIndexChanged += (s, e) => Redraw(index / 4);
                    rows.Controls.Add(channel, 0, row);
                    rows.Controls.Add(color, 1, row);
                    rows.Controls.Add(show, 2, row);
                    rows.Controls.Add(axis, 3, row);
                    _channels.Add(channel);
                    _colors.Add(color);
                    _shows.Add(show);
                    _axes.Add(axis);
                }
                tab.Controls.Add(graph);
                tab.Controls.Add(rows);
                tabs.TabPages.Add(tab);
            }

            var panel = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64, WrapContents = true };
            // Adds a translated label and the control to the panel and registers the control in
            // _settings for enabling.
            void Add(string label, Control control, int width)
            {
                control.Width = width;
                panel.Controls.Add(new System.Windows.Forms.Label { Text = Lang.Tr(label), AutoSize = true, Margin = new Padding(6, 7, 0, 0) });
                panel.Controls.Add(control);
                _settings.Add(control);
            }
            Add("采样模式", _combMode, 100);
            Add("采样频率", _combFre, 80);
            Add("采样次数", _txtNumber, 60);
            Add("采样比", _nudRatio, 60);
            Add("触发通道", _combTrigger, 150);
            Add("触发阈值", _txtThreshold, 70);
            Add("触发条件", _combCondition, 110);
            _btnSample.Text = Lang.Tr("采样");
            panel.Controls.Add(_btnSample);
            // The sample button joins _settings without a label, so it is disabled while offline.
            _settings.Add(_btnSample);
            _progress.Width = 100;
            panel.Controls.Add(_progress);
            Add("保存的配置", _combSaved, 120);
            Add("配置名称", _txtName, 90);
            var btnSave = new Button { Text = Lang.Tr("保存配置") };
            panel.Controls.Add(btnSave);
            _settings.Add(btnSave);

            Controls.Add(tabs);
            Controls.Add(panel);

            _combMode.SelectionChangeCommitted += (s, e) => { if (!_filling) SampleConfig.SamplingMode(_combMode); };
            _combFre.SelectionChangeCommitted += (s, e) => { if (!_filling) SampleConfig.SamplingFrequency(_combFre.SelectedItem.ToString()); };
            // A typed frequency is checked only when focus leaves, not on each keystroke.
            _combFre.Leave += (s, e) => FrequencyTyped();
            _txtNumber.Leave += (s, e) => NumberChanged();
            _nudRatio.ValueChanged += (s, e) => { if (!_filling) SampleConfig.SamplingRatio((int)_nudRatio.Value); };
            // SelectionChangeCommitted is raised only by user action, so this handler needs no
            // _filling check. It copies the chosen item into Text before writing.
            _combTrigger.SelectionChangeCommitted += (s, e) =>
            {
                _combTrigger.Text = _combTrigger.SelectedItem.ToString();
                SampleConfig.SetChannel(_combTrigger);
            };
            // On Leave, the handler writes only typed text that is not a list name and is 1–4 hex
            // digits, because list choices were already written on commit.
            _combTrigger.Leave += (s, e) => { if (!_filling && !SampleConfig.FindNameInCombox(_combTrigger) && IsHex(_combTrigger.Text)) SampleConfig.SetChannel(_combTrigger); };
            // Writes only when the text differs from the stored threshold, so leaving the box
            // without an edit sends nothing.
            _txtThreshold.Leave += (s, e) => { if (!_filling && _txtThreshold.Text != SampleConfig.SaveConfig.TriggerThreshold) SampleConfig.TriggerThreshold(_txtThreshold.Text); };
            _combCondition.SelectionChangeCommitted += (s, e) => { if (!_filling) SampleConfig.TriggeringConditions(Convert.ToInt32(((ItemStruct)_combCondition.SelectedItem).Value)); };
            _combSaved.SelectionChangeCommitted += (s, e) => { if (!_filling) LoadSaved(); };
            btnSave.Click += (s, e) => SaveSetup();
            _btnSample.Click += (s, e) => Sample();

            // The notifiers are static, so both handlers are removed on FormClosed. Otherwise a
            // closed window would stay referenced and keep being called.
            NotifyManager.ReadWriteRefresh.OnEvent += ReadWriteRefresh;
            NotifyManager.ChangeControlState.ChangeRTControlsState += ChangeRTControlsState;
            FormClosed += (s, e) => NotifyManager.ReadWriteRefresh.OnEvent -= ReadWriteRefresh;
            FormClosed += (s, e) => NotifyManager.ChangeControlState.ChangeRTControlsState -= ChangeRTControlsState;
            Load += CurveInterface_Load;
        }

        /// <summary>
        /// Clones an extra left and right Y axis so a curve's YAxisIndex can be 0 or 1. The second
        /// left axis starts hidden until RefreshYAxes gives it curves.
        /// </summary>
        private static void InitGraph(ZedGraphControl graph)
        {
            var pane = graph.GraphPane;
            pane.Title.IsVisible = false;
            pane.XAxis.Title.Text = "ms";
            pane.YAxis.Title.IsVisible = false;
            pane.YAxisList.Add(pane.YAxis.Clone());
            pane.Y2AxisList.Add(pane.Y2Axis.Clone());
            pane.YAxisList[1].IsVisible = false;
            pane.Legend.FontSpec.Size = 10;
        }

        private void CurveInterface_Load(object sender, EventArgs e)
        {
            // All combo boxes are filled under _filling, so setting their items and selections
            // sends nothing to the drive.
            _filling = true;
            InitControl.InitAllCombox(_channels);
            InitControl.InitColor(_colors);
            InitControl.InitDisplayAxis(_axes);
            InitControl.InitSampMode(_combMode);
            InitControl.InitSampleFre(_combFre);
            InitControl.InitTriggerConditions(_combCondition);
            InitControl.Remove64bitChannelVal(_combTrigger);
            InitControl.InitSaveConfig(_combSaved);
            _filling = false;
            // The settings follow the current connection state. Later connects and disconnects
            // arrive through ChangeRTControlsState.
            _settings.ForEach(c => c.Enabled = Project.SerialPortState);
            if (Project.SerialPortState)
            {
                ShowDriveConfig();
            }
            // Stored samples are drawn after the drive settings. When online, ShowSampData leaves
            // the channel texts the drive set.
            if (Project.DriverData.SampData != null && Project.DriverData.SampData.SampData.Count != 0)
            {
                ShowSampData(Project.DriverData.SampData);
            }
        }

        /// <summary>
        /// 连接、断开时（MainForm 的通知）设置随之可用或不可用，连接后显示驱动器的设置
        /// </summary>
        private void ChangeRTControlsState(object sender, EventArgs e)
        {
            // The notification can arrive for a window that is already disposed or has no handle
            // yet. In that case nothing is touched.
            if (IsDisposed || !IsHandleCreated) return;
            // Missing or foreign event args count as offline.
            bool online = (e as ControlEnableState)?.EnableState == true;
            _settings.ForEach(c => c.Enabled = online);
            if (online) ShowDriveConfig();
        }

        private void ReadWriteRefresh(object sender, EventArgs e)
        {
            if (IsDisposed || !IsHandleCreated || !Project.SerialPortState) return;
            // When the event is raised off the UI thread, the refresh is queued to the UI thread
            // with BeginInvoke.
            if (InvokeRequired) BeginInvoke(new MethodInvoker(ShowDriveConfig));
            else ShowDriveConfig();
        }

        /// <summary>
        /// 由驱动器的 P8 参数值刷新当前设置并显示
        /// </summary>
        private void ShowDriveConfig()
        {
            // Pads the channel name list to 16 so every row index can be read.
            var config = SampleConfig.SaveConfig;
            while (config.SamplingChannal.Count < 16) config.SamplingChannal.Add("");
            // Rebuilds the 16 channel codes from parameters "P8-00" to "P8-15" (i = 3 gives
            // "P8-03"). A parameter not found counts as 0, meaning no channel.
            config.ChannelConfig = Enumerable.Range(0, 16).Select(i =>
                (short)(Project.Driver.DriverValueList.Find(v => v.SerialNum == $"P8-{i:D2}")?.Value ?? 0)).ToList();
            SampleConfig.RefreshSaveConfig(_channels);
            ShowConfig(config);
        }

        /// <summary>
        /// 通道框和采样、触发设置显示一个设置（驱动器的，或离线时工程的）
        /// </summary>
        private void ShowConfig(Config config)
        {
            SampleConfig.ResetChannel(_channels, config.ChannelConfig);
            _filling = true;
            for (int i = 0; i < config.SamplingChannal.Count && i < 16; i++)
            {
                // Skips a box that has focus, so a periodic refresh does not overwrite text the
                // user is typing.
                if (_channels[i].Focused) continue;
                _channels[i].Text = config.SamplingChannal[i];
            }
            Utility.SetUIControl(_combMode, config.SamplingMode);
            Utility.SetCombBoxIndex<ItemStruct>(_combFre, item => item.Name == config.SamplingFre);
            // A frequency that matches no list item is still shown as plain text.
            if (_combFre.SelectedIndex == -1) _combFre.Text = config.SamplingFre;
            _txtNumber.Text = config.SamplingNum;
            Utility.SetComboBoxText(_combTrigger, config.TriggerChannel, null);
            _txtThreshold.Text = config.TriggerThreshold;
            Utility.SetUIControl(_combCondition, config.TriggerCondition);
            // NumericUpDown.Value throws outside Minimum..Maximum (1..65535). An unparsable or
            // out-of-range ratio therefore keeps the current value.
            if (int.TryParse(config.SamplingRatio, out int ratio) && ratio >= _nudRatio.Minimum && ratio <= _nudRatio.Maximum) _nudRatio.Value = ratio;
            _filling = false;
        }

        private void ChannelChanged(int index)
        {
            // Offline edits are ignored, because channels are written only to a connected drive.
            if (_filling || !Project.SerialPortState) return;
            // Puts the chosen item's text in Text, so the name lookup below sees the selection.
            if (_channels[index].SelectedIndex != -1) _channels[index].Text = _channels[index].SelectedItem.ToString();
            // Accepts a list name or a raw 1–4 digit hex address. Anything else is dropped without
            // a write.
            if (!SampleConfig.FindNameInCombox(_channels[index]) && !IsHex(_channels[index].Text)) return;
            SampleConfig.SetChannel(_channels[index], index);
        }

        /// <summary>
        /// Trace: "1A2F" → true; "" → false; "12345" → false (five characters); "G1" → false.
        /// </summary>
        private static bool IsHex(string text) =>
            text.Length > 0 && text.Length <= 4 && text.All(c => Uri.IsHexDigit(c));

        private void FrequencyTyped()
        {
            // Acts only on a typed value (no list item selected) that parses to
            // 1..NaturalFrequency. List picks are written by the commit handler.
            if (_filling || !Project.SerialPortState || _combFre.SelectedIndex != -1 || !int.TryParse(_combFre.Text, out int fre) || fre <= 0 || fre > DriverInfo.NaturalFrequency) return;
            // The box is updated with the text CheckFre returns before that same text is written,
            // so display and drive agree.
            _combFre.Text = SampleConfig.CheckFre(_combFre.Text);
            SampleConfig.SamplingFrequency(_combFre.Text);
        }

        private void NumberChanged()
        {
            // Non-numeric input is ignored. A valid number goes through MaxTimesByChannel, and the
            // returned text is parsed and written.
            if (_filling || !Project.SerialPortState || !int.TryParse(_txtNumber.Text, out _)) return;
            SampleConfig.SamplingNumber(int.Parse(SampleConfig.MaxTimesByChannel(_txtNumber.Text)));
        }

        private void ChooseColor(Button button, int page)
        {
            using (var dlg = new ColorDialog { Color = button.BackColor })
            {
                // Cancelling the dialog leaves the colour unchanged and skips the redraw.
                if (dlg.ShowDialog() != DialogResult.OK) return;
                button.BackColor = dlg.Color;
            }
            Redraw(page);
        }

        private void SaveSetup()
        {
            var name = _txtName.Text.Trim();
            // The name is trimmed first, so a name of only spaces is rejected as empty.
            if (name.Length == 0)
            {
                Utility.ShowInfoMsg(Lang.Tr("设定值不能为空，请重新设置！"));
                return;
            }
            // Saving stops here when IsSameName returns false for this name.
            if (!SampleConfig.IsSameName(_combSaved, new ItemStruct { Name = name })) return;
            var config = SampleConfig.SaveConfig;
            config.Name = name;
            // All 16 row colours are stored as HTML colour strings along with the current
            // settings.
            config.ChannelColor = _colors.ConvertAll(b => ColorTranslator.ToHtml(b.BackColor));
            SampleConfig.SaveToFile(SavePath);
        }

        private void LoadSaved()
        {
            // Loading needs a connection and a selected entry, because the chosen configuration is
            // written to the drive.
            if (!Project.SerialPortState || _combSaved.SelectedIndex == -1) return;
            object o = new SaveParaConfig();
            // The whole file is read on each load, and the entry is then found by the selected
            // name.
            Utility.ReadFromXmlFile(ref o, SavePath);
            var config = ((SaveParaConfig)o).SaveConfig.Find(c => c.Name == ((ItemStruct)_combSaved.SelectedItem).Name);
            if (config == null) return;
            SampleConfig.WriteSample(config);
            // Colours are applied up to the shorter of the stored list and the 16 buttons.
            for (int i = 0; i < config.ChannelColor.Count && i < _colors.Count; i++)
            {
                _colors[i].BackColor = ColorTranslator.FromHtml(config.ChannelColor[i]);
            }
            // The display is then refreshed from DriverValueList, not from the loaded entry.
            ShowDriveConfig();
        }

        /// <summary>
        /// 按通道类型把采样的字节拆分成各通道的值：每次采样依次为各通道（P8-00 在前）的值
        /// </summary>
        internal static List<List<double>> SplitSamples(byte[] bytes, List<short> channels)
        {
            // Byte width of each channel's value, derived from the data type in its channel code.
            var lengths = channels.ConvertAll(c => SampleConfig.GetLengthByDataType(SampleConfig.GetDataTypeByChannelType((ushort)c)));
            var result = channels.ConvertAll(c => new List<double>());
            // Bytes in one sample of all channels. With widths 2 and 4, each record is 6 bytes,
            // and 20 bytes give 3 records while the last 2 bytes are dropped.
            int record = lengths.Sum();
            // record > 0 stops the loop when every width is 0. A trailing partial record is never
            // read.
            for (int offset = 0; record > 0 && offset + record <= bytes.Length; offset += record)
            {
                int pos = offset;
                for (int i = 0; i < channels.Count; i++)
                {
                    var value = new byte[lengths[i]];
                    Array.Copy(bytes, pos, value, 0, lengths[i]);
                    pos += lengths[i];
                    // List i collects channel i's values in sample order, matching the order of
                    // channels.
                    result[i].Add(SampleConfig.ChannelValue(value, (ushort)channels[i]));
                }
            }
            return result;
        }

        private void Sample()
        {
            if (!Project.SerialPortState)
            {
                Utility.ShowInfoMsg(Lang.Tr(ErrCode.UnConnect));
                return;
            }
            // Only nonzero codes are sampled. FindAll keeps their P8 order, which SplitSamples
            // relies on.
            var channels = SampleConfig.SaveConfig.ChannelConfig.FindAll(c => c != 0);
            if (channels.Count == 0)
            {
                Utility.ShowInfoMsg(Lang.Tr("请选择需要监控的通道！"));
                return;
            }
            // DoEvents below keeps the UI live, so the button is disabled to stop a second Sample
            // from starting. The finally block re-enables it on every return path.
            _btnSample.Enabled = false;
            try
            {
                SampleConfig.SampleReset();
                // Sampling mode 1 sends a manual trigger before the status polling starts.
                if (SampleConfig.SaveConfig.SamplingMode == 1) SampleConfig.TrigManualMode();
                var watch = Stopwatch.StartNew();
                // Polls every 50 ms and gives up after 30 s. DoEvents keeps the window responsive
                // meanwhile.
                while (SampleConfig.GetStat() != SampleStat.DONE)
                {
                    if (watch.ElapsedMilliseconds > 30000)
                    {
                        Utility.ShowInfoMsg(Lang.Tr("等待触发超时"));
                        return;
                    }
                    Application.DoEvents();
                    Thread.Sleep(50);
                }
                // The byte count reported by the drive is stored before the data is read.
                SampleConfig.SampMaxNumber = SampleConfig.GetByteNum();
                // ProgressBar.Value throws outside 0..100, so each reported value is clamped
                // first.
                var data = SampleConfig.ReadData(value => _progress.Value = Math.Min(100, Math.Max(0, value)));
                // When the read fails, nothing is stored, and the previous data and curves stay.
                if (data == null) return;
                SampleConfig.DataSampled = SplitSamples(data.ToArray(), channels);
                SaveSampData();
                // All four pages are redrawn from the data just stored.
                for (int page = 0; page < 4; page++) Redraw(page);
            }
            finally
            {
                _btnSample.Enabled = true;
            }
        }

        /// <summary>
        /// 各页的设置和采样数据放入工程，保存工程时写入
        /// </summary>
        private void SaveSampData()
        {
            var config = SampleConfig.SaveConfig;
            var data = new SampConfigAndData
            {
                SampMode = config.SamplingMode,
                SampFreq = config.SamplingFre,
                SampTimes = config.SamplingNum,
                SampRatio = config.SamplingRatio,
                TrigChannel = config.TriggerChannel,
                TrigThreshold = config.TriggerThreshold,
                TrigCondition = config.TriggerCondition,
                SampData = SampleConfig.DataSampled
            };
            for (int page = 0; page < 4; page++)
            {
                for (int row = 0; row < 4; row++)
                {
                    int i = page * 4 + row;
                    // Each of the 16 rows goes to JudgeSave with its page, which fills the
                    // per-page channel, state, colour and axis lists.
                    SampleConfig.JudgeSave(data.ChannelConfig, data.ChannelState, data.ChannelColor, data.DisplayAxis, page,
                        _channels[i], _colors[i], _shows[i], _axes[i]);
                }
            }
            // Replaces any earlier sample in the project.
            Project.DriverData.SampData = data;
        }

        /// <summary>
        /// 由工程中的采样数据画出曲线（打开工程时；在线时通道和采样设置仍显示驱动器的）
        /// </summary>
        private void ShowSampData(SampConfigAndData data)
        {
            // Offline, and when CheckData is false, the settings stored with the sample are shown
            // in place of the drive's.
            if (!Project.SerialPortState && !data.CheckData())
            {
                var config = data.TranToConfig(new Config());
                // Looks up each stored channel code's name one at a time and keeps the first name
                // found.
                config.SamplingChannal = SampleConfig.ChannelConfig_Name(config.ChannelConfig.ConvertAll(c => new List<int> { c }), null).ConvertAll(n => n.FirstOrDefault());
                ShowConfig(config);
            }
            _filling = true;
            var names = SampleConfig.ChannelConfig_Name(data.ChannelConfig, null);
            // At most 4 pages and 4 rows are restored, matching the grid.
            for (int page = 0; page < data.ChannelConfig.Count && page < 4; page++)
            {
                var rows = CurveRows(page, data.ChannelConfig[page].Count);
                for (int row = 0; row < data.ChannelConfig[page].Count && row < 4; row++)
                {
                    int i = rows[row];
                    // Online, the rows keep the channel names the drive set. Only colour,
                    // visibility and axis are restored.
                    if (!Project.SerialPortState) _channels[i].Text = names[page][row];
                    _colors[i].BackColor = ColorTranslator.FromHtml(data.ChannelColor[page][row]);
                    _shows[i].Checked = data.ChannelState[page][row];
                    _axes[i].SelectedIndex = data.DisplayAxis[page][row];
                }
            }
            _filling = false;
            for (int page = 0; page < 4; page++) Redraw(page);
        }

        /// <summary>
        /// 一页的曲线依次所在的行：设了通道的行（IsChannelSet，JudgeSave 也按它保存），比曲线少时（工程与驱动器的通道不同）依次各行
        /// </summary>
        private List<int> CurveRows(int page, int curves)
        {
            // Example on page 1: rows 5 and 7 have channels. Two curves map to [5, 7], while three
            // curves fall back to [4, 5, 6, 7].
            var rows = Enumerable.Range(page * 4, 4).Where(i => SampleConfig.IsChannelSet(_channels[i])).ToList();
            return rows.Count < curves ? Enumerable.Range(page * 4, 4).ToList() : rows;
        }

        /// <summary>
        /// 画出一页的曲线
        /// </summary>
        private void Redraw(int page)
        {
            if (_filling) return;
            var data = Project.DriverData.SampData;
            // Does nothing when no sample exists or the page had no channels when sampled.
            if (data == null || data.SampData.Count == 0 || page >= data.ChannelConfig.Count) return;
            // Curves of all pages sit flat in SampData. With per-page counts [2, 3], page 1 starts
            // at index 2 and uses entries 2–4.
            int first = data.ChannelConfig.Take(page).Sum(c => c.Count);
            // X is in ms: point n lies at n*1000/freq, so at 1000 Hz point 5 lies at 5 ms. An
            // unparsable or zero frequency plots the sample index instead.
            double.TryParse(data.SampFreq, out double freq);
            var pane = _graphs[page].GraphPane;
            pane.CurveList.Clear();
            var axes = new List<int>();
            var names = SampleConfig.ChannelConfig_Name(data.ChannelConfig, null)[page];
            var rows = CurveRows(page, data.ChannelConfig[page].Count);
            for (int row = 0; row < data.ChannelConfig[page].Count && first + row < data.SampData.Count; row++)
            {
                int i = rows[row];
                var values = data.SampData[first + row];
                var points = new PointPairList();
                for (int n = 0; n < values.Count; n++) points.Add(freq > 0 ? n * 1000.0 / freq : n, values[n]);
                var curve = pane.AddCurve(names[row], points, _colors[i].BackColor, SymbolType.None);
                curve.IsVisible = _shows[i].Checked;
                // A row with no axis chosen goes on axis 0.
                axes.Add(_axes[i].SelectedIndex < 0 ? 0 : _axes[i].SelectedIndex);
            }
            SampleConfig.SetCurveYAxisAttr(pane, axes);
            SampleConfig.SetPanelYAxisState(pane);
            RTMonitor.ZedGraphResetScale(_graphs[page], null);
            // Marks the page as drawn.
            HasChart[page] = true;
        }
    }
}
