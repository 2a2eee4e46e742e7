/*
 * Wraps a list of Config entries so XmlSerializer can save them as one XML document and load them
 * back.
 */
using System.Collections.Generic;
using System.Xml.Serialization;

namespace StepDriver.WaveformCurve
{
    /// <summary>
    /// The list starts empty rather than null, so callers can add entries without creating it
    /// first.
    /// </summary>
    public class SaveParaConfig
    {
        /// <summary>
        /// 配置文件
        /// </summary>
        [XmlArrayItem(typeof(StepDriver.Definition.Config))]
        public List<StepDriver.Definition.Config> SaveConfig = new List<StepDriver.Definition.Config>();
    }
}
