/*
 * Shows live drive monitor values in a docked window, with one tab per monitor group that exists
 * in the parameter list, plus an IO tab when both IO status registers exist. Loading builds the
 * tabs, fills each MonitorControl's table and takes one read. It then starts a thread-pool loop
 * that polls the drive over Modbus every 400 ms, while a 500 ms UI timer redraws the tabs. The
 * worker replaces the _monitorVals snapshot under locker and the timer only reads it. Closing
 * clears the loop flag and stops the timer.
 */
namespace StepDriver.Monitor
{
    using StepDriver.Definition;
    using StepDriver.DialogForm;
    using StepDriver.ModbusComm;
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Diagnostics;
    using System.Drawing;
    using System.Windows.Forms;
    using WeifenLuo.WinFormsUI.Docking;

    public class MonitorForm : DockContent
    {
        /// <summary>
        /// Keeps the polling loop in ReadMonitorData running; it is set before the work item is
        /// queued and cleared on closing.
        /// </summary>
        private bool _threadStart;
        private TabControl tabControl1;
        private TabPage tabPage1;
        private TabPage tabPage2;
        private Timer timer1;
        /// <summary>
        /// Returns the shared instance, making a new one when the previous window has been disposed
        /// so callers can show the monitor again.
        /// </summary>
        internal static MonitorForm GetInstance()
        {
            if ((_monitorForm == null) || _monitorForm.IsDisposed)
            {
                _monitorForm = new MonitorForm();
            }
            return _monitorForm;
        }
        private List<MonitorControl> _monitorControls = new List<MonitorControl>();
        /// <summary>
        /// Entries whose raw word is a bit mask of active alarms, shown as alarm codes instead of a
        /// number.
        /// </summary>
        private List<string> _alarmList = new List<string> { "U1-00", "U1-10", "U1-11", "U1-12", "U1-13", "U1-14" };
        /// <summary>
        /// Status registers shown as 8-digit binary; U0-33 feeds the SI entries and U0-34 feeds the
        /// SO entries.
        /// </summary>
        private List<string> _ioList = new List<string> { "U0-33", "U0-34" };
        /// <summary>
        /// Position k in this list is bit k of U0-33, so SI1 is bit 0; the SO list maps U0-34 the
        /// same way.
        /// </summary>
        private List<string> _siList = new List<string> { "SI1", "SI2", "SI3", "SI4", "SI5", "SI6", "SI7" };
        private List<string> _soList = new List<string> { "SO1", "SO2", "SO3", "SO4", "SO5", "SO6" };
        private static MonitorForm _monitorForm = new MonitorForm();
        /// <summary>
        /// Latest decoded snapshot, written by the worker and read by the UI timer; it is replaced
        /// as a whole rather than edited, and every access goes through locker.
        /// </summary>
        private List<MonitorVal> _monitorVals = new List<MonitorVal>();
        private object locker = new object();
        private IContainer components = null;
        public MonitorForm()
        {
            this.InitializeComponent();
        }
        private void InitDataGridView()
        {
            // Drops the designer's placeholder pages, so tab indices start at 0 and follow the
            // order in which pages are added below.
            this.tabControl1.TabPages.Clear();
            this._monitorControls.Clear();
            int index = 0;
            foreach (string str in Enum.GetNames(typeof(MonitorGroup)))
            {
                // Groups with no parameters in the loaded driver get no tab.
                if (!Project.Driver.ParameterList.IsExist(str))
                {
                    continue;
                }
                MonitorControl item = new MonitorControl
                {
                    Dock = DockStyle.Fill,
                    Tag = str
                };
                this.tabControl1.TabPages.Add(this.GetTagName(str));
                this.tabControl1.TabPages[index].Tag = str;
                this.tabControl1.TabPages[index++].Controls.Add(item);
                this._monitorControls.Add(item);
            }
            // The IO tab needs both status registers, because its SI and SO values are split out
            // of them.
            if (this._ioList.TrueForAll(str => Project.Driver.ParameterList.IsExist(str)))
            {
                MonitorControl ioControl = new MonitorControl
                {
                    Dock = DockStyle.Fill,
                    Tag = "IO"
                };
                this.tabControl1.TabPages.Add(Lang.Tr("IO信号"));
                this.tabControl1.TabPages[index].Tag = "IO";
                this.tabControl1.TabPages[index++].Controls.Add(ioControl);
                this._monitorControls.Add(ioControl);
                this.tabControl1.SelectedIndex = 0;
            }
            this.tabControl1.SelectedIndex = 0;
        }
        private void MonitorForm_Load(object sender, EventArgs e)
        {
            this.InitDataGridView();
            this._monitorControls.ForEach(item =>
            {
                string key = (string)item.Tag;
                if (key != "IO")
                {
                    item.InitTable(Project.Driver.ParameterList.GetGroupParams(key).FindAll(s => !s.IsHide));
                }
                else
                {
                    // The IO tab lists synthetic parameters, one per input or output bit, whose
                    // serial numbers match the split-out values that RefreshControl looks up.
                    List<DriverParam> list = new List<DriverParam>();
                    list.AddRange(this._siList.ConvertAll(si => new DriverParam
                    {
                        SerialNum = si,
                        Name = si,
                        IsHide = false,
                        Unit = ""
                    }));
                    list.AddRange(this._soList.ConvertAll(so => new DriverParam
                    {
                        SerialNum = so,
                        Name = so,
                        IsHide = false,
                        Unit = ""
                    }));
                    item.InitTable(list);
                }
            });
            // One read on the UI thread fills the tables before the first timer tick; it changes
            // nothing when the port is closed.
            this.ReadMonitorInfo();
            this.RefreshControl();
            _threadStart = true;
            System.Threading.ThreadPool.QueueUserWorkItem(new System.Threading.WaitCallback(this.ReadMonitorData));
            this.timer1.Start();
        }
        private void timer1_Tick(object sender, EventArgs e)
        {
            this.RefreshControl();
        }
        private void MonitorForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // The loop checks this flag only at the top, so one more read can still finish after
            // closing. Each instance has its own flag, so a reopened form never revives the old loop.
            _threadStart = false;
            this.timer1.Stop();
        }
        private void ReadMonitorData(object o)
        {
            while (_threadStart)
            {
                // The wait comes before each read, so the first background read follows the read
                // made in Load by at least 400 ms; a read that throws is printed and polling goes
                // on.
                System.Threading.Thread.Sleep(400);
                try
                {
                    this.ReadMonitorInfo();
                }
                catch (Exception exception)
                {
                    Debug.Print(exception.Message);
                }
            }
        }
        private void ReadMonitorInfo()
        {
            // With the port closed there is nothing to read, and the old snapshot stays.
            if (!Project.SerialPortState) return;
            List<DriverParam> monitorParams = Project.Driver.GetMonitorParams();
            List<DriverVal> driverVals;
            ErrCode errCode = Modbus.MultipleRead(monitorParams, out driverVals, null);
            // After a failed read the previous values stay on screen instead of being cleared.
            if (errCode != ErrCode.Success) return;
            List<MonitorVal> list = this.TransformMonitorVals(monitorParams, driverVals);
            lock (this.locker)
            {
                this._monitorVals = list;
            }
        }
        private List<MonitorVal> TransformMonitorVals(List<DriverParam> driverParams, List<DriverVal> driverVals)
        {
            List<MonitorVal> list = new List<MonitorVal>();
            // i walks the parameters and j walks the register values; they move together except
            // after a 64-bit parameter, which takes four values.
            for (int i = 0, j = 0; (i < driverParams.Count) && (j < driverVals.Count); i++, j++)
            {
                MonitorVal item = new MonitorVal
                {
                    SerialNumber = driverParams[i].SerialNum
                };
                if (driverParams[i].BitLength == 64)
                {
                    // Builds a sign-magnitude value from four words, lowest first: bit 15 of the
                    // fourth word is the sign and its other 15 bits are the top of the magnitude.
                    // The words 5, 0, 0, 0x8000 give magnitude 5 and then -5.
                    long combined = ((long)(driverVals[j + 3].Value & 0x7FFF) << 0x30) | ((long)(ushort)driverVals[j + 2].Value << 0x20) | ((long)(ushort)driverVals[j + 1].Value << 0x10) | (ushort)driverVals[j].Value;
                    combined = Utility.BitsRead((short)driverVals[j + 3].Value, 15, 1) ? -combined : combined;
                    item.Value = combined.ToString();
                    // Together with the loop's j++, this moves past all four words.
                    j += 3;
                }
                else if (this._alarmList.Contains(driverVals[j].SerialNum))
                {
                    item.Value = this.GetAlarmMsg(driverVals[j]);
                }
                else if (this._ioList.Contains(driverVals[j].SerialNum))
                {
                    // Only the low byte is shown, so 0x0105 becomes 00000101.
                    item.Value = Convert.ToString(driverVals[j].Value & 0xff, 2).PadLeft(8, '0');
                }
                else
                {
                    item.Value = Utility.GetValue(driverParams[i], driverVals[j].Value);
                }
                list.Add(item);
                // For 00000101, SI1 takes the last character (bit 0) = 1, SI2 = 0 and SI3 = 1;
                // these entries are added right after U0-33.
                if (item.SerialNumber == "U0-33")
                {
                    for (int k = 0; k < this._siList.Count; k++)
                    {
                        list.Add(new MonitorVal
                        {
                            SerialNumber = this._siList[k],
                            Value = item.Value.PadLeft(8, '0').Substring(7 - k, 1)
                        });
                    }
                }
                if (item.SerialNumber == "U0-34")
                {
                    for (int m = 0; m < this._soList.Count; m++)
                    {
                        list.Add(new MonitorVal
                        {
                            SerialNumber = this._soList[m],
                            Value = item.Value.PadLeft(8, '0').Substring(7 - m, 1)
                        });
                    }
                }
            }
            return list;
        }
        private string GetAlarmMsg(DriverVal driverVal)
        {
            List<string> errMsg = new List<string>();
            List<int> errNums = new List<int>();
            // Checks all 16 bits of the word; bit i maps to the code E-(i+1).
            for (int i = 0; i < 0x10; i++)
            {
                if (Utility.BitsRead((short)driverVal.Value, i, 1))
                    errNums.Add(i);
            }
            errNums.ForEach(bitIndex =>
            {
                AlarmInfo info;
                // Only bits with a known alarm entry are reported. 0x0005 gives E-001,E-003 when
                // both entries are defined, and no set bits give an empty string.
                if (Project.AlarmInfo.FindAlarmInfo(bitIndex, out info))
                {
                    errMsg.Add($"E-{bitIndex + 1:D3}");
                }
            });
            return string.Join(",", errMsg.ToArray());
        }
        private void RefreshControl()
        {
            // Matching is by substring, so a group key such as U0 selects every U0-xx value;
            // FindAll returns a new list, so the controls never hold the shared snapshot.
            Func<string, List<MonitorVal>> func = str =>
            {
                lock (this.locker)
                {
                    return this._monitorVals.FindAll(m => m.SerialNumber.Contains(str));
                }
            };
            this._monitorControls.ForEach(item =>
            {
                string key = (string)item.Tag;
                if (key != "IO")
                {
                    item.RefreshForm(func(key));
                }
                else
                {
                    List<MonitorVal> ioVals = new List<MonitorVal>();
                    // IO values are gathered in SI-then-SO order, the same order as the rows built
                    // in MonitorForm_Load.
                    this._siList.ForEach(str => ioVals.AddRange(func(str)));
                    this._soList.ForEach(str => ioVals.AddRange(func(str)));
                    item.RefreshForm(ioVals);
                }
            });
        }
        /// <summary>
        /// Gives the tab caption for a group name; any name other than U0, U1 or U2 is shown as the
        /// enum name itself. The name must be a MonitorGroup member, which InitDataGridView
        /// ensures.
        /// </summary>
        private string GetTagName(string name)
        {
            MonitorGroup group = (MonitorGroup)Enum.Parse(typeof(MonitorGroup), name);
            switch (group)
            {
                case MonitorGroup.U0:
                    return Lang.Tr("U0-监控");

                case MonitorGroup.U1:
                    return Lang.Tr("U1-报警");

                case MonitorGroup.U2:
                    return Lang.Tr("U2-驱动");
            }
            return group.ToString();
        }
        protected override void Dispose(bool disposing)
        {
            if (disposing && (this.components != null))
            {
                this.components.Dispose();
            }
            base.Dispose(disposing);
        }
        /// <summary>
        /// Designer setup; it also sets the 500 ms refresh interval and hooks Load and FormClosing,
        /// which start and stop the polling.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new Container();
            ComponentResourceManager manager = new ComponentResourceManager(typeof(MonitorForm));
            this.tabControl1 = new TabControl();
            this.tabPage1 = new TabPage();
            this.tabPage2 = new TabPage();
            this.timer1 = new Timer(this.components);
            this.tabControl1.SuspendLayout();
            base.SuspendLayout();
            manager.ApplyResources(this.tabControl1, "tabControl1");
            this.tabControl1.Controls.Add(this.tabPage1);
            this.tabControl1.Controls.Add(this.tabPage2);
            this.tabControl1.Name = "tabControl1";
            this.tabControl1.SelectedIndex = 0;
            manager.ApplyResources(this.tabPage1, "tabPage1");
            this.tabPage1.Name = "tabPage1";
            this.tabPage1.UseVisualStyleBackColor = true;
            manager.ApplyResources(this.tabPage2, "tabPage2");
            this.tabPage2.Name = "tabPage2";
            this.tabPage2.UseVisualStyleBackColor = true;
            this.timer1.Interval = 500;
            this.timer1.Tick += new EventHandler(this.timer1_Tick);
            manager.ApplyResources(this, "$this");
            base.AutoScaleMode = AutoScaleMode.Font;
            base.Controls.Add(this.tabControl1);
            base.Name = "MonitorForm";
            this.FormClosing += new FormClosingEventHandler(this.MonitorForm_FormClosing);
            this.Load += new EventHandler(this.MonitorForm_Load);
            this.tabControl1.ResumeLayout(false);
            base.ResumeLayout(false);
        }
    }
}
