using System;
using System.Collections.Generic;
using System.Drawing;
using System.Xml.Serialization;

namespace StepDriver.Definition
{
    /// <summary>
    /// The flat form of the sampling settings; each channel list holds four slots per group.
    /// </summary>
    public class Config
    {
        /// <summary>
        /// 数据名字
        /// </summary>
        public string Name;

        /// <summary>
        /// 采样比
        /// </summary>
        public string SamplingRatio;

        /// <summary>
        /// 采样模式
        /// </summary>
        public int SamplingMode;

        /// <summary>
        /// 采样频率
        /// </summary>
        public string SamplingFre;

        /// <summary>
        /// 采样次数
        /// </summary>
        public string SamplingNum;

        /// <summary>
        /// 触发通道
        /// </summary>
        public short TriggerChannel;

        /// <summary>
        /// 触发阈值
        /// </summary>
        public string TriggerThreshold;

        /// <summary>
        /// 采样条件
        /// </summary>
        public int TriggerCondition;

        /// <summary>
        /// Each element is serialized as a string item in the XML array.
        /// </summary>
        [XmlArrayItem(typeof(string))]
        public List<string> SamplingChannal = new List<string>();

        [XmlArrayItem(typeof(string))]
        public List<string> ChannelColor = new List<string>();

        [XmlArrayItem(typeof(short))]
        public List<short> ChannelConfig = new List<short>();
    }

    /// <summary>
    /// Passed to listeners when a curve's pane, colour or visibility changes.
    /// </summary>
    public class CurveAttributes : EventArgs
    {
        /// <summary>
        /// 坐标系的索引
        /// </summary>
        public int PaneIndex { get; set; }

        /// <summary>
        /// 曲线的索引
        /// </summary>
        public int CurveIndex { get; set; }

        /// <summary>
        /// 每个采样通道的颜色
        /// </summary>
        public Color CurveColor { get; set; }

        /// <summary>
        /// 是否显示
        /// </summary>
        public bool ShowState { get; set; }

        /// <summary>
        /// 同坐标系displayindex是一样的，通道的索引
        /// </summary>
        public int DisplayIndex { get; set; }
    }
}
