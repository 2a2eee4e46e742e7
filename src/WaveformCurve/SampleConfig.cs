/*
 * Keeps a waveform-sampling setup in step between the UI, a shared Config and the drive over
 * Modbus, and decodes and plots what the drive samples. Channel, trigger and sampling choices made
 * in combo boxes become register values and are written to P8-xx parameters. When a write
 * succeeds, the value goes into Project.Driver and ReadWriteRefresh is notified. RefreshSaveConfig
 * copies those parameters from the local model back into SaveConfig, and SaveToFile stores
 * SaveConfig in a named XML list. Bytes returned by ReadData are decoded by channel type and
 * rescaled by ConvertSampleData, and the ZedGraph helpers set each Y axis's visibility, title and
 * range from its curves.
 */
using StepDriver.Definition;
using StepDriver.ModbusComm;
using StepDriver.WaveformCurve.CurveAcquisition;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.Drawing;
using System.IO;
using ZedGraph;

namespace StepDriver.WaveformCurve
{
    public static class SampleConfig
    {
        /// <summary>
        /// Shared setup that the methods below compare against and update. SetChannel checks its
        /// channel names and trigger channel, WriteSample and RefreshSaveConfig overwrite it, and
        /// SaveToFile stores it under its Name.
        /// </summary>
        public static Config SaveConfig = new Config();
        public static bool InitSampConfig = false;

        /// <summary>
        /// Sample buffer size in bytes (16384). MaxTimesByChannel divides it by the bytes each
        /// sample takes.
        /// </summary>
        private static readonly int MaxBuf = 1024 * 16;

        public static List<List<double>> DataSampled;

        /// <summary>
        /// Number of bytes ReadData fetches. A value of 0 makes ReadData return null without a
        /// read.
        /// </summary>
        public static int SampMaxNumber = 0;

        /// <summary>
        /// Writes the channel picked in box to P8-&lt;index&gt;, but only when the text differs
        /// from the saved name for that slot. Nothing is done while the serial port is closed.
        /// </summary>
        public static void SetChannel(ComboBox box, int index)
        {
            if (!Project.SerialPortState)
                return;
            // The text is compared with the saved name, not with a number. SamplingChannal must
            // therefore hold the same text the box shows, which is what RefreshChannelInfo stores.
            if (box.Text != SaveConfig.SamplingChannal[index])
            {
                try
                {
                    // All four HasChart flags are cleared before the write is tried, so they stay
                    // cleared even when the write fails.
                    CurveInterface.Instance.HasChart = new[] { false, false, false, false };
                    if (!string.IsNullOrEmpty(box.Text))
                    {
                        var writeval = ChannelConfigVal(box);
                        // On success the value is kept as a short, so a code above 0x7FFF turns
                        // negative: 0x8001 (32769) is stored as -32767.
                        var res = SamplingChannel(writeval, ChannelParaData(box, index));
                        if (res == ErrCode.Success)
                            SaveConfig.ChannelConfig[index] = (short)writeval;
                        else
                            Utility.ShowInfoMsg(Lang.Tr("通道配置错误，请重新配置"));
                    }
                    else
                        Utility.ShowInfoMsg(Lang.Tr("设定值不能为空，请重新设置！"));
                }
                finally
                {
                    // The finally block reads the parameter back even after a failed write or a
                    // parse exception from ChannelConfigVal. The local model then holds what the
                    // drive really has, and any exception still propagates after the read.
                    var acqPara = ChannelParaData(box, index);
                    DriverVal val;
                    var res = Modbus.SingleRead(acqPara, out val);
                    if (res == ErrCode.Success)
                    {
                        Project.Driver.Update(val);
                        NotifyManager.ReadWriteRefresh.Notify(null, null);
                    }
                }
            }
        }

        /// <summary>
        /// Trigger-channel version of the indexed overload. It writes P8-19 and compares the
        /// numeric value with SaveConfig.TriggerChannel instead of comparing names.
        /// </summary>
        public static void SetChannel(ComboBox box)
        {
            if (!Project.SerialPortState)
                return;
            try
            {
                if (!string.IsNullOrEmpty(box.Text))
                {
                    var writeval = ChannelConfigVal(box);
                    // This return is inside the try block, so the finally read of P8-19 still runs
                    // even when nothing was written.
                    if (writeval == SaveConfig.TriggerChannel)
                        return;
                    CurveInterface.Instance.HasChart = new[] { false, false, false, false };
                    var res = SamplingChannel(writeval, Project.Driver.ParameterList.GetDriverParam("P8-19"));
                    if (res == ErrCode.Success)
                        SaveConfig.TriggerChannel = (short)writeval;
                    else
                        Utility.ShowInfoMsg(Lang.Tr("设定值不能为空，请重新设置！"));
                }
                else
                    Utility.ShowInfoMsg(Lang.Tr("设定值不能为空，请重新设置！"));
            }
            finally
            {
                // P8-19 is read back whatever the outcome, in the same way as the indexed
                // overload.
                var acqPara = Project.Driver.ParameterList.GetDriverParam("P8-19");
                DriverVal val;
                var res = Modbus.SingleRead(acqPara, out val);
                if (res == ErrCode.Success)
                {
                    Project.Driver.Update(val);
                    NotifyManager.ReadWriteRefresh.Notify(null, null);
                }
            }
        }

        /// <summary>
        /// The index is formatted as two digits, so index 3 looks up "P8-03". Indexes 0 to 15 give
        /// the sixteen channel slots that WriteSample fills.
        /// </summary>
        public static DriverParam ChannelParaData(ComboBox box, int index)
        {
            var key = string.Format("P8-{0:D2}", index);
            return Project.Driver.ParameterList.GetDriverParam(key);
        }

