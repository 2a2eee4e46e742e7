/*
 * Defines the data written to and read from project, sampling and monitor files, plus small
 * EventArgs carriers. DriverPro.OpenFile reads a parameter set and an oscilloscope setup from two
 * named entries of one file. SampConfigAndData turns a stored setup into a Config, padding each
 * per-channel list to four. RealTimeDataSave appends sample records and rewrites its whole file.
 * RTMonitorConfig holds shared four-channel defaults, and RTMonitorFreq loads the sampling-rate
 * table through Project.ReadLib.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Drawing;

namespace StepDriver.Definition
{
    public class DriverPro
    {
        public ParameterSave Parameter;

        public SampConfigAndData SampData;

        public void OpenFile(string filepath)
        {
            // Each entry is read into a fresh object. The as casts leave Parameter or SampData
            // null if XmlFile.ReadZips replaces obj with an object of another type.
            object obj = new ParameterSave();
            XmlFile.ReadZips(ref obj, filepath, "Parameter.xml");
            Parameter = obj as ParameterSave;

            obj = new SampConfigAndData();
            XmlFile.ReadZips(ref obj, filepath, "SampData.xml");
            SampData = obj as SampConfigAndData;
        }
    }

    public class TabIndex : EventArgs
    {
        /// <summary>
        /// tab控件当前选中的
        /// </summary>
        public int Tabindex { get; set; }
    }

    public class SampConfigAndData : EventArgs
    {
        /// <summary>
        /// 示波器采样模式
        /// </summary>
        public int SampMode { get; set; }

        /// <summary>
        ///  示波器采样频率
        /// </summary>
        public string SampFreq { get; set; }

        /// <summary>
        /// 采样时间
        /// </summary>
        public string SampTimes { get; set; }

        /// <summary>
        /// The sampling ratio, passed on to Config as SamplingRatio.
        /// </summary>
        public string SampRatio { get; set; }

        /// <summary>
        /// 示波器触发通道
        /// </summary>
        public short TrigChannel { get; set; }

        /// <summary>
        /// 示波器触发阈值
        /// </summary>
        public string TrigThreshold { get; set; }

        /// <summary>
        /// 示波器触发条件
        /// </summary>
        public int TrigCondition { get; set; }

        /// <summary>
        /// 四个通道采样的数据
        /// </summary>
        public List<List<double>> SampData = new List<List<double>>();
        /// <summary>
        /// Each inner list covers up to four channels; TranToConfig flattens these lists, padding
        /// each one to four.
        /// </summary>
        public List<List<int>> ChannelConfig = new List<List<int>>();
        public List<List<string>> ChannelColor = new List<List<string>>();
        public List<List<bool>> ChannelState = new List<List<bool>>();
        public List<List<int>> DisplayAxis = new List<List<int>>();

        /// <summary>
        /// Returns true when the setup is incomplete, meaning the frequency, ratio or times is
        /// null, or the mode is 0.
        /// </summary>
        public bool CheckData()
        {
            return SampFreq == null || SampMode == 0 || SampRatio == null || SampTimes == null;
        }

        /// <summary>
        /// 数据范围，前四个默认
        /// </summary>
        /// <returns></returns>
        public Config TranToConfig(Config s)
        {

            // SamplingChannal is taken from s as the same list object, not a copy; the other
            // settings come from this instance.
            Config con = new Config
            {
                SamplingFre = this.SampFreq,
                SamplingNum = this.SampTimes,
                SamplingMode = this.SampMode,
                SamplingRatio = this.SampRatio,
                TriggerChannel = this.TrigChannel,
                TriggerThreshold = this.TrigThreshold,
                TriggerCondition = this.TrigCondition,
                SamplingChannal = s.SamplingChannal,
            };

            // Each inner color list is appended and then padded up to four with the HTML form of
            // Color.Transparent, so a list of 3 gains one entry. A list longer than four is
            // appended whole, which shifts the groups after it.
            this.ChannelColor.ForEach((item) =>
            {
                con.ChannelColor.AddRange(item);
                if (item.Count == 4)
                    return;
                for (int i = 0; i < 4 - item.Count; i++)
                {
                    con.ChannelColor.Add(ColorTranslator.ToHtml(Color.Transparent));
                }
            });
            // Applies the same padding to the channel configuration, using 0, after casting each
            // int to short.
            this.ChannelConfig.ForEach((item) =>
            {
                con.ChannelConfig.AddRange(item.ConvertAll(val => (short)val));
                if (item.Count == 4)
                    return;
                for (int i = 0; i < 4 - item.Count; i++)
                {
                    con.ChannelConfig.Add(0);
                }
            });
            return con;
        }
    }

    /// <summary>
    /// Written by SaveParams through XmlFile.Write and read back by DriverPro.OpenFile.
    /// </summary>
    [Serializable]
    public class ParameterSave
    {
        public DriveModel Model;
        public List<DriverVal> DriverVals;
    }

    //波特率最小值和最大值设定
    public class BaundRate
    {
        public int BaundRateNum { get; set; }
        public string BaundRateStr { get; set; }

        /// <summary>
        /// 存放通道数和最大频率的表
        /// </summary>
        public List<Info> Infos = new List<Info>();
    }

    public class ControlEnableState : EventArgs
    {
        public bool EnableState { get; set; }
        public ControlEnableState(bool state)
        {
            EnableState = state;
        }
    }

    /// <summary>
    /// 曲线属性类，此类对象在保存显示模板时保存入文件
    /// </summary>
    public class CurveAttr
    {
        /// <summary>
        /// 每条曲线的颜色
        /// </summary>
        public readonly List<Color> Colors = new List<Color>();

        /// <summary>
        /// 对应的曲线是否可见，为在曲线比较里判断所有曲线对象都不显示时清空最大和最小光标位置值，进而更新控件禁用状态
        /// </summary>
        public readonly List<bool> Shown = new List<bool>();

        /// <summary>
        /// 对应的曲线的显示划分编号
        /// </summary>
        public readonly List<int> DisplayAxis = new List<int>();

        /// <summary>
        /// 对应的曲线的名称
        /// </summary>
        public readonly List<string> Names = new List<string>();
    }

    /// <summary>
    /// 采样频率和通道个数以及采样周期
    /// </summary>
    public class Info
    {
        /// <summary>
        /// A channel count together with the lowest and highest sampling frequency allowed for it.
        /// </summary>
        public int ChannelNum { get; set; }
        public int FreqMin { get; set; }
        public int FreqMax { get; set; }
    }

    /// <summary>
    /// 采样得到的所有数据
    /// </summary>
    public class RealTimeDatas
    {
        /// <summary>
        /// 采样频率
        /// </summary>
        public decimal sampFreq { get; set; }

        /// <summary>
        /// 采样周期
        /// </summary>
        public decimal times { get; set; }

        /// <summary>
        ///  小时
        /// </summary>
        public int hour { get; set; }

        /// <summary>
        /// 分钟
        /// </summary>
        public int min { get; set; }

        /// <summary>
        /// 秒
        /// </summary>
        public int sec { get; set; }

        /// <summary>
        /// 采样日期
        /// </summary>
        public string today { get; set; }

        /// <summary>
        /// 通道的描述
        /// </summary>
        public List<string> ChannelSet = new List<string>();

        /// <summary>
        /// //四个通道的采样数据
        /// </summary>
        public List<List<double>> SampData = new List<List<double>>();
    }

    public class RealTimeDataSave
    {
        /// <summary>
        /// 存放采样数据
        /// </summary>
        public List<RealTimeDatas> saveSampData = new List<RealTimeDatas>();

        /// <summary>
        /// Because obj is passed by ref, XmlFile.Read may replace it. The record list is taken from
        /// obj so this instance holds the loaded records either way.
        /// </summary>
        public void ReadSampDatas(string filepath)
        {
            object obj = this;
            XmlFile.Read(ref obj, filepath);
            this.saveSampData = (obj as RealTimeDataSave).saveSampData;
        }

        /// <summary>
        /// Appends to the in-memory list and rewrites the file from it after deleting the old file.
        /// Records already in the file survive only if ReadSampDatas loaded them first.
        /// </summary>
        public void SaveSampData(RealTimeDatas version, string filepath)
        {
            this.saveSampData.Add(version);
            if (File.Exists(filepath))
                File.Delete(filepath);
            XmlFile.Write(this, filepath);
        }
    }

    /// <summary>
    /// Each static list starts with four entries, one per sampling channel, and is shared across
    /// the application.
    /// </summary>
    public class RTMonitorConfig
    {
        /// <summary>
        /// 示波器采样通道
        /// </summary>
        public static List<short> RtSampleChannel = new List<short> { 0, 0, 0, 0 };

        /// <summary>
        /// 每个采样通道的颜色
        /// </summary>
        public static List<Color> ChannelColor = new List<Color> { Color.Red, Color.Blue, Color.Green, Color.Black };

        /// <summary>
        /// 采样通道是否可见
        /// </summary>
        public static List<bool> ChannelVisible = new List<bool> { true, true, true, true };

        /// <summary>
        /// 采样频率
        /// </summary>
        public static string SampFreq = "100";

        /// <summary>
        /// 采样次数
        /// </summary>
        public static string SampTimes = "100";
    }

    public class RTMonitorFreq
    {
        public List<BaundRate> BaudRates = new List<BaundRate>();

        /// <summary>
        /// 读取采样频率
        /// </summary>
        public void Read()
        {
            // BaudRates is copied from obj after Project.ReadLib fills or replaces it, following
            // the same ref pattern as ReadSampDatas.
            object obj = this;
            Project.ReadLib(ref obj, "RTSampFreq.xml"); // 必须用这个路径， 驱动器目录下面有一个 RTSampFreq.xml 用来驱动器下载
            this.BaudRates = (obj as RTMonitorFreq).BaudRates;
        }
    }
}
