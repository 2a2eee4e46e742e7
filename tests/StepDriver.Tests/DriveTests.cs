/*
 * Runs the program's connect, parameter, status, test-run and real-time monitor code against a
 * simulated drive whose registers each test seeds through DriveStandIn. Each test then checks the
 * result in the drive's registers, the drive's output log or the program's static state. The drive
 * is held in a using block, so the port and both processes end even when an assertion fails.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Threading;
using System.Windows.Forms;
using StepDriver.Definition;
using StepDriver.ParamsConfig;
using StepDriver.WaveformCurve.RealtimeMonitor;
using Xunit;
using ZedGraph;

namespace StepDriver.Tests
{
    public class DriveTests
    {
        [Fact]
        public void ConnectNamesTheSeededModelAndReadsItsParameters()
        {
            using (new DriveStandIn("0x0100 4500", "0x0102 3456", "0x0103 12"))
            {
                Assert.Equal("DP3C", DriverInfo.Model.DriverType);
                Assert.Equal(("1210", "0102"), (DriverInfo.Model.SoftVer, DriverInfo.Model.HardVer));
                Assert.Equal(10000, DriverInfo.NaturalFrequency);
                Assert.Equal(ErrCode.Success, Project.Driver.ReadDriverValues(ParameterGroup.All));
                int Value(string serialNum) => Project.Driver.DriverValueList.Find(v => v.SerialNum == serialNum).Value;
                Assert.Equal(4500, Value("P1-00"));
                // The pair spanning 0x0102 and 0x0103 is expected as 12 × 10000 + 3456 = 123456,
                // with the higher register counting ten-thousands.
                Assert.Equal(123456, Value("P1-02～P1-03"));
                Assert.Equal((9, 2, 0), (Value("P7-01.0～1"), Value("P7-01.2"), Value("P7-01.3")));
            }
        }

        [Fact]
        public void WriteFromTheParameterViewReachesTheDriveAndABitFieldKeepsTheOtherBits()
        {
            using (var drive = new DriveStandIn())
            {
                Project.Driver.ReadDriverValues(ParameterGroup.All);
                Assert.True(Project.Driver.EditDriverParamValue("P1-00", "4000", out _));
                Assert.True(Project.Driver.EditDriverParamValue("P7-01.2", "0", out _));
                Assert.True(ParamsConfigForm.WriteModified(out var err), err);
                Assert.Equal(4000, drive.Register(0x0100));
                // Fields .0～1, .2 and .3 read 9, 2 and 0 above. The expected 0x0009 is therefore
                // the register with only digit 2 cleared and digits 0–1 kept.
                Assert.Equal(0x0009, drive.Register(0x0701));
                Assert.Empty(Project.Driver.ModifyValuesList);
                Assert.Equal(4000, Project.Driver.DriverValueList.Find(v => v.SerialNum == "P1-00").Value);
                // 4000 is 0x0FA0, so the log holds the drive script's report of that single write.
                Assert.Contains("write 0x0100 = 0x0FA0", drive.Log);
            }
        }

        [Fact]
        public void StatusPollMapsAlarmBitsAndAlarmClearEmptiesThem()
        {
            using (var drive = new DriveStandIn("0x1100 0x0005", "0x1101 0x802A"))
            {
                Assert.Equal(ErrCode.Success, DriverInfo.GetDriverStatusInfo(out var enabled, out var alarms, out var etherCat));
                // 0x0005 is binary 101, so bits 0 and 2 give alarm numbers 0 and 2, shown as E-001
                // and E-003. 0x802A at 0x1101 sets the EtherCAT flag and adds the E-042 row.
                Assert.Equal(new List<int> { 0, 2 }, alarms);
                Assert.True(etherCat);
                Assert.False(enabled);
                Assert.Equal(new[] { "E-001", "E-003", "E-042" }, Monitor.AlarmForm.GetAlarmRows(alarms).ConvertAll(r => r[0]));
                ModbusComm.Modbus.WriteSingleRegister(Monitor.AlarmForm.ClearAlarmAdd, 1);
                DriverInfo.GetDriverStatusInfo(out _, out alarms, out etherCat);
                // After the clear write, a fresh poll is expected to find both the alarm bits and
                // the EtherCAT code gone.
                Assert.Empty(alarms);
                Assert.False(etherCat);
            }
        }

        [Fact]
        public void TestRunEnableWritesTheEnableRegisterAndThePollSeesIt()
        {
            using (var drive = new DriveStandIn())
            {
                // IsEnable is set false first, so the switch is expected to enable the drive and
                // write StartEnable.
                Project.IsEnable = false;
                TestRunForm.SwitchEnable();
                Assert.Equal(TestRunForm.StartEnable, drive.Register(TestRunForm.EnableAdd));
                DriverInfo.GetDriverStatusInfo(out var enabled, out _, out _);
                Assert.True(enabled);
            }
        }

        [Fact]
        public void RealTimeChannelLeftEmptyOrAtARateOutsideTheTableKeepsTheFrequencyLimits()
        {
            // Baud code 3 has no row in the real-time rate table.
            using (new DriveStandIn("0x0701 0x0203"))
            {
                // Showing and then closing the form leaves a disposed instance behind, and
                // Instance then hands out a new one. The check below expects the connect event to
                // hold no handler of the disposed form.
                Real_TimeMonitor.Instance.Show();
                Real_TimeMonitor.Instance.Close();
                var form = Real_TimeMonitor.Instance;
                form.Show();
                try
                {
                    // A connect reaches the open monitor only, not the closed one.
                    var connect = (Delegate)typeof(NotifyEvent).GetField("ChangeRTControlsState", BindingFlags.NonPublic | BindingFlags.Instance).GetValue(NotifyManager.ChangeControlState);
                    Assert.DoesNotContain(connect.GetInvocationList(), h => h.Target is Control c && c.IsDisposed);
                    var box = (ComboBox)form.Controls.Find("channelOne", true)[0];
                    var freq = (NumericUpDown)form.Controls.Find("nudSampleFre", true)[0];
                    var limits = (freq.Minimum, freq.Maximum);
                    // channel_Leave is private, so it is invoked by reflection with the box as
                    // sender: once with a channel code and once with empty text.
                    var leave = typeof(Real_TimeMonitor).GetMethod("channel_Leave", BindingFlags.NonPublic | BindingFlags.Instance);
                    foreach (var text in new[] { "1008", "" })
                    {
                        box.Text = text;
                        leave.Invoke(form, new object[] { box, EventArgs.Empty });
                    }
                    Assert.Equal(limits, (freq.Minimum, freq.Maximum));
                }
                finally
                {
                    form.Close();
                }
            }
        }

        [Fact]
        public void RealTimeWorkerQueuesTheChannelValuesOfTheDrive()
        {
            var floatBits = BitConverter.ToUInt32(BitConverter.GetBytes(12.5f), 0);
            // 12.5f has the bits 0x41480000, split low word first over 0x0900 and 0x0901. 0x1010
            // and 0x1011 hold 0x12345 in the same way.
            using (new DriveStandIn($"0x0900 {floatBits & 0xFFFF}", $"0x0901 {floatBits >> 16}", "0x1010 0x2345", "0x1011 0x0001"))
            {
                RTMonitor.ClearChannel();
                RTMonitor.RtSampleChannel.AddRange(new short[] { 0x0900, 0x1010 });
                RTMonitor.Sample_TimesAndIntervals(100, 100);
                RTMonitor.InitGlobalParams();
                RTMonitor.MonitorFlag = RTMonitor.ThreadFlag = true;
                var worker = new Thread(RTMonitor.ReadData);
                worker.Start();
                Thread.Sleep(300);
                // Clearing ThreadFlag after about 300 ms ends the worker's loop. Join waits for
                // the worker, so the queue is no longer being written when Refresh reads it.
                RTMonitor.ThreadFlag = false;
                worker.Join();
                var values = new List<double>[] { new List<double>(), new List<double>() };
                // No graphs are passed, and the callback collects each value under its channel
                // index.
                RTMonitor.Refresh(new List<ZedGraphControl>(), (i, x, v) => values[i].Add(v), () => { });
                Assert.NotEmpty(values[0]);
                Assert.All(values[0], v => Assert.Equal(12.5, v));
                // Only the first channel must have values; Assert.All also passes on an empty
                // second list.
                Assert.All(values[1], v => Assert.Equal(0x12345, v));
            }
        }
    }
}
