/*
 * Static helpers shared across the program: XML serialization of objects to and from files,
 * message boxes raised on the UI thread, serial-port discovery, and two-way conversion between
 * WinForms controls and the string or integer values a drive parameter holds. A combo box whose
 * first item is an ItemStruct is read and set by item value, any other by index, so what
 * InitCombox puts into a box decides how SetUiControl and GetUiControl treat it later. The
 * remaining helpers read and write bit fields inside 16-bit register words, split addresses into
 * consecutive runs, format values for display and sort parameters by serial number in natural
 * order.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.IO.Ports;
using System.Management;
using System.Reflection;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using System.Xml.Serialization;
using StepDriver.Definition;

namespace StepDriver
{
    internal static class Utility
    {
        /// <summary>
        /// The paths below are built from AppPath once, when the class is first used, so changing
        /// AppPath later does not change them.
        /// </summary>
        internal static string AppPath = Application.StartupPath;
        internal static string Path_SoftUpdate = $@"{AppPath}\FM_Update.exe";
        internal static string Path_HelpFile = $@"{AppPath}\PeltaRoStepHelp.pdf";
        internal static string Path_HelpFile_en = $@"{AppPath}\PeltaRoStepHelp_English.pdf";

        /// <summary>
        /// Serializes with the runtime type of t rather than T, so a derived object keeps its own
        /// fields. The file is created or overwritten when the writer opens, before serialization
        /// starts. Errors are printed for debugging and rethrown, and the writer is closed in every
        /// case.
        /// </summary>
        public static void WriteToXmlFile<T>(T t, string filePath)
        {
            var sw = new StreamWriter(filePath);
            try
            {
                var serializer = new XmlSerializer(t.GetType());
                serializer.Serialize(sw, t);
            }

            catch (Exception e)
            {
                Debug.Print(@"Failed to serialize. Reason: " + e.Message);
                throw;
            }
            finally
            {
                sw.Close();
            }
        }

        /// <summary>
        /// 从xml文件中读取数值
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="t"></param>
        /// <param name="filePath"></param>
        public static void ReadFromXmlFile<T>(ref T t, string filePath) where T : class
        {

            // t must not be null on entry, because its runtime type selects the serializer; the
            // deserialized object then replaces t through ref. The reader opens outside the try,
            // so a missing file throws straight to the caller without the debug print.
            var sr = new StreamReader(filePath);
            try
            {
                object readObj = t;
                XmlSerializer serializer = new XmlSerializer(readObj.GetType());
                readObj = serializer.Deserialize(sr);
                t = readObj as T;
            }

            catch (Exception e)
            {
                Debug.Print(@"Failed to serialize. Reason: " + e.Message);
                throw;
            }
            finally
            {
                sr.Close();
            }
        }

        /// <summary>
        /// 显示信息
        /// </summary>
        /// <param name="info"></param>
        public static void ShowInfoMsg(string info)
        {
            // Null or empty text shows nothing; otherwise the box goes through Invoke, so
            // background threads may call this.
            if (string.IsNullOrEmpty(info)) return;
            Invoke(() =>
            {
                MessageBox.Show(info, Lang.Tr("提示"), MessageBoxButtons.OK, MessageBoxIcon.Asterisk);
            });
        }
        /// <summary>
        /// 显示错误消息
        /// </summary>
        /// <param name="info"></param>
        public static void ShowErrMsg(string info)
        {
            if (string.IsNullOrEmpty(info)) return;

            Invoke(() =>
            {
                MessageBox.Show(info, Lang.Tr("错误"), MessageBoxButtons.OK, MessageBoxIcon.Hand);
            });
        }
        /// <summary>
        /// Unlike ShowInfoMsg and ShowErrMsg, this runs on the calling thread and also shows empty
        /// text; the caller branches on OK or Cancel.
        /// </summary>
        public static DialogResult ShowAskMsg(string msg)
        {
            return MessageBox.Show(msg, Lang.Tr("询问"), MessageBoxButtons.OKCancel, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Yes, No and Cancel come back as three distinct results for the caller to tell apart.
        /// </summary>
        public static DialogResult ShowPromptCancelMsg(string msg)
        {
            return MessageBox.Show(msg, Lang.Tr("询问"), MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
        }
        /// <summary>
        /// 从界面线程操作UI
        /// </summary>
        /// <param name="act"></param>
        public static void Invoke(MethodInvoker act)
        {
            // Only background threads are marshalled, and they go through the first open form, so
            // at least one form must be open. Control.Invoke blocks until act has finished on the
            // UI thread. The two-element array supplies null sender and args to the EventHandler.
            if (Thread.CurrentThread.IsBackground)
                // ReSharper disable once CoVariantArrayConversion
                Application.OpenForms[0].Invoke(new EventHandler((a, b) => act.Invoke()), new object[2]);
            else
                act.Invoke();
        }
        /// <summary>
        /// compare function for Array.Sort
        /// </summary>
        /// <param name="a"></param>
        /// <param name="b"></param>
        /// <returns></returns>
        public static int CompareNameDelegate(string a, string b)
        {
            // Splits both names into runs of letters or digits and compares them run by run: two
            // runs that both parse as int compare as numbers, anything else ordinally. For "P10"
            // against "P9" the lists are [P,10] and [P,9]; P ties, then 10 > 9, so the result is
            // positive, where a plain string compare would put P10 first. When every compared run
            // ties, the name with fewer runs sorts first.
            var aList = CompareList(a);
            var bList = CompareList(b);

            var maxIndex = Math.Min(aList.Count, bList.Count);
            for (int i = 0; i < maxIndex; i++)
            {
                int res;
                if (int.TryParse(aList[i], out int numberA) && int.TryParse(bList[i], out int numberB))
                {
                    res = numberA.CompareTo(numberB);
                }
                else
                    res = string.Compare(aList[i], bList[i], StringComparison.Ordinal);

                if (res != 0) return res;
            }
            return aList.Count.CompareTo(bList.Count);
        }
        private static List<string> CompareList(string s)
        {
            List<string> ret = new List<string>();
            // Characters other than letters, digits and underscore are dropped, so "P1.2" yields
            // P, 1 and 2, and the dot plays no part in ordering.
            var mat = Regex.Matches(s, "([a-zA-Z_]+|[0-9]+)");

            foreach (Match item in mat)
            {
                ret.Add(item.Value);
            }
            return ret;
        }
        /// <summary>
        ///  获取系统空闲串口列表
        /// </summary>
        /// <returns></returns>
        public static List<ItemStruct> GetAllComPort()
        {
            // Keeps only names containing COMn and stores n as Value while Name keeps the text as
            // returned; a padded USB name such as "COM3  " gets Value 3.
            List<ItemStruct> lst = new List<ItemStruct>();
            GetAllComPortNames().ForEach(name =>
            {
                ItemStruct item;
                item.Name = name;
                var mat = Regex.Match(name, @"COM\d+");
                if (mat.Success)
                {
                    item.Value = int.Parse(mat.Value.Substring(3));
                    lst.Add(item);
                }
            });
            return lst;
        }
        internal static List<string> GetAllComPortNames()
        {
            List<string> comNames = new List<string>();
            try
            {
                // Asks WMI for Plug and Play devices whose name contains "(COM", waiting at most
                // five seconds, and reduces each device name to its COMn part.
                ObjectQuery wmiQuery = new ObjectQuery("select * from Win32_PnPEntity where name like '%(COM%)'");
                using (ManagementObjectSearcher searcher = new ManagementObjectSearcher(wmiQuery) { Options = { Timeout = new TimeSpan(0, 0, 5) } })
                using (ManagementObjectCollection collection = searcher.Get())
                {
                    foreach (ManagementObject obj in collection)
                    {
                        string comName = obj["Name"].ToString();
                        // Checked on the full device description before it is cut down to COMn,
                        // because only the description can contain the USB text.
                        bool isUsb = comName.ToLower().IndexOf("usb", StringComparison.Ordinal) > -1;
                        var match = Regex.Match(comName, @"COM\d+");
                        comName = match.Value;
                        if (comName.Length == 0) continue;
                        // USB ports are left-aligned and padded to six characters, so "COM3"
                        // becomes "COM3  "; the digits are unchanged, so the number parsed later
                        // is the same.
                        if (isUsb) comName = $"{comName,-6}";
                        comNames.Add(comName);
                    }
                }
            }
            catch (Exception)
            {
                // Used when the WMI query fails for any reason; these names are neither filtered
                // nor padded.
                foreach (var item in SerialPort.GetPortNames())
                {
                    comNames.Add(item);
                }
            }
            Debug.Assert(comNames.Count > 0);
            // Sorts by the first digit run in each name, so COM10 follows COM9; int.Parse throws
            // if a name holds no digits.
            comNames.Sort((name1, name2) =>
            {
                int num1 = int.Parse(Regex.Match(name1, @"\d+").Value);
                int num2 = int.Parse(Regex.Match(name2, @"\d+").Value);
                return num1.CompareTo(num2);
            });
            return comNames;
        }

        /// <summary>
        /// Extension that reads a control as the string stored for a parameter. An ItemStruct combo
        /// box gives the selected item's Value, or the first item's if nothing is selected; any
        /// other combo box gives its index, "-1" with no selection. Numbers use invariant culture,
        /// check boxes give "1" or "0", and text boxes give their text verbatim. Items[0] throws on
        /// an empty combo box, and unhandled control types throw.
        /// </summary>
        public static string GetUiControl(this Control c)
        {
            if (c is ComboBox)
            {
                var comb = c as ComboBox;
                if (comb.Items[0] is ItemStruct)
                {
                    int index = comb.SelectedIndex > -1 ? comb.SelectedIndex : 0;
                    var structure = (ItemStruct)comb.Items[index];
                    return structure.Value.ToString();
                }
                else
                {
                    return comb.SelectedIndex.ToString();
                }
            }
            else if (c is NumericUpDown)
            {
                return (c as NumericUpDown).Value.ToString(CultureInfo.InvariantCulture);
            }
            else if (c is CheckBox)
            {
                return (c as CheckBox).Checked ? "1" : "0";
            }
            else if (c is TextBox)
            {
                return (c as TextBox).Text;
            }
            else throw new Exception(Lang.Tr("未实现的控件赋值"));
        }
        /// <summary>
        /// Tool strip combo box: get the setting
        /// </summary>
        /// <param name="c"></param>
        /// <returns></returns>
        public static object GetUiControl(ToolStripComboBox c)
        {
            // Same rules as the ComboBox case, but returns the Value object itself rather than its
            // string.
            if (!(c.Items[0] is ItemStruct))
                return c.SelectedIndex.ToString();
            int index = c.SelectedIndex > -1 ? c.SelectedIndex : 0;
            var structure = (ItemStruct)c.Items[index];
            return structure.Value;
        }
        /// <summary>
        /// Fill a drop-down list
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="comb"></param>
        /// <param name="lst"></param>
        public static void InitCombox<T>(ComboBox comb, IEnumerable<T> lst)
        {
            // Old items are cleared and the new ones added as they are, so the element type
            // decides how the getters and setters treat the box.
            comb.Items.Clear();
            foreach (var i in lst)
            {
                comb.Items.Add(i);
            }
        }   
        /// <summary>
        /// Same as the ComboBox overload, for tool strip combo boxes.
        /// </summary>
        public static void InitCombox<T>(ToolStripComboBox comb, IEnumerable<T> lst)
        {
            comb.Items.Clear();
            foreach (var i in lst)
            {
                comb.Items.Add(i);
            }
        }
        /// <summary>
        /// Set the control to a drive value
        /// </summary>
        /// <param name="c"></param>
        /// <param name="val">setting</param>
        public static void SetUiControl(Control c, string val)
        {
            // A non-numeric val leaves iVal at 0, so a check box is cleared and an index-based
            // combo box selects its first item. For ItemStruct combo boxes val is matched as text
            // against each item's Value, so "05" does not match 5 and the selection is cleared. An
            // empty combo box is left untouched.
            int.TryParse(val, out int iVal);
            if (c is ComboBox)
            {
                var comb = c as ComboBox;
                if (comb.Items.Count == 0) return;
                if (comb.Items[0] is ItemStruct)
                {
                    SetCombBoxIndex<ItemStruct>(comb, it => it.Value.ToString().Equals(val));
                }
                else
                {
                    SetCombox(comb, iVal);
                }
            }
            else if (c is NumericUpDown)
            {
                SetNumericUpDown(c as NumericUpDown, iVal);
            }
            else if (c is CheckBox)
            {
                (c as CheckBox).Checked = iVal != 0;
            }
            else if (c is TextBox)
            {
                (c as TextBox).Text = val;
            }
            else throw new Exception(Lang.Tr("未实现的控件赋值"));
        }
        /// <summary>
        /// Set the control to a drive value
        /// </summary>
        /// <param name="c"></param>
        /// <param name="val">integer value</param>
        public static void SetUIControl(Control c, int val)
        {
            // Integer form of SetUiControl that also drives a TrackBar, whose Value setter throws
            // when val is outside its range. A combo box must hold at least one item, since
            // Items[0] is read directly.
            if (c is ComboBox comb)
            {
                if (comb.Items[0] is ItemStruct)
                {
                    SetCombBoxIndex<ItemStruct>(comb, it => it.Value.ToString().Equals(val.ToString()));
                }
                else
                    SetCombox(comb, val);
            }
            else if (c is NumericUpDown)
            {
                SetNumericUpDown(c as NumericUpDown, val);
            }
            else if (c is CheckBox)
            {
                (c as CheckBox).Checked = val != 0;
            }
            else if (c is TextBox)
            {
                (c as TextBox).Text = val.ToString();
            }
            else if (c is TrackBar)
            {
                (c as TrackBar).Value = val;
            }
            else throw new Exception(Lang.Tr("未实现的控件赋值"));
        }
        /// <summary>
        /// Select the drop-down item that matches
        /// </summary>
        /// <typeparam name="T"></typeparam>
        /// <param name="cb"></param>
        /// <param name="func"></param>
        public static void SetCombBoxIndex<T>(ComboBox cb, Func<T, bool> func)
        {
            // Selects the first item for which func returns true, and clears the selection to -1
            // when none does. Every item must cast to T or the cast throws.
            for (int i = 0; i < cb.Items.Count; i++)
            {
                if (func.Invoke((T)cb.Items[i]))
                {
                    cb.SelectedIndex = i;
                    return;
                }
            }
            cb.SelectedIndex = -1;
        }
        /// <summary>
        /// ToolStripComboBox form of the same search.
        /// </summary>
        public static void SetCombBoxIndex<T>(ToolStripComboBox cb, Func<T, bool> func)
        {
            for (int i = 0; i < cb.Items.Count; i++)
            {
                if (func.Invoke((T)cb.Items[i]))
                {
                    cb.SelectedIndex = i;
                    return;
                }
            }
            cb.SelectedIndex = -1;
        }
        /// <summary>
        /// 设置下拉菜单默认值
        /// </summary>
        /// <param name="comb"></param>
        /// <param name="index"></param>
        private static void SetCombox(ComboBox comb, int index)
        {
            // Clamps the index into the list: -2 selects item 0, and 7 in a five-item box selects
            // item 4.
            if (index < 0)
                comb.SelectedIndex = 0;
            else if (index >= comb.Items.Count)
                comb.SelectedIndex = comb.Items.Count - 1;
            else
                comb.SelectedIndex = index;
        }
        private static void SetCombox(ToolStripComboBox comb, int index)
        {
            if (index < 0)
                comb.SelectedIndex = 0;
            else if (index >= comb.Items.Count)
                comb.SelectedIndex = comb.Items.Count - 1;
            else
                comb.SelectedIndex = index;
        }
        /// <summary>
        /// Name of the drop-down item with this value
        /// </summary>
        /// <param name="cb"></param>
        /// <param name="val"></param>
        /// <returns></returns>
        public static string GetCombBoxItemName(ComboBox cb, int val)
        {
            // Compares the parsed StrValue, not Value, and returns an empty string when nothing
            // matches; every item must be an ItemStruct whose StrValue parses as an int.
            for (int i = 0; i < cb.Items.Count; i++)
            {
                var item = (ItemStruct)cb.Items[i];
                if (int.Parse(item.StrValue) == val)
                {
                    return item.Name;
                }
            }
            return "";
        }

        /// <summary>
        /// Text form: StrValue must equal val exactly, so "05" does not match "5".
        /// </summary>
        public static string GetCombBoxItemName(ComboBox cb, string val)
        {
            for (int i = 0; i < cb.Items.Count; i++)
            {
                var item = (ItemStruct)cb.Items[i];
                if (item.StrValue.Equals(val))
                {
                    return item.Name;
                }
            }
            return "";
        }
        /// <summary>
        /// Inverse lookup: returns the Value of the first item whose Name equals name exactly, and
        /// throws when none does.
        /// </summary>
        public static int GetCombBoxItemValue(ComboBox cb, string name)
        {
            for (int i = 0; i < cb.Items.Count; i++)
            {
                var item = (ItemStruct)cb.Items[i];
                if (item.Name.Equals(name))
                {
                    return int.Parse(item.Value.ToString());
                }
            }
            throw new Exception(Lang.Tr("没有找到") + name);
        }
        private static void SetNumericUpDown(NumericUpDown num, int val)
        {
            // Clamps to the control's range so the Value setter never gets an out-of-range number;
            // 150 with Maximum 100 sets 100.
            if (val < num.Minimum)
                num.Value = num.Minimum;
            else if (val > num.Maximum)
                num.Value = num.Maximum;
            else
                num.Value = val;
        }

        /// <summary>
        /// Sort
        /// </summary>
        /// <param name="driverVals"></param>
        internal static void SortList(List<DriverVal> driverVals)
        {
            // In-place insertion sort by SerialNum using CompareNameDelegate. Equal serial numbers
            // are never moved past each other, so they keep their order.
            for (int i = 1; i < driverVals.Count; ++i)
            {
                DriverVal temp = driverVals[i];

                int j;
                for (j = i - 1; j >= 0 && CompareNameDelegate(driverVals[j].SerialNum, temp.SerialNum) > 0; --j)
                {
                    driverVals[j + 1] = driverVals[j];

                }
                driverVals[j + 1] = temp;
            }
        }

        public static void SyncInvoke(Form form, Action act)
        {
            // Blocks until act has run on the form's thread. On that thread itself it runs at once:
            // Mono's EndInvoke there would wait for a callback that only the blocked loop can run.
            if (!form.InvokeRequired)
            {
                act.Invoke();
                return;
            }
            var res = form.BeginInvoke(new EventHandler((a, b) => { act.Invoke(); }));
            form.EndInvoke(res);
        }
        /// <summary>
        /// 用默认程序打开文档。Mono 的 Process.Start 不为文档启动默认程序，在 Unix 上交给 xdg-open。
        /// </summary>
        public static void OpenDocument(string path)
        {
            // Backslashes become slashes and the path is quoted, so a path with spaces reaches
            // xdg-open as one argument.
            if (Environment.OSVersion.Platform == PlatformID.Unix)
                Process.Start("xdg-open", $"\"{path.Replace('\\', '/')}\"");
            else
                Process.Start(path);
        }

        /// <summary>
        /// Whether the program is already running
        /// </summary>
        /// <param name="exePath"></param>
        /// <returns></returns>
        public static bool PrevInstance(string exePath)
        {
            // The current process matches its own name, so more than one match means another
            // process with the same file name is running; only the name without extension is
            // compared, not the full path.
            Process[] myProcesses = Process.GetProcessesByName(Path.GetFileNameWithoutExtension(exePath));
            return myProcesses.Length > 1;
        }

        /// <summary>
        /// Read a bit field of a register
        /// </summary>
        /// <param name="value">register value</param>
        /// <param name="bitLength">length in bits</param>
        /// <param name="bitStart">start bit</param>
        /// <returns></returns>
        internal static bool BitsRead(short value, int bitStart, int bitLength)
        {
            // True only when the field's value is exactly 1; a two-bit field holding 3 gives
            // false.
            return 1 == BitRead(value, bitStart, bitLength);
        }

        /// <summary>
        /// Type conversion (16 bits signed or unsigned)
        /// </summary>
        /// <param name="data"></param>
        /// <param name="isUnsigned">unsigned true</param>
        internal static int TypeConversion(ushort data, bool isUnsigned)
        {
            // Reinterprets the same 16 bits: 0xFFFF gives -1 when signed and 65535 when unsigned.
            return isUnsigned ? data : (short)data;
        }

        /// <summary>
        /// Read bits from a register value
        /// </summary>
        /// <param name="value">register value</param>
        /// <param name="bitStart">start bit</param>
        /// <param name="bitLength">length in bits</param>
        /// <returns></returns>
        internal static short BitRead(short value, int bitStart, int bitLength)
        {
            // Works on an unsigned copy so the right shift fills with zeros: the left shift drops
            // the bits above the field, and the right shift brings the field down to bit 0. For
            // value 0x00F0, start 4, length 4: a left shift by 8 gives 0xF000 and a right shift by
            // 12 gives 0x000F, so 15 is returned. A field running past bit 15 throws.
            var temp = (ushort)value;
            // too long
            if (bitStart + bitLength > 16)
            {
                throw new Exception(Lang.Tr("超出范围，确认起始位和位长度"));
            }
            //clear
            temp <<= (16 - (bitStart + bitLength));
            temp >>= (16 - bitLength);
            return (short)temp;
        }
        /// <summary>
        /// Value of the parameter's bit field
        /// </summary>
        /// <param name="item"></param>
        /// <param name="stavalue"></param>
        /// <returns></returns>
        internal static int ReadBits(DriverParam item, int stavalue)
        {
            // Lengths 0, 32 and 64 return the value whole. Any other length is read from the low
            // 16 bits only, because the value is cast to short first.
            if (item.BitLength == 0 || item.BitLength == 32 || item.BitLength == 64) return stavalue;
            return BitRead((short)stavalue, item.StartBit, item.BitLength);
        }
        /// <summary>
        /// Write a bit field into the register value; mind unsigned and signed
        /// 
        /// </summary>
        /// <param name="tarvalue">value to write</param>
        /// <param name="stavalue">current register value</param>
        /// <param name="bitStart">start bit</param>
        /// <param name="bitLength">length in bits</param>
        /// <returns></returns>
        internal static short BitWrite(short tarvalue, ushort stavalue, int bitStart, int bitLength)
        {
            var val = (short)stavalue;

            // too long
            if (bitStart + bitLength > 16)
                throw new Exception(Lang.Tr("超出范围，确认起始位和位长度"));

            // Builds a mask of bitLength ones starting at bitStart by repeated shift and OR: start
            // 4, length 3 gives 0x10, then 0x30, then 0x70.
            short op = 1;
            op <<= bitStart;
            var operand = op; //操作码

            for (int i = 0; i < bitLength - 1; i++)
            {
                op <<= 1;
                op = (short)(operand | op);
            }

            // Clears the masked bits in the current value and ORs in tarvalue shifted to bitStart.
            // For tarvalue 5, stavalue 0x00FF, start 4, length 3: 0x00FF & ~0x0070 = 0x008F, and 5
            // << 4 = 0x0050, so the result is 0x00DF.
            return (short)((tarvalue << bitStart) | (val & ~op));
        }
        /// <summary>
        /// Group the addresses into runs
        /// </summary>
        /// <param name="data"></param>
        /// <returns></returns>
        internal static List<ushort> Grouping(List<ushort> data)
        {
            // Splits the addresses into runs of values that each go up by exactly 1 and returns
            // the length of each run; 10, 11, 12, 20, 21 gives 3, 2. An empty list gives an empty
            // result.
            List<ushort> count = new List<ushort>();
            ushort num = 1;
            for (int i = 0; i < data.Count; i++)
            {
                if (i != data.Count - 1)
                {
                    if (data[i + 1] - data[i] == 1)
                    {
                        num++;
                    }
                    else
                    {
                        count.Add(num);
                        num = 1;
                    }
                }
                else
                {
                    count.Add(num);
                }
            }
            return count;
        }
        /// <summary>
        /// Value formatted for display
        /// </summary>
        /// <param name="item"></param>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static string GetValue(DriverParam item, int value)
        {
            // Hex values print with at least four digits, or at least one when SerialNum contains
            // a dot; 26 gives 001A or 1A. The unsigned form reinterprets the int, so -1 prints as
            // 4294967295.
            return item.IsHex
                    ? (item.SerialNum.Contains(".") ? $"{value:X1}" : $"{value:X4}")
                    : (item.IsUnsigned ? ((uint)value).ToString() : value.ToString());
        }
        /// <summary>
        /// Convert the word array to bytes
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public static byte[] ShortArrayToByteArray(ushort[] b)
        {
            // Each word is split in BitConverter's byte order, which is the machine's own; on a
            // little-endian machine 0x1234 gives 34 then 12.
            byte[] res = new byte[2 * b.Length];
            for (int i = 0; i < b.Length; i++)
            {
                byte[] temp = BitConverter.GetBytes((short)b[i]);
                res[2 * i] = temp[0];
                res[2 * i + 1] = temp[1];
            }
            return res;
        }


        internal static void SetComboBoxText(ComboBox box, short val, Action action)
        {
            // When no item has this value, action runs once, for example to change the items, and
            // the lookup is repeated. If the value is still missing, the box shows it in hex, so
            // 255 shows as FF.
            string name = GetCombBoxItemName(box, val);
            if (string.IsNullOrEmpty(name))
            {
                if (action != null)
                {
                    action.Invoke();
                    name = GetCombBoxItemName(box, val);
                }
            }
            box.Text = string.IsNullOrEmpty(name) ? val.ToString("X") : name;
        }
        /// <summary>
        /// Round the value
        /// </summary>
        /// <param name="value"></param>
        /// <returns></returns>
        internal static double GetAccurateVal(double value)
        {
            // The number of decimals grows with smallness: 3 for magnitudes of at least 1,
            // otherwise 3 plus the magnitude's leading zeros. For 0.00123, log10 is about -2.9 and
            // floor gives -3, so 6 decimals are kept. From 10 decimals up, which is any magnitude
            // below 1e-6 and also zero, the value is returned unrounded. Infinity and NaN come
            // back as 0.
            double bit = Math.Floor(Math.Log10(Math.Abs(value)));
            bit = bit > 0 ? 3 : Math.Abs(bit) + 3;
            if (double.IsInfinity(value) || double.IsNaN(value))
            {
                value = 0;
            }
            return bit < 10 ? Math.Round(value, (int)bit) : value;
        }

        /// <summary>
        /// int16 to byte[]
        /// </summary>
        /// <param name="b"></param>
        /// <returns></returns>
        public static byte[] ShortToByteArray(short b)
        {
            // Reverses BitConverter's order, so on a little-endian machine 0x1234 yields 12 then
            // 34, high byte first, unlike ShortArrayToByteArray.
            byte[] temp = BitConverter.GetBytes(b);
            byte[] data = new byte[2];
            data[1] = temp[0];
            data[0] = temp[1];
            return data;
        }
    }
}
