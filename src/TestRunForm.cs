/*
 * Shows a small dialog that turns drive enable on or off and jogs the motor forward or in reverse
 * while a button is held. Instance hands out one reusable form and creates a new one after the
 * previous one is disposed. When the form is shown without a serial connection, it shows a message
 * and closes. Otherwise it paints the enable button from Project.IsEnable and repaints it every
 * 300 ms. Each register write runs between Close_Timer and Open_Timer on the ChangeControlState
 * notifier. Closing the form stops the repaint timer and sends a jog stop if a jog is still
 * running.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using StepDriver.Definition;
using StepDriver.ModbusComm;
using StepDriver.WaveformCurve.RealtimeMonitor;

namespace StepDriver
{
    /// <summary>
    /// 试运行：使能和点动
    /// </summary>
    public class TestRunForm : Form
    {
        /// <summary>
        /// Backing field for Instance, replaced whenever it is null or the form has been disposed.
        /// </summary>
        private static TestRunForm _instance;

        /// <summary>
        /// 使能控制字地址及其取值
        /// </summary>
        internal const ushort EnableAdd = 0x2002;
        internal const ushort StartEnable = 1;
        internal const ushort StopEnable = 0;

        /// <summary>
        /// 点动控制字：1 正转，2 反转，0 停止
        /// </summary>
        internal const ushort JogAdd = 0x2003;

        private readonly Button _btnEnable = new Button { Location = new Point(20, 20), Size = new Size(240, 36) };
        /// <summary>
        /// Only repaints the enable button from Project.IsEnable. It does not read the drive
        /// itself.
        /// </summary>
        private readonly Timer _timer = new Timer { Interval = 300 };
        /// <summary>
        /// Set only after a nonzero jog direction was written successfully. FormClosing reads it to
        /// decide whether a stop command must still be sent.
        /// </summary>
        private bool _jogging;

        internal static TestRunForm Instance
        {
            get
            {
                // IsDisposed is checked so a form that was closed and disposed is replaced rather
                // than handed out again.
                if (_instance == null || _instance.IsDisposed) _instance = new TestRunForm();
                return _instance;
            }
        }

        public TestRunForm()
        {
            Text = Lang.Tr("试运行");
            ClientSize = new Size(280, 130);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            var btnForward = new Button { Text = Lang.Tr("正转点动"), Location = new Point(20, 72), Size = new Size(115, 36) };
            var btnReverse = new Button { Text = Lang.Tr("反转点动"), Location = new Point(145, 72), Size = new Size(115, 36) };
            btnForward.MouseDown += (s, e) => Jog(1);
            btnReverse.MouseDown += (s, e) => Jog(2);
            btnForward.MouseUp += (s, e) => Jog(0);
            btnReverse.MouseUp += (s, e) => Jog(0);
            _btnEnable.Click += (s, e) => SwitchEnable();
            Controls.AddRange(new Control[] { _btnEnable, btnForward, btnReverse });
            _timer.Tick += (s, e) => ShowEnableState();
            Shown += TestRunForm_Shown;
            FormClosing += (s, e) =>
            {
                _timer.Stop();
                // Covers the window being closed while a jog button is still pressed, when no
                // MouseUp arrives to stop the motor.
                if (_jogging) Jog(0);
            };
        }

        private void TestRunForm_Shown(object sender, EventArgs e)
        {
            if (!Project.SerialPortState)
            {
                Utility.ShowInfoMsg(Lang.Tr(ErrCode.UnConnect));
                Close();
                return;
            }
            // Paints the button at once instead of leaving it blank until the first 300 ms tick.
            ShowEnableState();
            _timer.Start();
        }

        private void ShowEnableState()
        {
            _btnEnable.Text = Project.IsEnable ? Lang.Tr("断开使能") : Lang.Tr("使能");
            _btnEnable.BackColor = Project.IsEnable ? Color.Green : SystemColors.Control;
        }

        /// <summary>
        /// 切换使能（写控制字过程中关闭所有定时器）
        /// </summary>
        internal static void SwitchEnable()
        {
            // The finally block reopens the timers even when btnClickEnable throws, so they are
            // never left closed.
            NotifyManager.ChangeControlState.Close_Timer();
            try
            {
                Real_TimeMonitor.btnClickEnable();
            }
            finally
            {
                NotifyManager.ChangeControlState.Open_Timer();
            }
        }

        private void Jog(ushort direction)
        {
            NotifyManager.ChangeControlState.Close_Timer();
            try
            {
                var ec = Modbus.WriteSingleRegister(JogAdd, direction);
                // Trace: Jog(1) succeeds → true; Jog(0) → false; any failed write → false and the
                // error text is shown.
                _jogging = direction != 0 && ec == ErrCode.Success;
                if (ec != ErrCode.Success) Utility.ShowErrMsg(Lang.Tr(ec));
            }
            finally
            {
                NotifyManager.ChangeControlState.Open_Timer();
            }
        }
    }
}
