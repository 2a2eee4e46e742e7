/*
 * Tests the waveform-curve code at three points: splitting raw sample bytes into per-channel
 * values, the sample count SampleConfig writes to a simulated drive, and what the curve window
 * shows when it is opened offline from a project's saved sampling data. The last test sets shared
 * static state in Project and DriverInfo, so it resets the saved data when it is done.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using StepDriver.Definition;
using StepDriver.WaveformCurve;
using StepDriver.WaveformCurve.CurveAcquisition;
using Xunit;

namespace StepDriver.Tests
{
    public class CurveTests
    {
        [Fact]
        public void SampledBytesSplitBackIntoTheChannelValues()
        {
            // Samples interleaved in channel order, 4 bytes each, as the registers at 0x4000 hold them.
            var floats = new[] { 1.5f, -2.25f, 100f };
            var ints = new[] { 7, -300, 65536 };
            var bytes = Enumerable.Range(0, 3).SelectMany(n => BitConverter.GetBytes(floats[n]).Concat(BitConverter.GetBytes(ints[n]))).ToArray();
            // Each register packs two consecutive bytes, low byte first. For example, 1.5f is the
            // bytes 00 00 C0 3F, which give the registers 0x0000 and 0x3FC0.
            var registers = Enumerable.Range(0, bytes.Length / 2).Select(i => (ushort)(bytes[2 * i] | bytes[2 * i + 1] << 8)).ToArray();

            // Two channel codes give two result lists. The first is expected back as the floats
            // and the second as the ints, in sample order.
            var split = CurveInterface.SplitSamples(Utility.ShortArrayToByteArray(registers), new List<short> { 0x0123, 0x1008 });
            Assert.Equal(floats.Select(f => (double)f), split[0]);
            Assert.Equal(ints.Select(i => (double)i), split[1]);
        }

        [Fact]
        public void SavedSetupWritesItsCountCappedByTheBufferOfTheReportedChannels()
        {
            using (var drive = new DriveStandIn("0x1402 2"))
            {
                var config = new Config { SamplingMode = 1, SamplingFre = "1000", SamplingRatio = "1", TriggerCondition = 1, TriggerThreshold = "0" };
                config.ChannelConfig.AddRange(new short[16]);
                config.SamplingNum = "300";
                SampleConfig.WriteSample(config);
                Assert.Equal(300, drive.Register(0x0812));
                config.SamplingNum = "5000";
                SampleConfig.WriteSample(config);
                // A count of 300 is written unchanged. A count of 5000 is expected to be cut to
                // 16384 / 8 = 2048, with the seeded value 2 at 0x1402.
                Assert.Equal(16384 / 8, drive.Register(0x0812));
            }
        }

        [Fact]
        public void ProjectOpenedOfflineShowsItsSampleAndTriggerSettings()
        {
            Project.SerialPortState = false;
            DriverInfo.Model = new DriveModel { DriverType = "DP3C", SoftVer = "1210" };
            var data = new SampConfigAndData { SampMode = 3, SampFreq = "1000", SampTimes = "300", SampRatio = "2", TrigChannel = -32763, TrigThreshold = "5", TrigCondition = 65535 };
            data.SampData.Add(new List<double> { 1, 2 });
            data.ChannelConfig.Add(new List<int> { -32767 });
            data.ChannelColor.Add(new List<string> { "Red" });
            data.ChannelState.Add(new List<bool> { true });
            data.DisplayAxis.Add(new List<int> { 0 });
            Project.DriverData.SampData = data;
            var form = CurveInterface.Instance;
            form.Show();
            try
            {
                var controls = form.Controls.OfType<FlowLayoutPanel>().Single().Controls.Cast<Control>().ToList();
                // Each value control follows its label in the flow panel, so the label is found by
                // its translated text and the next control's text is returned. A label that is not
                // found gives index -1, and so the first control's text.
                string Shown(string label) => controls[controls.FindIndex(c => c.Text == Lang.Tr(label)) + 1].Text;
                Assert.Equal($"3-{Lang.Tr("条件触发")}", Shown("采样模式"));
                Assert.Equal("2", Shown("采样比"));
                Assert.Equal(Lang.Tr("速度指令(Rpm）"), Shown("触发通道"));
                Assert.Equal("5", Shown("触发阈值"));
                Assert.Equal(Lang.Tr("小于触发阈值"), Shown("触发条件"));
            }
            finally
            {
                form.Close();
                // Project.DriverData is static, so the saved data is replaced to keep these
                // settings out of later tests.
                Project.DriverData.SampData = new SampConfigAndData();
            }
        }
    }
}
