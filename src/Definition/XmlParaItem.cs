/*
 * Converts one string-typed parameter record read from XML into a typed DriverParam. ConvertParam
 * copies the text fields and derives the Modbus address from the serial number. It parses the
 * flags before the numbers that depend on IsHex, then calls helpers that translate the description
 * and unit, compute the bit slice inside the register, and build the drop-down items. Conversion
 * uses Convert and bool.Parse with no catch, so malformed text throws out of ConvertParam.
 */
using System;
using System.Xml.Serialization;

namespace StepDriver.Definition
{
    [Serializable]
    public class XmlParaItem
    {
        public string SerialNum;
        public string Name;
        public string DefaultVal;
        public string Min;
        public string Max;
        public string IsUnsigned;
        public string IsHex;
        public string Unit;
        public string Description;
        public string IsHide;
        public string ComBoxName;

        public XmlParaItem() { }

        public DriverParam ConvertParam()
        {
            // In SerialNum, ASCII '~' is replaced with the full-width '～' that
            // GetStartBitAndLength splits on. The address is still computed from the unreplaced
            // text.
            DriverParam item = new DriverParam
            {
                SerialNum = SerialNum.Replace("~", "～"),
                Name = Lang.Tr(Name),
                Description = Description,
                Unit = Unit,

                ModbusAddress = GetAddress(SerialNum)
            };
            // IsHex is set before DefaultVal, Min and Max because it decides their base. A null or
            // empty flag leaves its field false.
            if (!string.IsNullOrEmpty(IsHex)) item.IsHex = bool.Parse(IsHex);
            if (!string.IsNullOrEmpty(IsHide)) item.IsHide = bool.Parse(IsHide);
            // A hex default such as "1A" is read in base 16, like Min and Max.
            if (DefaultVal != null) item.DefaultVal = item.IsHex ? Convert.ToInt32(DefaultVal, 16) : Convert.ToInt32(DefaultVal);
            // A missing Min or Max stays 0; when both are missing, ValueParse accepts only 0.
            if (Min != null) item.Min = item.IsHex ? Convert.ToInt32(Min, 16) : Convert.ToInt32(Min);
            if (Max != null) item.Max = item.IsHex ? Convert.ToInt32(Max, 16) : Convert.ToInt32(Max);

            if (!string.IsNullOrEmpty(IsUnsigned)) item.IsUnsigned = bool.Parse(IsUnsigned);

            GetDescription(item);
            GetUnit(item);
            GetStartBitAndLength(item);
            GetComboxStruct(item);
            return item;
        }

        private void GetDescription(DriverParam drive)
        {
            if (string.IsNullOrEmpty(drive.Description)) return;
            drive.Description = Lang.Tr(Description);
        }

        private void GetUnit(DriverParam drive)
        {
            if (string.IsNullOrEmpty(drive.Unit)) return;
            drive.Unit = Lang.Tr(Unit);
        }

        /// <summary>
        /// The first letter gives the high digit of the high byte (P is 0, U is 1, F is 2), and the
        /// second character is read as the hex digit that follows it. The decimal number after the
        /// dash becomes the low byte; it has two digits, or three when the sixth character is
        /// neither '.' nor '～'. For "U0-03" the high byte is 0x10, shifted to 0x1000, plus 3 gives
        /// 0x1003. For "P1-100" the low byte is 100 (0x64), giving 0x0164.
        /// </summary>
        private ushort GetAddress(string serialNumber)
        {
            string str = "";
            switch (serialNumber[0])
            {
                case 'P':
                    str = "0";
                    break;
                case 'U':
                    str = "1";
                    break;
                case 'F':
                    str = "2";
                    break;
            }

            // Any other first letter leaves str empty, so the second character alone sets the high
            // byte.
            str += serialNumber[1];
            ushort iAddress = Convert.ToByte(str, 16);
            iAddress = (ushort)(iAddress << 8);

            string addr =
                serialNumber.Length > 5 && serialNumber.Substring(5, 1) != "." &&
                serialNumber.Substring(5, 1) != "～"
                    ? Convert.ToString(Convert.ToUInt32(serialNumber.Substring(3, 3)), 16)
                    : Convert.ToString(Convert.ToUInt32(serialNumber.Substring(3, 2)), 16);
            // Turning the decimal number into hex text and back keeps its value; a number above
            // 255 makes Convert.ToByte throw.
            iAddress += Convert.ToByte(addr, 16);

            return iAddress;
        }