        /// <summary>
        /// Writes the raw value to the parameter's Modbus address and, on success, records it
        /// locally under the parameter's serial number. The error code is returned so each caller
        /// can choose its own message.
        /// </summary>
        internal static ErrCode SamplingChannel(ushort writeVal, DriverParam data)
        {
            var ecode = Modbus.WriteSingleRegister(data.ModbusAddress, writeVal);
            if (ecode == ErrCode.Success)
                Project.Driver.Update(new DriverVal(data.SerialNum, writeVal));
            return ecode;
        }

        /// <summary>
        /// True when the box text equals the Name of one of its items, meaning a listed entry was
        /// chosen rather than a code typed in. Every item must be an ItemStruct, or the cast in
        /// foreach throws.
        /// </summary>
        public static bool FindNameInCombox(ComboBox comb)
        {
            foreach (ItemStruct t in comb.Items)
            {
                if (t.Name == comb.Text)
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// Matches by value, comparing both sides as strings: a short of -769 matches an item whose
        /// Value prints as "-769".
        /// </summary>
        private static bool FindNameInCombox(ComboBox comb, short value)
        {
            foreach (ItemStruct t in comb.Items)
            {
                if (value.ToString() == t.Value.ToString())
                {
                    return true;
                }
            }
            return false;
        }

        /// <summary>
        /// A listed entry is parsed as decimal from what Utility.GetUiControl returns, and anything
        /// else is parsed as typed hex. The int is then cut to 16 bits, so "-769" becomes 64767
        /// (0xFD03).
        /// </summary>
        internal static ushort ChannelConfigVal(ComboBox box)
        {
            try
            {
                if (FindNameInCombox(box))
                {
                    var str = Utility.GetUiControl(box);
                    return (ushort)int.Parse(str);
                }
                else
                {
                    // Typed text is read as hex: "8001" gives 32769, and "1A02" gives 6658.
                    return (ushort)int.Parse(box.Text, System.Globalization.NumberStyles.HexNumber);
                }
            }
            catch (Exception e)
            {
                // The failure is logged and rethrown, so callers still run their finally read
                // before the exception leaves them.
                Console.WriteLine(e);
                throw;
            }
        }

        /// <summary>
        /// Appends one channel's settings to the lists for setup number index. A new set of four
        /// sub-lists is created when channel has fewer than index+1 entries. Only one set is added
        /// and only channel.Count is checked, so index may be at most channel.Count, and the four
        /// outer lists must grow together.
        /// </summary>
        public static void JudgeSave(List<List<int>> channel, List<List<bool>> display,
            List<List<string>> color, List<List<int>> displayAxis, int index,
            ComboBox channelBox, Button colorButton, CheckBox showBox, ComboBox axisBox)
        {
            if (channel.Count < index + 1)
            {
                channel.Add(new List<int>());
                color.Add(new List<string>());
                display.Add(new List<bool>());
                displayAxis.Add(new List<int>());
            }
            // Each helper appends only when IsChannelSet holds, so entry k of the color, channel,
            // display and axis lists all describe the same channel.
            JudgeSave_Color(color[index], channelBox, colorButton);
            JudgeSave_Channel(channel[index], channelBox);
            JudgeSave_Display(display[index], channelBox, showBox);
            JudgeSave_DisplayAxis(displayAxis[index], channelBox, axisBox);
        }

        /// <summary>
        /// An empty channel (an item of value 0, or typed text "0") is not sampled. This keeps
        /// the color, display and axis lists aligned with the entries written by
        /// JudgeSave_Channel.
        /// </summary>
        internal static bool IsChannelSet(ComboBox box)
        {
            // Cases: a listed item with value 0 gives false, typed "0" gives false, any other
            // listed item gives true, and any other typed text gives true.
            var named = FindNameInCombox(box);
            return (named || box.Text != "0") &&
                   !(named && Utility.GetCombBoxItemValue(box, box.Text) == 0);
        }

        private static void JudgeSave_Color(ICollection<string> value, ComboBox channelBox, Button colorButton)
        {
            // The color is stored as ColorTranslator's HTML text: a known color's name, or a form
            // such as "#FF8000" for an unnamed one.
            if (IsChannelSet(channelBox))
                value.Add(ColorTranslator.ToHtml(colorButton.BackColor));
        }

        private static void JudgeSave_Channel(ICollection<int> value, ComboBox channelBox)
        {
            // Uses the same two conditions as IsChannelSet: a listed item adds its item value, and
            // typed text adds its hex value ("8005" adds 32773).
            var named = FindNameInCombox(channelBox);
            if (named && Utility.GetCombBoxItemValue(channelBox, channelBox.Text) != 0)
            {
                value.Add(Utility.GetCombBoxItemValue(channelBox, channelBox.Text));
            }
            if (!named && channelBox.Text != "0")
            {
                value.Add(Convert.ToInt32(channelBox.Text, 16));
            }
        }

        private static void JudgeSave_Display(ICollection<bool> value, ComboBox channelBox, CheckBox showBox)
        {
            if (IsChannelSet(channelBox)) value.Add(showBox.Checked);
        }

        private static void JudgeSave_DisplayAxis(ICollection<int> value, ComboBox channelBox, ComboBox axisBox)
        {
            // What is stored is the axis box's item value, the code that SetCurveYAxisAttr later
            // turns into an axis side and index.
            if (IsChannelSet(channelBox)) value.Add(Utility.GetCombBoxItemValue(axisBox, axisBox.Text));
        }

        /// <summary>
        /// Turns each saved setup's channel codes into display names. When items is null, a copy of
        /// InitControl.ChannelConfig is used instead.
        /// </summary>
        public static List<List<string>> ChannelConfig_Name(List<List<int>> val,
            List<ItemStruct> items)
        {
            var channelconfigitems = new List<ItemStruct>(InitControl.ChannelConfig);
            var names = new List<List<string>>();
            val.ForEach(item => names.Add(ChannelConfig_Name(item, items ?? channelconfigitems)));
            return names;
        }

        /// <summary>
        /// Three negative codes get fixed virtual-channel names, and all other codes are looked up
        /// by value in items. A negative code that is neither virtual nor listed adds nothing, so
        /// the result can be shorter than val.
        /// </summary>
        private static List<string> ChannelConfig_Name(List<int> val,
            List<ItemStruct> items)
        {
            var names = new List<string>();
            foreach (var code in val)
            {
                if (code == -770)
                {
                    names.Add(Lang.Tr("速度反馈（虚拟通道RPM）"));
                }

                if (code == -769)
                {
                    names.Add(Lang.Tr("速度指令（虚拟通道RPM）"));
                }

                if (code == -0x0002)
                {
                    names.Add(Lang.Tr("加速度（虚拟通道RPM/ms）"));
                }

                // searched counts the items visited, so the hex fallback below runs only after the
                // last item has failed to match.
                var searched = 0;
                foreach (var item in items)
                {
                    searched++;
                    if (item.Value.ToString() == code.ToString())
                    {
                        names.Add(item.Name);
                        break;
                    }
                    // Only positive, unlisted codes fall back to four upper-case hex digits: 6658
                    // gives "1A02". When items is empty, this loop adds nothing.
                    if (searched == items.Count && code > 0)
                    {
                        names.Add(code.ToString("X4"));
                    }
                }
            }
            return names;
        }

        /// <summary>
        /// Shows or hides the three virtual channels in every box. Each one appears when at least
        /// one configured channel value is in its list, and is removed from all boxes when none is.
        /// </summary>
        public static void ResetChannel(List<ComboBox> channel, List<short> channelVal)
        {
            var velocity_inst = new ItemStruct(Lang.Tr("速度指令（虚拟通道RPM）"),
                Convert.ToString(-769));
            var velocity_feedb = new ItemStruct(Lang.Tr("速度反馈（虚拟通道RPM）"),
                Convert.ToString(-770));
            var acceleration = new ItemStruct(Lang.Tr("加速度（虚拟通道RPM/ms）"),
                Convert.ToString(-0x0002));
            List<short> posinst = new List<short>
            {
                17409,
                17410,
                5684,
                1604
            };
            List<short> posfeedb = new List<short>
            {
                17412,
                17490
            };
            List<short> speedfeed = new List<short>
            {
                29442,
                770
            };
            // For example, a channelVal containing 770 adds the acceleration entry to every box,
            // and one without any of the listed speed values removes it.
            if (channelVal.Exists(item => posinst.Contains(item)))
                AddChannelItem(channel, velocity_inst);
            else
                RemoveChannelItem(channel, velocity_inst);
            if (channelVal.Exists(item => posfeedb.Contains(item)))
                AddChannelItem(channel, velocity_feedb);
            else
                RemoveChannelItem(channel, velocity_feedb);
            if (channelVal.Exists(item => speedfeed.Contains(item)))
                AddChannelItem(channel, acceleration);
            else
                RemoveChannelItem(channel, acceleration);
        }

        /// <summary>
        /// Boxes that already hold the item are skipped, so repeated calls never add duplicates.
        /// </summary>
        private static void AddChannelItem(List<ComboBox> channel, ItemStruct item)
        {
            channel.ForEach(box =>
            {
                if (!box.Items.Contains(item))
                {
                    box.Items.Add(item);
                }
            });
        }

        private static void RemoveChannelItem(List<ComboBox> channel, ItemStruct item)
        {
            channel.ForEach(box =>
            {
                if (box.Items.Contains(item))
                {
                    box.Items.Remove(item);
                }
            });
        }

        /// <summary>
        /// Parses the control's value as an int and writes it to P8-16. A non-numeric value throws
        /// before anything is written.
        /// </summary>
        public static void SamplingMode(Control c)
        {
            if (!Project.SerialPortState)
                return;
            ParaWriteUpData(new DriverVal("P8-16", int.Parse(Utility.GetUiControl(c))));
        }

        /// <summary>
        /// Writes the ratio to P8-23 through ParaWriteUpData, which reports any failure itself.
        /// </summary>
        public static void SamplingRatio(int num)
        {
            if (!Project.SerialPortState)
                return;
            ParaWriteUpData(new DriverVal("P8-23", num));
        }

        /// <summary>
        /// Writes the sample count to P8-18 as given, without the MaxTimesByChannel cap that
        /// WriteSample applies.
        /// </summary>
        public static void SamplingNumber(int num)
        {
            if (!Project.SerialPortState)
                return;
            ParaWriteUpData(new DriverVal("P8-18", num));
        }

        /// <summary>
        /// Writes the trigger condition code to P8-22.
        /// </summary>
        internal static void TriggeringConditions(int val)
        {
            if (!Project.SerialPortState)
                return;
            ParaWriteUpData(new DriverVal("P8-22", val));
        }

        internal static void TriggerThreshold(string val)
        {
            if (!Project.SerialPortState)
                return;
            // Uses the saved trigger channel, so the threshold is scaled and encoded for that
            // channel's data type.
            TriggerThreshold((ushort)SaveConfig.TriggerChannel, val);
        }

        /// <summary>
        /// The encoded threshold is split into two 16-bit words: the low word goes to P8-20 and the
        /// high word to P8-21. This path does not check the serial port state.
        /// </summary>
        internal static void TriggerThreshold(ushort channel, string val)
        {
            var triggerThreshold = GetTriggerThreshold(channel, val);
            ParaWriteUpData(new DriverVal("P8-20", triggerThreshold[0]));
            ParaWriteUpData(new DriverVal("P8-21", triggerThreshold[1]));
        }

        /// <summary>
        /// The channel count is read from the drive on every call. Text that is not a number comes
        /// back unchanged through the catch.
        /// </summary>
        public static string MaxTimesByChannel(string num)
        {
            var count = string.Empty;
            try
            {
                // Each sampled channel uses four bytes, so the 16384-byte buffer is divided by
                // channels*4, and the requested count is capped there. With 2 channels the limit
                // is 16384/8, which is 2048. When the drive reports 0 channels, the cap is 4096.
                var bytesPerSample = GetSampleChannel() * 4;
                if (bytesPerSample == 0)
                {
                    count = Convert.ToInt32(num) > MaxBuf / 4
                        ? (MaxBuf / 4).ToString()
                        : num;
                }
                else
                {
                    count = Math.Min(Convert.ToInt32(num), MaxBuf / bytesPerSample).ToString();
                }
            }
            catch
            {
                // For example, "abc" is returned as "abc", and a later Convert.ToInt32 on it, as
                // in WriteSample, throws there.
                count = num;
            }
            return count;
        }

        /// <summary>
        /// The drive stores a divider of the base rate. If NaturalFrequency were 10000, asking for
        /// 3000 would write 3 by integer division. Asking for "0" throws DivideByZeroException.
        /// </summary>
        public static void SamplingFrequency(string str)
        {
            if (!Project.SerialPortState)
                return;
            ParaWriteUpData(new DriverVal("P8-17", DriverInfo.NaturalFrequency /
                                                                   int.Parse(str)));
        }

        /// <summary>
        /// Returns the frequency the integer divider really gives. If NaturalFrequency were 10000,
        /// then 3000 gives divider 3 and the result "3333", while 2500 gives divider 4 and comes
        /// back as "2500". A request above NaturalFrequency gives divider 0, and the second
        /// division then throws.
        /// </summary>
        public static string CheckFre(string str)
        {
            var value = DriverInfo.NaturalFrequency / int.Parse(str);
            var corFre = DriverInfo.NaturalFrequency / value;
            return int.Parse(str) == corFre ? str : corFre.ToString();
        }

        /// <summary>
        /// Common single-parameter write. On success the value goes into the local model and a
        /// refresh is announced, and on failure the error is shown. Callers get no result back.
        /// </summary>
        private static void ParaWriteUpData(DriverVal data)
        {
            string errmsg;
            if (Modbus.SingleWrite(data, out errmsg))
            {
                Project.Driver.Update(data);
                NotifyManager.ReadWriteRefresh.Notify(null, null);
            }
            else
            {
                Utility.ShowErrMsg(errmsg);
            }
        }

        /// <summary>
        /// Writes 0 and then 1 to register 0x2104, in that order. The serial port state is not
        /// checked, and neither write's result is used.
        /// </summary>
        public static void SampleReset()
        {
            Modbus.WriteSingleRegister(0x2104, 0);
            Modbus.WriteSingleRegister(0x2104, 1);
        }

        public static void TrigManualMode()
        {
            if (!Project.SerialPortState)
                return;
            // Writes 1 to register 0x2103.
            Modbus.WriteSingleRegister(0x2103, 1);
        }

        /// <summary>
        /// Sends a whole setup as one block of 24 values, P8-00 to P8-23. config.ChannelConfig must
        /// hold at least 16 entries, and SamplingFre and SamplingRatio must parse as numbers.
        /// </summary>
        public static void WriteSample(Config config)
        {
            var driverVal = new List<DriverVal>();
            for (var i = 0x00; i < 16; i++)
            {
                driverVal.Add(new DriverVal(string.Format("P8-{0:D2}", i),
                    (ushort)config.ChannelConfig[i]));
            }

            driverVal.Add(new DriverVal("P8-16", config.SamplingMode));
            driverVal.Add(new DriverVal("P8-17", DriverInfo.NaturalFrequency /
                                                                  int.Parse(config.SamplingFre)));
            // The cap uses the channel count the drive reports now, which is read before this
            // write's new channel settings reach it.
            driverVal.Add(new DriverVal("P8-18", Convert.ToInt32(MaxTimesByChannel(config.SamplingNum))));
            driverVal.Add(new DriverVal("P8-19", config.TriggerChannel));
            if (string.IsNullOrEmpty(config.TriggerThreshold))
            {
                // An empty threshold is written back into config as "0" before the write is tried,
                // so config keeps "0" even if the write fails.
                config.TriggerThreshold = "0";
            }
            var triggerThreshold = GetTriggerThreshold((ushort)config.TriggerChannel, config.TriggerThreshold);
            driverVal.Add(new DriverVal("P8-20", triggerThreshold[0]));
            driverVal.Add(new DriverVal("P8-21", triggerThreshold[1]));
            driverVal.Add(new DriverVal("P8-22", config.TriggerCondition));
            driverVal.Add(new DriverVal("P8-23", Convert.ToInt32(config.SamplingRatio)));
            string errmsg;
            // The whole setup goes out in one write, and the local model is only updated when the
            // write succeeds. A failed write changes nothing locally and shows its error.
            if (Modbus.MultipleWrite(driverVal, out errmsg))
            {
                driverVal.ForEach(Project.Driver.Update);
                SaveConfig.ChannelConfig = config.ChannelConfig;
                NotifyManager.ReadWriteRefresh.Notify(null, null);
            }
            else Utility.ShowErrMsg(errmsg);
        }

        /// <summary>
        /// A threshold that does not parse falls back to the saved threshold, which throws if it is
        /// not a number either. The value is scaled for writing, encoded by channel type, and its
        /// first four bytes become two shorts. For 8-byte types only those low four bytes are kept.
        /// </summary>
        internal static short[] GetTriggerThreshold(ushort channel, string val)
        {
            float x;
            if (!float.TryParse(val, out x))
            {
                x = float.Parse(SaveConfig.TriggerThreshold);
            }
            var triggerTh = ConvertSampleData(x, channel, true);
            var bytes = GetByteVals(triggerTh, GetDataTypeByChannelType(channel));
            // Example on a little-endian machine: channel 0x8005 with "120" is scaled to 2, IQ20
            // encodes it as 0x00200000, and the result is {0, 32}.
            return new[] { BitConverter.ToInt16(bytes, 0), BitConverter.ToInt16(bytes, 2) };
        }

        /// <summary>
        /// Merges SaveConfig into the XML list at path str by Name. A setup with an existing name
        /// keeps its place, and a new name goes to the front, so the list runs newest first. A
        /// missing file starts a new list holding only this setup.
        /// </summary>
        public static void SaveToFile(string str)
        {
            var xmlsave = new SaveParaConfig();

            object o = new SaveParaConfig();
            if (File.Exists(str))
            {
                Utility.ReadFromXmlFile(ref o, str);
                xmlsave = o as SaveParaConfig;

                // The file keeps at most 20 setups. When it is full, the oldest one (the last) is
                // dropped before a setup of a new name is added.
                if (xmlsave != null && xmlsave.SaveConfig.Count == 20 && !xmlsave.SaveConfig.Exists(c => c.Name == SaveConfig.Name))
                {
                    xmlsave.SaveConfig.RemoveAt(xmlsave.SaveConfig.Count - 1);
                }

                // The first entry with a matching name is replaced where it stands and the file is
                // written at once. Only when no name matches is the setup inserted at the front.
                for (var i = 0; i < xmlsave.SaveConfig.Count; i++)
                {
                    if (xmlsave.SaveConfig[i].Name != SaveConfig.Name) continue;
                    xmlsave.SaveConfig.RemoveAt(i);
                    xmlsave.SaveConfig.Insert(i, SaveConfig);
                    Utility.WriteToXmlFile(xmlsave, str);
                    return;
                }
                xmlsave.SaveConfig.Insert(0, SaveConfig);
                Utility.WriteToXmlFile(xmlsave, str);
            }
            else
            {
                xmlsave.SaveConfig.Insert(0, SaveConfig);
                Utility.WriteToXmlFile(xmlsave, str);
            }
        }

        /// <summary>
        /// Puts item at the top of the box. If it is already there, the user is asked whether to
        /// overwrite; any answer but OK returns false and leaves the box unchanged. Otherwise the
        /// item is moved to the front and true is returned.
        /// </summary>
        public static bool IsSameName(ComboBox box, ItemStruct item)
        {
            if (box.Items.Contains(item))
            {
                var result = Utility.ShowAskMsg(item.Name + Lang.Tr("已存在，重命名。是否覆盖保存？"));
                if (result != DialogResult.OK) return false;
                box.Items.RemoveAt(box.Items.IndexOf(item));
                box.Items.Insert(0, item);
            }
            else box.Items.Insert(0, item);
            return true;
        }

        /// <summary>
        /// Fills SaveConfig from the local parameter list, not from the drive. A parameter missing
        /// from that list leaves its field unchanged.
        /// </summary>
        public static void RefreshSaveConfig(List<ComboBox> channel)
        {
            // Each box's position in the list becomes its channel index, so the boxes must be in
            // P8-00 order.
            channel.ForEach(item => RefreshChannelInfo(item, channel.IndexOf(item)));
            var xIndex =
                Project.Driver.DriverValueList.FindIndex(item => item.SerialNum == "P8-16");
            if (xIndex != -1)
                SaveConfig.SamplingMode = Project.Driver.DriverValueList[xIndex].Value;
            xIndex =
                Project.Driver.DriverValueList.FindIndex(item => item.SerialNum == "P8-17");
            // Reverses SamplingFrequency's division: a stored divider of 3 with a base of 10000
            // would give "3333". A stored 0 throws DivideByZeroException.
            if (xIndex != -1)
                SaveConfig.SamplingFre = (DriverInfo.NaturalFrequency /
                                          Project.Driver.DriverValueList[xIndex].Value).ToString();
            xIndex =
                Project.Driver.DriverValueList.FindIndex(item => item.SerialNum == "P8-18");
            if (xIndex != -1)
                SaveConfig.SamplingNum =
                    Project.Driver.DriverValueList[xIndex].Value.ToString();
            xIndex =
                Project.Driver.DriverValueList.FindIndex(item => item.SerialNum == "P8-19");
            // TriggerChannel is set before the threshold is decoded below, because the decoding
            // depends on that channel's type.
            if (xIndex != -1)
                SaveConfig.TriggerChannel =
                    (short)Project.Driver.DriverValueList[xIndex].Value;
            // The threshold is updated only when both words, P8-20 and P8-21, are present.
            short[] triggerLevel = new short[2];
            xIndex =
                Project.Driver.DriverValueList.FindIndex(item => item.SerialNum == "P8-20");
            if (xIndex != -1)
            {
                triggerLevel[0] = (short)Project.Driver.DriverValueList[xIndex].Value;
                xIndex =
                    Project.Driver.DriverValueList.FindIndex(item => item.SerialNum == "P8-21");
                if (xIndex != -1)
                {
                    triggerLevel[1] = (short)Project.Driver.DriverValueList[xIndex].Value;
                    SaveConfig.TriggerThreshold =
                        DriverInfo.GetTriggerThreshold((ushort)SaveConfig.TriggerChannel, triggerLevel[0],
                            triggerLevel[1]);
                }
            }
            xIndex =
                Project.Driver.DriverValueList.FindIndex(item => item.SerialNum == "P8-22");
            if (xIndex != -1)
                SaveConfig.TriggerCondition =
                    Project.Driver.DriverValueList[xIndex].Value;
            xIndex =
                Project.Driver.DriverValueList.FindIndex(item => item.SerialNum == "P8-23");
            if (xIndex != -1)
                SaveConfig.SamplingRatio =
                    Project.Driver.DriverValueList[xIndex].Value.ToString();
        }

        private static void RefreshChannelInfo(ComboBox box, int i)
        {
            // An empty ChannelConfig skips the refresh. Otherwise i must be a valid index into it.
            if (SaveConfig.ChannelConfig.Count == 0)
                return;
            var val = SaveConfig.ChannelConfig[i];
            RefreshChannelInfo(box, val, i);
        }

        /// <summary>
        /// Stores the listed name for val, or lower-case hex text otherwise. A short of -32767
        /// becomes "8001", and 6658 becomes "1a02". SetChannel compares this text with box.Text.
        /// </summary>
        public static void RefreshChannelInfo(ComboBox box, short val, int i)
        {
            var named = FindNameInCombox(box, val);
            SaveConfig.SamplingChannal[i] = named
                ? Utility.GetCombBoxItemName(box, val.ToString())
                : Convert.ToString(val, 16);
        }

        public static int GetSampleChannel()
        {
            ushort[] data;
            // The register is read as signed, so 0xFFFF gives -1. The read's error code is not
            // used.
            Modbus.ReadHoldingRegisters(0x1402, 1, out data);
            return (short)data[0];
        }

        /// <summary>
        /// Reads register 0x1401 as a signed value, the same way GetSampleChannel reads 0x1402.
        /// </summary>
        public static int GetByteNum()
        {
            ushort[] data;
            Modbus.ReadHoldingRegisters(0x1401, 1, out data);
            return (short)data[0];
        }

        internal static SampleStat GetStat()
        {
            ushort[] data;
            // The raw register is reinterpreted as a SampleStat value.
            Modbus.ReadHoldingRegisters(0x1400, 1, out data);
            return (SampleStat)(short)data[0];
        }

        public static int CurrentTime()
        {
            ushort[] data;
            // Two registers hold the value, low word first: {0x0010, 0x0002} gives 0x00020010,
            // which is 131088. A failed read gives 0, and a high word of 0x8000 or above gives a
            // negative int.
            var ecode = Modbus.ReadHoldingRegisters(0x1403, 2, out data);
            if (ecode != ErrCode.Success) return 0;
            return data[0] | (data[1] << 16);
        }

        #region byte to val

        internal static SampleDataType GetDataTypeByChannelType(ushort type)
        {
            // The top four bits of a channel code pick its type: 0x8005 gives 8 (IQ20), and 0x1A02
            // gives 1 (INT32). Values 9 to 15 fall back to FLOAT.
            var typeNum = type >> 12;
            switch (typeNum)
            {
                case 0x00:
                    return SampleDataType.FLOAT;
                case 0x01:
                    return SampleDataType.INT32;
                case 0x02:
                    return SampleDataType.UINT32;
                case 0x03:
                    return SampleDataType.DOUBLE;
                case 0x04:
                    return SampleDataType.INT64;
                case 0x05:
                    return SampleDataType.UINT64;
                case 0x06:
                    return SampleDataType.IQ16;
                case 0x07:
                    return SampleDataType.IQ24;
                case 0x08:
                    return SampleDataType.IQ20;
                default:
                    return SampleDataType.FLOAT;
            }
        }

        /// <summary>
        /// 8 bytes for DOUBLE and the 64-bit types, 4 for every other type.
        /// </summary>
        internal static int GetLengthByDataType(SampleDataType type)
        {
            switch (type)
            {
                case SampleDataType.FLOAT:
                    return 4;
                case SampleDataType.INT32:
                    return 4;
                case SampleDataType.UINT32:
                    return 4;
                case SampleDataType.DOUBLE:
                    return 8;
                case SampleDataType.INT64:
                    return 8;
                case SampleDataType.UINT64:
                    return 8;
                case SampleDataType.IQ16:
                    return 4;
                case SampleDataType.IQ24:
                    return 4;
                case SampleDataType.IQ20:
                    return 4;
                default:
                    return 4;
            }
        }

        /// <summary>
        /// Decodes from offset 0, so bs must hold at least GetLengthByDataType bytes. The result
        /// comes back boxed.
        /// </summary>
        internal static void ByteConvert(out object res, byte[] bs, SampleDataType type)
        {
            switch (type)
            {
                case SampleDataType.FLOAT:
                    res = BitConverter.ToSingle(bs, 0);
                    break;
                case SampleDataType.INT32:
                    res = BitConverter.ToInt32(bs, 0);
                    break;
                case SampleDataType.UINT32:
                    res = BitConverter.ToUInt32(bs, 0);
                    break;
                case SampleDataType.DOUBLE:
                    res = BitConverter.ToDouble(bs, 0);
                    break;
                case SampleDataType.INT64:
                    res = BitConverter.ToInt64(bs, 0);
                    break;
                case SampleDataType.UINT64:
                    res = BitConverter.ToUInt64(bs, 0);
                    break;
                case SampleDataType.IQ16:
                    res = IQ16(bs);
                    break;
                case SampleDataType.IQ24:
                    res = IQ24(bs);
                    break;
                case SampleDataType.IQ20:
                    res = IQ20(bs);
                    break;
                default:
                    res = BitConverter.ToSingle(bs, 0);
                    break;
            }
        }

        /// <summary>
        /// The IQ types are signed 32-bit fixed point with 24, 20 or 16 fraction bits: under IQ24,
        /// 0x01000000 is 1.0 and 0x00800000 is 0.5.
        /// </summary>
        private static double IQ24(byte[] bs)
        {
            var num = BitConverter.ToInt32(bs, 0);
            return num / Math.Pow(2.0, 24.0);
        }

        private static double IQ20(byte[] bs)
        {
            var num = BitConverter.ToInt32(bs, 0);
            return num / Math.Pow(2.0, 20.0);
        }

        private static double IQ16(byte[] bs)
        {
            var num = BitConverter.ToInt32(bs, 0);
            return num / Math.Pow(2.0, 16.0);
        }

        /// <summary>
        /// Inverse of ByteConvert for one float. Integer casts truncate toward zero (1.9 as INT32
        /// gives 1), and the IQ types scale first, so 0.5 as IQ16 becomes 32768.
        /// </summary>
        internal static byte[] GetByteVals(float val, SampleDataType type)
        {
            switch (type)
            {
                case SampleDataType.FLOAT:
                    return BitConverter.GetBytes(val);
                case SampleDataType.INT32:
                    return BitConverter.GetBytes((int)val);
                case SampleDataType.UINT32:
                    return BitConverter.GetBytes((uint)val);
                case SampleDataType.DOUBLE:
                    return BitConverter.GetBytes((double)val);
                case SampleDataType.INT64:
                    return BitConverter.GetBytes((long)val);
                case SampleDataType.UINT64:
                    return BitConverter.GetBytes((ulong)val);
                case SampleDataType.IQ16:
                    val = (float)(val * Math.Pow(2.0, 16.0));
                    return BitConverter.GetBytes((int)val);
                case SampleDataType.IQ24:
                    val = (float)(val * Math.Pow(2.0, 24.0));
                    return BitConverter.GetBytes((int)val);
                case SampleDataType.IQ20:
                    val = (float)(val * Math.Pow(2.0, 20.0));
                    return BitConverter.GetBytes((int)val);
                default:
                    return BitConverter.GetBytes(val);
            }
        }

        #endregion

        public static MemoryStream ReadData(Action<int> progressNotify)
        {
            if (SampMaxNumber == 0) return null;
            ushort[] sourceByte;
            // SampMaxNumber is a byte count; each register holds two bytes, so half as many
            // registers are read. A count of 0 or a failed read returns null instead of a stream.
            var ecode = Modbus.ReadHoldingRegisters(0x4000, (ushort)(SampMaxNumber / 2),
                out sourceByte, progressNotify);
            if (ecode != ErrCode.Success) return null;

            // Each register is unpacked into bytes and written to the stream. Write leaves
            // Position at the end, so a reader must seek to 0 first.
            var destByte = Utility.ShortArrayToByteArray(sourceByte);
            var datas = new MemoryStream();
            datas.Write(destByte, 0, destByte.Length);
            return datas;
        }

        /// <summary>
        /// Channels 0x8001 to 0x8004 scale by 1000 and 0x8005 to 0x8006 by 60, dividing on write
        /// and multiplying on read. For example, a reading of 2.5 on 0x8005 shows as 150. All other
        /// channels pass through unchanged.
        /// </summary>
        internal static float ConvertSampleData(float val, ushort channelVal, bool isWrite)
        {
            if (channelVal == 0x8001 || channelVal == 0x8002 || channelVal == 0x8003 ||
                channelVal == 0x8004)
            {
                return isWrite ? val / 1000 : val * 1000;
            }

            if (channelVal == 0x8005 || channelVal == 0x8006)
            {
                return isWrite ? val / 60 : val * 60;
            }
            return val;
        }

        /// <summary>
        /// 通道的一个值：按通道类型解释字节，再换算成显示单位
        /// </summary>
        internal static double ChannelValue(byte[] bs, ushort channelVal)
        {
            // The value goes through float, so DOUBLE and 64-bit readings lose precision before
            // being returned as double.
            ByteConvert(out object raw, bs, GetDataTypeByChannelType(channelVal));
            return ConvertSampleData(Convert.ToSingle(raw), channelVal, false);
        }

        internal static void TriggerByteConvert(out object o, byte[] bs, SampleDataType type)
        {
            // The four bytes are read as a float for every type, and the IQ types are then divided
            // by their scale. INT32, UINT32 and any unlisted type return that float as it is.
            var value = BitConverter.ToSingle(bs, 0);
            switch (type)
            {
                case SampleDataType.FLOAT:
                case SampleDataType.INT32:
                case SampleDataType.UINT32:
                    o = value;
                    break;
                case SampleDataType.IQ16:
                    o = (float)(value / Math.Pow(2.0, 16.0));
                    break;
                case SampleDataType.IQ24:
                    o = (float)(value / Math.Pow(2.0, 24.0));
                    break;
                case SampleDataType.IQ20:
                    o = (float)(value / Math.Pow(2.0, 20.0));
                    break;
                default:
                    o = value;
                    break;
            }
        }

        /// <summary>
        /// Four groups are handled: Y axis 1, Y axis 0, Y2 axis 0 and Y2 axis 1. Each axis is shown
        /// only when at least one visible curve uses it, and its title lists those curves' labels
        /// one per line. Both axis lists need at least two entries.
        /// </summary>
        internal static void SetPanelYAxisState(GraphPane mypane)
        {
            var yLabel = string.Empty;
            var list =
                mypane.CurveList.FindAll(
                    c => !c.IsY2Axis && c.YAxisIndex == 1 && c.IsVisible);
            list.ForEach(c => yLabel += string.Format("{0}\n", c.Label.Text));
            mypane.YAxisList[1].IsVisible = list.Count != 0;
            mypane.YAxisList[1].Title.Text = yLabel;
            mypane.YAxisList[1].Title.IsVisible = list.Count != 0;
            list.Clear();
            yLabel = string.Empty;
            list =
                mypane.CurveList.FindAll(
                    c => !c.IsY2Axis && c.YAxisIndex == 0 && c.IsVisible);
            list.ForEach(c => yLabel += string.Format("{0}\n", c.Label.Text));
            mypane.YAxis.IsVisible = list.Count != 0;
            mypane.YAxis.Title.Text = yLabel;
            mypane.YAxis.Title.IsVisible = list.Count != 0;
            list.Clear();
            yLabel = string.Empty;
            list =
                mypane.CurveList.FindAll(
                    c => c.IsY2Axis && c.YAxisIndex == 0 && c.IsVisible);
            list.ForEach(c => yLabel += string.Format("{0}\n", c.Label.Text));
            mypane.Y2Axis.IsVisible = list.Count != 0;
            mypane.Y2Axis.Title.Text = yLabel;
            mypane.Y2Axis.Title.IsVisible = list.Count != 0;
            list.Clear();
            yLabel = string.Empty;
            list =
                mypane.CurveList.FindAll(
                    c => c.IsY2Axis && c.YAxisIndex == 1 && c.IsVisible);
            list.ForEach(c => yLabel += string.Format("{0}\n", c.Label.Text));
            mypane.Y2AxisList[1].IsVisible = list.Count != 0;
            mypane.Y2AxisList[1].Title.Text = yLabel;
            mypane.Y2AxisList[1].Title.IsVisible = list.Count != 0;
        }

        /// <summary>
        /// Recomputes each axis's range from the curves on it, and skips axes with no curves. Mag
        /// changes only when isChangedMag is true, with -1 meaning none and written as 0.
        /// </summary>
        internal static void AdjustYAxisScaleRange(GraphPane myPane, bool isChangedMag)
        {
            if (myPane.CurveList.Count == 0)
                return;
            double tMax;
            double tMin;
            int mag;
            for (var j = 0; j < myPane.YAxisList.Count; j++)
            {
                var curves = myPane.CurveList.FindAll(item =>
                    item.YAxisIndex == j && !item.IsY2Axis);
                if (curves.Count == 0)
                    continue;
                GetYAxisRange(curves, out tMax, out tMin, out mag);
                if (isChangedMag)
                    myPane.YAxisList[j].Scale.Mag = mag == -1 ? 0 : mag;
                myPane.YAxisList[j].Scale.Max = tMax;
                myPane.YAxisList[j].Scale.Min = tMin;
            }
            for (var j = 0; j < myPane.Y2AxisList.Count; j++)
            {
                var curves = myPane.CurveList.FindAll(item =>
                    item.YAxisIndex == j && item.IsY2Axis);
                if (curves.Count == 0)
                    continue;

                GetYAxisRange(curves, out tMax, out tMin, out mag);
                if (isChangedMag)
                    myPane.Y2AxisList[j].Scale.Mag = mag == -1 ? 0 : mag;
                myPane.Y2AxisList[j].Scale.Max = tMax;
                myPane.Y2AxisList[j].Scale.Min = tMin;
            }
        }

        /// <summary>
        /// Curves without points are skipped, and if none has points the range stays 0 to 1.
        /// Example: that default becomes -0.1 to 1 and then, after padding, -0.155 to 1.055 with
        /// mag left at -1.
        /// </summary>
        private static void GetYAxisRange(List<CurveItem> curves, out double tMax, out double tMin, out int mag)
        {
            mag = -1;
            tMin = 0.0;
            tMax = 1.0;
            var count = 0;
            for (var i = 0; i < curves.Count; i++)
            {
                if (curves[i].Points.Count == 0) continue;

                double max;
                double min;
                GetCurveYAxisRange(curves[i], out max, out min);

                if (count++ == 0)
                {
                    tMax = max;
                    tMin = min;
                }
                if (max > tMax) tMax = max;
                if (min < tMin) tMin = min;
            }
            // A bound of exactly 0 is nudged off zero, so a flat zero line gets -0.1 to 0.1 and
            // Log10 below never sees 0.
            if (tMax == 0.0) tMax = 0.1;
            if (tMin == 0.0) tMin = -0.1;
            CalSuitableRange(ref mag, ref tMax, ref tMin);
        }

        private static void GetCurveYAxisRange(CurveItem c, out double max, out double min)
        {
            // Starts from the first point, so the curve must have at least one point, which
            // GetYAxisRange checks before calling.
            max = c.Points[0].Y;
            min = c.Points[0].Y;

            for (var i = 0; i < c.Points.Count; i++)
            {
                if (c.Points[i].Y > max) max = c.Points[i].Y;
                if (c.Points[i].Y < min) min = c.Points[i].Y;
            }
        }

        /// <summary>
        /// Pads each side by 5% of the span, keeping the same centre. Example: 0 to 100 becomes -5
        /// to 105. Equal bounds pad by 0.5, so 3 to 3 gives 2.5 to 3.5. Mag is set only when the
        /// larger decimal exponent is 5 or more in size: a maximum of 250000 gives mag 5.
        /// </summary>
        private static void CalSuitableRange(ref int mag, ref double max, ref double min)//得到合适的显示范围
        {
            var total = (max + min) / 2;
            var maxLog10 = Math.Floor(Math.Log10(Math.Abs(max)));
            var minLog10 = Math.Floor(Math.Log10(Math.Abs(min)));
            var log = Math.Max(maxLog10, minLog10);
            if (Math.Abs(log) >= 5)
                mag = (int)log;

            var intervals = 0.05 * Math.Abs(max - min);
            if (Math.Abs(intervals) <= 0)
                intervals = 0.5;

            var paddedMax = max + intervals;
            var paddedMin = min - intervals;
            var span = paddedMax - paddedMin;
            max = total + span / 2;
            min = total - span / 2;
        }

        /// <summary>
        /// Maps each saved axis code to a side and index: 0 gives Y axis 1, 1 gives Y axis 0, 2
        /// gives Y2 axis 0, and 3 gives Y2 axis 1. The pane must hold at least displayAxis.Count
        /// curves, in the same order as the codes.
        /// </summary>
        internal static void SetCurveYAxisAttr(GraphPane mypane, List<int> displayAxis)
        {
            for (var i = 0; i < displayAxis.Count; i++)
            {
                mypane.CurveList[i].IsY2Axis = displayAxis[i] > 1;
                mypane.CurveList[i].YAxisIndex = displayAxis[i] > 1 ? displayAxis[i] - 2 : displayAxis[i] == 1 ? 0 : 1;
            }
        }
    }
}
