/*
 * Runs realtime monitoring. A background loop reads each selected channel register over Modbus at
 * a paced rate and queues time-stamped value arrays. On the UI side, Refresh drains that queue,
 * passes each value to a caller-supplied callback and scrolls the X axis. The thread and the UI
 * share the Samples queue under a lock, the volatile MonitorFlag and ThreadFlag, and Clock.
 * Channel choices exist twice: RTMonitorConfig.RtSampleChannel keeps the four box positions, zeros
 * included, for the XML file, and RtSampleChannel keeps only the nonzero codes actually read.
 * Sample_TimesAndIntervals must come before InitGlobalParams, which takes the X range from the
 * window it sets.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using StepDriver.Definition;
using StepDriver.ModbusComm;
using ZedGraph;

namespace StepDriver.WaveformCurve.RealtimeMonitor
{
    /// <summary>
    /// 实时监控：按设定的频率读取各通道的当前值，并画到滚动的曲线上
    /// </summary>
    public static class RTMonitor
    {
        /// <summary>
        /// 采样频率表（按波特率和通道数）
        /// </summary>
        internal static RTMonitorFreq RtFreq = new RTMonitorFreq();

        /// <summary>
        /// 需要采样的通道（寄存器地址）
        /// </summary>
        internal static List<short> RtSampleChannel = new List<short>();

        /// <summary>
        /// ThreadFlag keeps the loop alive, while MonitorFlag only pauses reading. Both are
        /// volatile, so changes from the UI thread reach the loop.
        /// </summary>
        internal static volatile bool MonitorFlag;
        internal static volatile bool ThreadFlag;
        /// <summary>
        /// When set, each Y axis takes the colour of the first curve placed on it.
        /// </summary>
        internal static bool IsChangeYAxisColor;

        /// <summary>
        /// X range shared by every monitor graph, in seconds since Clock restarted.
        /// </summary>
        internal static double ScaleMin;
        internal static double ScaleMax;

        /// <summary>
        /// Reads per second across all channels, and the visible X span in seconds.
        /// </summary>
        private static int _sampFreq = 100;
        private static double _window = 5;
        private static readonly Stopwatch Clock = new Stopwatch();
        /// <summary>
        /// Producer–consumer buffer. The key is the cycle start in seconds, and the value holds one
        /// reading per channel.
        /// </summary>
        private static readonly Queue<KeyValuePair<double, double[]>> Samples = new Queue<KeyValuePair<double, double[]>>();

        private static readonly string HistoryPath = $"{Utility.AppPath}/RTMonitorConfig.xml";

        /// <summary>
        /// 保存到文件的监控设置
        /// </summary>
        public class HistoryConfig
        {
            public List<short> Channels = new List<short>();
            public List<string> Colors = new List<string>();
            public List<bool> Visible = new List<bool>();
            public string SampFreq;
            public string SampTimes;
        }

        /// <summary>
        /// 打开实时监控前的检查：读取采样频率表和历史设置
        /// </summary>
        internal static bool RTsample_timesintervals()
        {
            // Any exception is shown and yields false. Success also requires at least one
            // baud-rate entry.
            try
            {
                RtFreq.Read();
                ReadHistoryConfig();
                return RtFreq.BaudRates.Count > 0;
            }
            catch (Exception ex)
            {
                Utility.ShowErrMsg(ex.Message);
                return false;
            }
        }

        internal static void InitHistoryConfig()
        {
            // Writes the current settings once, so a settings file exists before it is read.
            if (!File.Exists(HistoryPath)) WriteHistoryConfig();
        }

        internal static void ReadHistoryConfig()
        {
            object obj = new HistoryConfig();
            // A file that cannot be read or does not hold exactly four channels leaves the current
            // settings unchanged.
            if (!XmlFile.Read(ref obj, HistoryPath) || !(obj is HistoryConfig config) || config.Channels.Count != 4) return;
            RTMonitorConfig.RtSampleChannel = config.Channels;
            RTMonitorConfig.ChannelColor = config.Colors.ConvertAll(ColorTranslator.FromHtml);
            RTMonitorConfig.ChannelVisible = config.Visible;
            RTMonitorConfig.SampFreq = config.SampFreq;
            RTMonitorConfig.SampTimes = config.SampTimes;
        }

        internal static void WriteHistoryConfig()
        {
            XmlFile.Write(new HistoryConfig
            {
                Channels = RTMonitorConfig.RtSampleChannel,
                Colors = RTMonitorConfig.ChannelColor.ConvertAll(ColorTranslator.ToHtml),
                Visible = RTMonitorConfig.ChannelVisible,
                SampFreq = RTMonitorConfig.SampFreq,
                SampTimes = RTMonitorConfig.SampTimes
            }, HistoryPath);
        }

        /// <summary>
        /// 通道框的通道值：名称取列表值，其余按十六进制输入
        /// </summary>
        internal static short ChannelCode(ComboBox box)
        {
            // A list name takes the code from the control's value. Other text is hex, so "1A"
            // gives 26 and "8000" becomes -32768 in the short cast. Non-hex text makes
            // Convert.ToInt32 throw FormatException.
            if (SampleConfig.FindNameInCombox(box)) return short.Parse(Utility.GetUiControl(box));
            return string.IsNullOrEmpty(box.Text) ? (short)0 : (short)Convert.ToInt32(box.Text, 16);
        }

        /// <summary>
        /// 记录一个通道框：四个通道框各占 RTMonitorConfig 的一个位置，非 0 的通道参与采样
        /// </summary>
        internal static void GetChannelConfigVal(ComboBox box)
        {
            var code = ChannelCode(box);
            // A full set of four starts a new set, so four calls in box order rebuild it.
            // RtSampleChannel is only appended to, so ClearChannel must come first.
            if (RTMonitorConfig.RtSampleChannel.Count == 4) RTMonitorConfig.RtSampleChannel.Clear();
            RTMonitorConfig.RtSampleChannel.Add(code);
            if (code != 0) RtSampleChannel.Add(code);
        }

        internal static void SetChannelVal(ComboBox box, int index)
        {
            // An index outside the recorded positions is ignored.
            if (index >= 0 && index < RTMonitorConfig.RtSampleChannel.Count)
                RTMonitorConfig.RtSampleChannel[index] = ChannelCode(box);
        }

        internal static void ClearChannel()
        {
            RtSampleChannel.Clear();
        }

        /// <summary>
        /// 采样频率（所有通道每秒读取的次数）和显示窗口
        /// </summary>
        internal static void Sample_TimesAndIntervals(int freq, int time)
        {
            _sampFreq = freq;
            // Window in seconds. At freq 100 and time 200, it is 5*200/100 = 10 s.
            _window = 5.0 * time / freq;
        }

        internal static void InitGlobalParams()
        {
            // Locked because the sampling thread may be enqueuing at the same moment.
            lock (Samples) Samples.Clear();
            ScaleMin = 0;
            // The axis starts at 0..window and stays there until samples pass the window's end.
            ScaleMax = _window;
            Clock.Restart();
        }

        /// <summary>
        /// 读取一个通道的当前值：通道值为 32 位值的寄存器地址（低字在前），高 4 位为数据类型
        /// </summary>
        internal static ErrCode ReadChannel(short channel, out double value)
        {
            value = 0;
            // Reads two registers (one 32-bit value) at the channel code cast to ushort.
            // ChannelValue receives the full code to pick the data type.
            var ec = Modbus.ReadHoldingRegisters((ushort)channel, 2, out ushort[] data);
            if (ec != ErrCode.Success) return ec;
            value = SampleConfig.ChannelValue(Utility.ShortArrayToByteArray(data), (ushort)channel);
            return ec;
        }

        /// <summary>
        /// 采样线程
        /// </summary>
        internal static void ReadData(object state)
        {
            while (ThreadFlag)
            {
                if (!MonitorFlag)
                {
                    Thread.Sleep(20);
                    continue;
                }
                // A snapshot, so the set of channels stays fixed for this cycle.
                var channels = RtSampleChannel.ToArray();
                var start = Clock.Elapsed.TotalSeconds;
                var values = new double[channels.Length];
                bool ok = true;
                // Stops at the first failed read and drops the whole cycle, so every queued array
                // holds one value per channel.
                for (int i = 0; i < channels.Length && ok; i++)
                {
                    ok = ReadChannel(channels[i], out values[i]) == ErrCode.Success;
                }
                if (ok)
                {
                    lock (Samples) Samples.Enqueue(new KeyValuePair<double, double[]>(start, values));
                }
                // Each channel read counts toward the frequency. Four channels at 100 give a 40 ms
                // cycle, so a 15 ms read sleeps 25 ms, and a slower read does not sleep.
                var wait = channels.Length * 1000.0 / _sampFreq - (Clock.Elapsed.TotalSeconds - start) * 1000;
                if (wait > 0) Thread.Sleep((int)wait);
            }
        }

        /// <summary>
        /// 每个采样通道一条曲线
        /// </summary>
        internal static void Init(ZedGraphControl graph, List<RollingPointPairList> lists, CurveAttr attr)
        {
            var pane = graph.GraphPane;
            pane.CurveList.Clear();
            lists.Clear();
            for (int i = 0; i < attr.Names.Count; i++)
            {
                // Keeps the newest 100000 points per curve, and older points are overwritten.
                var list = new RollingPointPairList(100000);
                lists.Add(list);
                var curve = pane.AddCurve(attr.Names[i], list, attr.Colors[i], SymbolType.None);
                curve.IsVisible = attr.Shown[i];
            }
            pane.XAxis.Title.Text = "/s";
            pane.XAxis.Title.IsVisible = true;
            RefreshYAxes(pane, attr.Names, attr.DisplayAxis, attr.Colors);
        }

        /// <summary>
        /// 把新采样的值画到曲线上并滚动 X 轴
        /// </summary>
        internal static void Refresh(List<ZedGraphControl> graphs, Action<int, double, double> addVals, Action refreshMath)
        {
            KeyValuePair<double, double[]>[] samples;
            lock (Samples)
            {
                // Copies and clears under the lock, then draws outside it, so the sampling thread
                // is not held up by drawing.
                samples = Samples.ToArray();
                Samples.Clear();
            }
            foreach (var sample in samples)
            {
                // Calls the callback as (channel index, time, value) for each reading.
                for (int i = 0; i < sample.Value.Length; i++) addVals(i, sample.Key, sample.Value[i]);
                // The window follows the newest sample. With a 5 s window, a sample at 7.2 s gives
                // a range of 2.2..7.2.
                if (sample.Key > ScaleMax)
                {
                    ScaleMax = sample.Key;
                    ScaleMin = ScaleMax - _window;
                }
            }
            graphs.ForEach(g =>
            {
                g.GraphPane.XAxis.Scale.Max = ScaleMax;
                g.GraphPane.XAxis.Scale.Min = ScaleMin;
            });
            refreshMath();
        }

        internal static void ZedGraphResetScale(ZedGraphControl graph, object state)
        {
            // The range is set first: setting a scale's Max turns its auto mode off, and AxisChange
            // then works out the ticks for the new range.
            SampleConfig.AdjustYAxisScaleRange(graph.GraphPane, true);
            graph.AxisChange();
            graph.Refresh();
        }

        /// <summary>
        /// 曲线放到所选的 Y 轴上，轴标题为其上的曲线名称
        /// </summary>
        internal static void RefreshYAxes(GraphPane pane, List<string> names, List<int> axes, List<Color> colors)
        {
            // Curve i goes on axis axes[i], and extra curves or axis entries are skipped.
            for (int i = 0; i < pane.CurveList.Count && i < axes.Count; i++)
            {
                pane.CurveList[i].YAxisIndex = axes[i];
            }
            for (int j = 0; j < pane.YAxisList.Count; j++)
            {
                var title = new List<string>();
                var color = Color.Black;
                for (int i = 0; i < axes.Count && i < names.Count; i++)
                {
                    if (axes[i] != j) continue;
                    // The axis colour comes from the first curve placed on it, or black when it
                    // has none.
                    if (title.Count == 0) color = colors[i];
                    title.Add(names[i]);
                }
                var axis = pane.YAxisList[j];
                // An axis with no curves is hidden, and its title lists its curves' names one per
                // line.
                axis.IsVisible = title.Count != 0;
                axis.Title.Text = string.Join("\n", title.ToArray());
                axis.Title.IsVisible = title.Count != 0;
                if (IsChangeYAxisColor)
                {
                    axis.Color = color;
                    axis.Scale.FontSpec.FontColor = color;
                    axis.Title.FontSpec.FontColor = color;
                }
            }
        }

        /// <summary>
        /// 监控时禁止缩放和平移，停止后允许
        /// </summary>
        internal static void EnableControlAttr(bool running, ZedGraphControl graph)
        {
            // Zoom, pan and point tooltips are turned off while running and turned back on when
            // stopped.
            graph.IsEnableZoom = !running;
            graph.IsEnableHPan = !running;
            graph.IsEnableVPan = !running;
            graph.IsShowPointValues = !running;
        }
    }
}
