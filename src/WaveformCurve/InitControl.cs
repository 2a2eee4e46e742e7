/*
 * Fills the combo boxes and buttons of the waveform sampling screen with fixed choices: sampling
 * channels, trigger modes and conditions, sample rates derived from the drive's base frequency,
 * saved configurations read from XML, and display axes. Every list is made of ItemStruct entries,
 * so Utility's control helpers read and set these boxes by item value rather than by index.
 */
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Windows.Forms;

namespace StepDriver.WaveformCurve
{
    internal class InitControl
    {
        /// <summary>
        /// Each channel's code is its item value. Remove64bitChannelVal parses the codes back from
        /// StrValue.
        /// </summary>
        internal static List<ItemStruct> ChannelConfig = new List<ItemStruct>()
        {
          new ItemStruct(Lang.Tr("不采样"),0),
          new ItemStruct(Lang.Tr("A相采样电流(mA)"),-32767),
          new ItemStruct(Lang.Tr("B相采样电流(mA)"),-32766),
          new ItemStruct(Lang.Tr("A相参考电流(mA)"),-32765),
          new ItemStruct(Lang.Tr("B相参考电流(mA)"),-32764),
          new ItemStruct(Lang.Tr("速度指令(Rpm）"),-32763),
          new ItemStruct(Lang.Tr("速度反馈(Rpm)"),-32762),
          new ItemStruct(Lang.Tr("母线电压(U)"),-32761),
          new ItemStruct(Lang.Tr("位置指令"),4104),
          new ItemStruct(Lang.Tr("位置反馈"),4105),
          new ItemStruct(Lang.Tr("位置偏差"),4112)
        };
        public static void InitAllCombox(List<ComboBox> data)
        {
            foreach (var item in data)
            {
                Utility.InitCombox(item, ChannelConfig);
            }
        }

        /// <summary>
        /// Replaces the box's items with just the channels whose data type SampleConfig reports as
        /// four bytes long.
        /// </summary>
        internal static void Remove64bitChannelVal(ComboBox box)
        {
            var channels = new List<ItemStruct>();
            ChannelConfig.ForEach(item =>
            {
                // Parsed as short and reinterpreted as ushort, so -32767 becomes 32769 before the
                // type lookup.
                ushort val = (ushort)short.Parse(item.StrValue);
                int len = SampleConfig.GetLengthByDataType(SampleConfig.GetDataTypeByChannelType(val));
                if (len == 4) channels.Add(item);
            });

            Utility.InitCombox(box, channels);
        }

        public static void InitSampMode(ComboBox box)
        {
            List<ItemStruct> res = new List<ItemStruct>()
            {
                new ItemStruct($"1-{Lang.Tr("手动触发")}",1),
                new ItemStruct($"2-{Lang.Tr("运动触发")}",2),
                new ItemStruct($"3-{Lang.Tr("条件触发")}",3),
                new ItemStruct($"4-{Lang.Tr("使能触发")}",4),
                new ItemStruct($"5-{Lang.Tr("错误触发")}",5)
            };
            Utility.InitCombox(box, res);
        }
        public static void InitSampleFre(ComboBox box)
        {
            List<ItemStruct> res = new List<ItemStruct>();
            // Adds one entry per divisor i of NaturalFrequency, shown as the resulting rate and
            // stored as the divisor; with 1000 the entries run 1000 (1), 500 (2), 250 (4), 200 (5)
            // down to 1 (1000).
            for (int i = 1; i <= DriverInfo.NaturalFrequency; i++)
            {
                if (DriverInfo.NaturalFrequency % i != 0) continue;
                int rate = DriverInfo.NaturalFrequency / i;
                res.Add(new ItemStruct(rate.ToString(), i));
            }
            Utility.InitCombox(box, res);

        }
        public static void InitColor(List<Button> data)
        {
            // Colours the buttons in groups of four, red, blue, green and black, with i moving
            // four per pass; the list length must be a multiple of four or indexing past the end
            // throws.
            for (int i = 0; i < data.Count; i++)
            {
                data[i].BackColor = Color.Red;
                data[i + 1].BackColor = Color.Blue;
                data[i + 2].BackColor = Color.Green;
                data[i + 3].BackColor = Color.Black;
                i += 3;
            }
        }
        public static void InitSaveConfig(ComboBox box)
        {
            // The file name combines drive type and software version, so each model and version
            // has its own saved configurations. If the file does not exist, the box is left as it
            // was.
            string path = $"{Application.StartupPath}/{DriverInfo.Model.DriverType}_{DriverInfo.Model.SoftVer}_Config.xml";
            // Typed as object so ReadFromXmlFile picks its serializer from the SaveParaConfig
            // runtime type.
            object o = new SaveParaConfig();
            if (!File.Exists(path)) return;
            Utility.ReadFromXmlFile(ref o, path);
            var saveConfig = o as SaveParaConfig;
            List<ItemStruct> tmpLst = new List<ItemStruct>();
            foreach (var item in saveConfig.SaveConfig)
            {
                // Only the name is copied; the item's value is left at its default.
                ItemStruct res = new ItemStruct()
                {
                    Name = item.Name,
                };
                tmpLst.Add(res);
            }
            Utility.InitCombox(box, tmpLst);
        }
        public static void InitDisplayAxis(List<ComboBox> datas)
        {
            ItemStruct[] axes = new ItemStruct[]{
                new ItemStruct("Axis1",0) ,
                new ItemStruct("Axis2",1) ,
                new ItemStruct("Axis3",2) ,
                new ItemStruct("Axis4",3)
            };
            foreach (var item in datas)
            {
                Utility.InitCombox(item, axes);
            }
            // Works in groups of four boxes like InitColor, selecting Axis1 to Axis4 in turn, so
            // the count must be a multiple of four.
            for (int i = 0; i < datas.Count; i++)
            {
                datas[i].SelectedIndex = 0;
                datas[i + 1].SelectedIndex = 1;
                datas[i + 2].SelectedIndex = 2;
                datas[i + 3].SelectedIndex = 3;
                i += 3;
            }
        }
        internal static void InitTriggerConditions(ComboBox box)
        {
            ItemStruct[] conditions = new ItemStruct[]
            {
                new ItemStruct(Lang.Tr("大于触发阈值"),1),
                new ItemStruct(Lang.Tr("小于触发阈值"),65535)
            };
            Utility.InitCombox(box, conditions);
        }
    }
}