        /// <summary>
        /// 功能吗里面拆分字节数据
        /// </summary>
        /// <param name="item">The item.</param>
        private void GetStartBitAndLength(DriverParam item)
        {
            if (SerialNum.Contains("~"))
            {
                item.SerialNum = SerialNum.Replace("~", "～");
            }

            // Three parts, as in "U0-03.1～2", give StartBit 4 and BitLength (2-1+1)*4 = 8, with
            // each digit counting as 4 bits. Two parts with a shorter suffix, as in "U0-03.2",
            // give StartBit 8 and BitLength 4. Two parts of equal length, as in "U0-02～U0-05",
            // give 0 and 32. With no separator, both stay 0.
            string[] strSplit = item.SerialNum.ToUpper().Split('.', '～');
            if (strSplit.Length > 1)
            {
                // 判断该参数是否有小数点的端口地址
                item.StartBit = strSplit.Length == 3
                    ? Convert.ToInt32(strSplit[1]) * 4
                    : (strSplit[1].Length < strSplit[0].Length) ? Convert.ToInt32(strSplit[1]) * 4 : 0;
                item.BitLength = strSplit.Length == 3
                    ? (Convert.ToInt32(strSplit[2]) - Convert.ToInt32(strSplit[1]) + 1) * 4
                    : (strSplit[1].Length < strSplit[0].Length) ? 4 : 32;
            }

            // These three ranges span 64 bits and override the 32-bit width set above.
            if (strSplit.Length > 1 &&
                (strSplit[0] == "U0-02" && strSplit[1] == "U0-05" ||
                strSplit[0] == "U0-06" && strSplit[1] == "U0-09" ||
                strSplit[0] == "U0-10" && strSplit[1] == "U0-13"))
            {
                item.StartBit = 0;
                item.BitLength = 64;
            }
        }

        private void GetComboxStruct(DriverParam item)
        {
            // ComBoxName is a translation key whose translated text holds one option per line.
            // Fewer than two lines leaves ComboBoxItems empty.
            if (ComBoxName == null) return;

            string strLang = Lang.Tr(ComBoxName);
            string[] strEncode = strLang.Split('\n');
            if (strEncode.Length <= 1) return;

            item.ComboBoxItems.Clear();
            for (int i = 0; i < strEncode.Length; i++)
            {
                // 中文版本有可能会多处理异常空格换行
                if (Lang.Nation == Lang.N_ZH)
                {
                    strEncode[i] = strEncode[i].Replace(" ", "");
                }

                // The first empty line ends the method, so any options after it are dropped.
                if (strEncode[i] == "") return;
                string name = strEncode[i];
                // The number before the first '-', '：' or ':' becomes the option value, parsed in
                // hex for hex parameters, so "2:..." gives 2. A line without a separator, or one
                // that starts with a separator, is parsed whole and throws for non-numeric text.
                // The full line is kept as the label.
                int pos = name.IndexOfAny(new char[] { '-', '：', ':' });
                int dropVal;
                if (pos > 0)
                {
                    if (name.Substring(0, 1) == "\n")
                    {
                        dropVal = item.IsHex ? Convert.ToInt32(name.Substring(1, pos - 1), 16) : Convert.ToInt32(name.Substring(1, pos - 1));
                    }
                    else
                    {
                        dropVal = item.IsHex ? Convert.ToInt32(name.Substring(0, pos), 16) : Convert.ToInt32(name.Substring(0, pos));
                    }
                }
                else
                {
                    if (name.Substring(0, 1) != "\n")
                    {
                        dropVal = item.IsHex ? Convert.ToInt32(name, 16) : Convert.ToInt32(name);
                    }
                    else
                    {
                        dropVal = item.IsHex ? Convert.ToInt32(name.Substring(1, name.Length - 1), 16) : Convert.ToInt32(name.Substring(1, name.Length - 1));
                    }
                }

                item.ComboBoxItems.Add(new ItemStruct(name, dropVal));
            }
        }
    }
}
