/*
 * Single-instance dockable window that lists active alarms. A 500 ms timer is started on Load and
 * stopped on closing. While the port is online it polls DriverInfo.GetDriverStatusInfo and
 * rebuilds the grid from GetAlarmRows. GetAlarmRows maps each alarm bit to a code with its reason
 * and solution and, for models that need it, adds the EtherCAT alarm. The clear button writes the
 * clear control word and refreshes at once.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using StepDriver.Definition;
using StepDriver.ModbusComm;
using WeifenLuo.WinFormsUI.Docking;

namespace StepDriver.Monitor
{
    /// <summary>
    /// 报警：当前报警的代码、原因和处理方法
    /// </summary>
    public class AlarmForm : DockContent
    {
        private static AlarmForm _alarmForm;

        /// <summary>
        /// 驱动器报警清除控制字
        /// </summary>
        internal const ushort ClearAlarmAdd = 0x2004;

        /// <summary>
        /// The EtherCAT alarm table is loaded from XML on first use and then shared by every
        /// instance.
        /// </summary>
        private static AllServoAlarm _servoAlarm;

        private readonly DataGridView _grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            AutoSizeRowsMode = DataGridViewAutoSizeRowsMode.AllCells
        };
        private readonly Timer _timer = new Timer { Interval = 500 };

        internal static AlarmForm GetInstance()
        {
            // A new window is created after the old one has been disposed, since a disposed form
            // cannot be shown again.
            if (_alarmForm == null || _alarmForm.IsDisposed)
            {
                _alarmForm = new AlarmForm();
            }
            return _alarmForm;
        }

        public AlarmForm()
        {
            Text = Lang.Tr("报警");
            _grid.Columns.Add("Code", Lang.Tr("报警代码"));
            _grid.Columns.Add("Reason", Lang.Tr("报警原因"));
            _grid.Columns.Add("Solution", Lang.Tr("处理方法"));
            _grid.DefaultCellStyle.WrapMode = DataGridViewTriState.True;
            var btnClear = new Button { Text = Lang.Tr("清除报警"), Dock = DockStyle.Bottom, Height = 30 };
            btnClear.Click += (s, e) => ClearAlarm();
            Controls.Add(_grid);
            Controls.Add(btnClear);
            _timer.Tick += (s, e) => RefreshAlarms();
            Load += (s, e) => { RefreshAlarms(); _timer.Start(); };
            FormClosing += (s, e) => _timer.Stop();
        }

        /// <summary>
        /// 当前报警列表：代码、原因、处理方法
        /// </summary>
        internal static List<string[]> GetAlarmRows(List<int> alarmNo)
        {
            // Any language other than N_ZH uses the English texts.
            bool english = Lang.Nation != Lang.N_ZH;
            var rows = new List<string[]>();
            alarmNo.ForEach(no =>
            {
                Project.AlarmInfo.FindAlarmInfo(no, out AlarmInfo info);
                // The code is the bit index plus one, padded to three digits; e.g. bit 4 gives
                // "E-005".
                rows.Add(new[] { $"E-{no + 1:D3}", english ? info.Reason_en : info.Reason, english ? info.Solution_en : info.Solution });
            });
            if (DriverInfo.Model.IsNeedReadEtherCatAlarm)
            {
                if (_servoAlarm == null)
                {
                    _servoAlarm = new AllServoAlarm();
                    _servoAlarm.ReadFromXml();
                }
                // An EtherCAT row is added only when the lookup finds the current code in the
                // table.
                if (_servoAlarm.FindAlarmInfo(DriverInfo.EtherCatErrCode, out ServoAlarmType servo))
                {
                    rows.Add(english
                        ? new[] { servo.ErrorCode, $"{servo.ErrorDescription_En}: {servo.ErrorReason_En}", servo.ErrorResolvent_En }
                        : new[] { servo.ErrorCode, $"{servo.ErrorDescription}：{servo.ErrorReason}", servo.ErrorResolvent });
                }
            }
            return rows;
        }

        private void RefreshAlarms()
        {
            // While offline, or when the status read fails, the grid keeps its last rows.
            if (!Project.SerialPortState) return;
            if (DriverInfo.GetDriverStatusInfo(out _, out List<int> alarmNo, out _) != ErrCode.Success) return;
            var rows = GetAlarmRows(alarmNo);
            _grid.Rows.Clear();
            rows.ForEach(r => _grid.Rows.Add(r));
        }

        private void ClearAlarm()
        {
            if (!Project.SerialPortState)
            {
                Utility.ShowInfoMsg(Lang.Tr(ErrCode.UnConnect));
                return;
            }
            // Writes 1 to the clear address, and the grid is refreshed whether or not the write
            // succeeded.
            var ec = Modbus.WriteSingleRegister(ClearAlarmAdd, 1);
            if (ec != ErrCode.Success) Utility.ShowErrMsg(Lang.Tr(ec));
            RefreshAlarms();
        }
    }
}
