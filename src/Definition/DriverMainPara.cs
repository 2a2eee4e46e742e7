/*
 * Loads a driver's parameter definitions from an XML library file and answers lookups over them.
 * AllDriverParams.ReadAllParaXml lets AllXmlParameter deserialize the string-typed XmlParaItem
 * records through Project.ReadLib. It then converts each record into a typed DriverParam and keeps
 * them in Paras. Lookups by serial number, by group text and by visibility all scan that list, so
 * ReadAllParaXml must run before any of them can find anything.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace StepDriver.Definition
{
    public class AllDriverParams
    {
        public string Name { get; set; }
        public string FileVersion { get; set; }

        /// <summary>
        /// Holds the converted definitions; ReadAllParaXml clears it first, so a second read
        /// replaces the contents rather than appending to them.
        /// </summary>
        public List<DriverParam> Paras = new List<DriverParam>();

        /// <summary>
        /// 读xml文件
        /// </summary>
        /// <param name="fileName"></param>
        internal void ReadAllParaXml(string fileName)
        {
            Paras.Clear();
            AllXmlParameter allParas = new AllXmlParameter();
            allParas.ReadAllParaXml(fileName);
            this.Name = allParas.Name;
            this.FileVersion = allParas.FileVersion;
            Paras.AddRange(allParas.Paras.ConvertAll(item => item.ConvertParam()));
        }

        /// <summary>
        /// Returns the address of the first definition whose serial number equals serialNum
        /// exactly. An unknown serial throws an Exception whose message is Lang.Tr of a fixed text
        /// followed by the serial number.
        /// </summary>
        internal ushort GetModbusAddr(string serialNum)
        {
            int i = Paras.FindIndex(p => p.SerialNum.Equals(serialNum));
            if (i != -1)
            {
                return Paras[i].ModbusAddress;
            }

            throw new Exception(Lang.Tr("找不到参数：") + serialNum);
        }

        /// <summary>
        /// Same lookup as GetModbusAddr, but it returns the definition object held in Paras itself.
        /// Changes made through it are therefore seen by every later lookup.
        /// </summary>
        internal DriverParam GetDriverParam(string serialNum)
        {
            int i = Paras.FindIndex(p => p.SerialNum.Equals(serialNum));
            if (i != -1)
            {
                return Paras[i];
            }

            throw new Exception(Lang.Tr("找不到参数：") + serialNum);
        }

        /// <summary>
        /// 获取某组的所有参数, 包括隐藏参数
        /// 如果group为ParameterGroup.All, 则获取所有参数
        /// </summary>
        internal List<DriverParam> GetGroupParams(string group)
        {
            // When group is the name of ParameterGroup.All, every serial starting with 'P' is
            // selected. Any other text is a substring test, so "U0" matches "U0-03" and also any
            // longer serial that contains it. Hidden entries are kept.
            return Paras.FindAll(p =>
                group == ParameterGroup.All.ToString() ? p.SerialNum[0] == 'P' : p.SerialNum.Contains(group));
        }

        /// <summary>
        /// True only when some serial contains str and the group that GetGroupParams(str) selects
        /// has at least one entry with IsHide false. A group made only of hidden parameters gives
        /// false.
        /// </summary>
        internal bool IsExist(string str)
        {
            bool exist = Paras.Exists(p => p.SerialNum.Contains(str));
            if (!exist) return false;

            List<DriverParam> params1 = GetGroupParams(str);
            List<DriverParam> params2 = params1.FindAll(t => !t.IsHide);
            return params2.Count > 0;
        }
    }

    [Serializable]
    public class AllXmlParameter
    {
        public string Name { get; set; }
        public string FileVersion { get; set; }
        [XmlArrayItem(typeof(XmlParaItem))]
        public List<XmlParaItem> Paras = new List<XmlParaItem>();
        public AllXmlParameter() { }

        /// <summary>
        /// Because obj is passed by ref, ReadLib can replace it. The three fields are copied back
        /// from obj so this instance holds the loaded values either way.
        /// </summary>
        public void ReadAllParaXml(string fileName)
        {
            object obj = this;
            Project.ReadLib(ref obj, fileName);

            this.Name = ((AllXmlParameter)obj).Name;
            this.FileVersion = ((AllXmlParameter)obj).FileVersion;
            this.Paras = ((AllXmlParameter)obj).Paras;
        }
    }
    /// <summary>
    /// 所有参数信息
    /// </summary>
    public class DriverParam
    {
        /// <summary>
        /// 系列名：U0-03;  U3-15
        /// </summary>
        public string SerialNum;

        /// <summary>
        /// 名字
        /// </summary>
        public string Name;

        /// <summary>
        /// 参数对应的modbus地址
        /// </summary>
        public ushort ModbusAddress;

        /// <summary>
        /// 默认值
        /// </summary>
        public int DefaultVal;

        /// <summary>
        /// 最大值
        /// </summary>
        public int Max;

        /// <summary>
        /// 最小值
        /// </summary>
        public int Min;

        /// <summary>
        /// 参数的字符类型，无符号，有符号
        /// </summary>
        public bool IsUnsigned;

        /// <summary>
        /// 是否是16禁止数
        /// </summary>
        public bool IsHex;

        /// <summary>
        /// 详细说明
        /// </summary>
        public string Description;

        /// <summary>
        /// 单位
        /// </summary>
        public string Unit;

        /// <summary>
        /// 在功能码中子地址，字节里的起始基地址
        /// </summary>
        public int StartBit;

        /// <summary>
        /// 在功能码中子地址，字节里的位长度
        /// </summary>
        public int BitLength;

        /// <summary>
        /// 是否为隐藏参数
        /// </summary>
        public bool IsHide;

        /// <summary>
        /// 下拉菜单选项
        /// </summary>
        public List<ItemStruct> ComboBoxItems = new List<ItemStruct>();
    }
}
