/*
 * Translates Chinese UI text and communication error codes for display, depending on the current
 * Nation. The static constructor fills one table mapping error codes to Chinese text and another
 * mapping Chinese to English. Tr(ErrCode) turns a code into its Chinese text and passes that to
 * Tr(string), which returns the text unchanged in Chinese mode and otherwise looks it up in Dict.
 * Dict is private and only gains entries through Add(List<string>), so callers must fill it before
 * translating in a non-Chinese mode.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;

namespace StepDriver
{
    class Lang
    {
        /// <summary>
        /// Chinese-to-English pairs registered by the static constructor, keyed by the Chinese
        /// text.
        /// </summary>
        private static Dictionary<string, string> _lang = new Dictionary<string, string>();
        /// <summary>
        /// Maps each error code to its Chinese message; Tr(ErrCode) reads it.
        /// </summary>
        private static Dictionary<Definition.ErrCode, string> _errCode = new Dictionary<Definition.ErrCode, string>();
        /// <summary>
        /// Defaults to Chinese, so Tr returns its input untouched until Nation is changed.
        /// </summary>
        private static string _mNation = N_ZH;

        public const string N_ZH = "zh-CHS";
        public const string N_EN = "en";

        public static string Nation
        {
            get { return _mNation; }
            // No validation: any value other than exactly N_ZH (case-sensitive ordinal comparison)
            // makes Tr consult Dict, not just N_EN.
            set { _mNation = value; }
        }



        #region 对应翻译字典

        /// <summary>
        /// Table read by Tr(string), keyed by Chinese text with the target-language text as value.
        /// </summary>
        private static readonly Dictionary<string, string> Dict = new Dictionary<string, string>();

        #endregion

        #region 翻译列表

        /// <summary>
        /// Runs once before Lang is first used; a duplicate key in any Add call below throws, which
        /// makes the type fail to initialize.
        /// </summary>
        static Lang()
        {
            /*
             * 翻译规则：
             *      1、string must use a ""
             *      2、using / / write comments
             *      3、MessageBox.show only English
             *      4、lable -> Text English
             */  
            #region 非sql语句

            ///参数错误匹配
            Add("找不到参数：", "");

            Add("设置值设置错误！！！", "");
            Add("不存在该参数", "");
            Add("设置值超出范围！！！", "");
            Add("型号：", "");
            Add("固件版本：", "");

            Add("所选对象没有数据，请重新选择！", "");
            Add("没有选择文件！请选择文件", "");

            Add("洁面值", "");
            Add("驱动器值", "");
            Add("预设值", "");


            ////组态编辑器窗口
            Add("文件", "");

            Add("没有找到查找内容！", "");
            Add("参数写入成功！", "");
            Add("参数写入失败，请确认参数修改值是否正确！", "");
            Add("没有找到", "");





            #endregion

            /// 错误码
            Add(Definition.ErrCode.Acknowlege, "Acknowlege", "Acknowlege");
            Add(Definition.ErrCode.GatewayPathUnavailable, "网关路径不可用", "Gateway Path Unavailable ");
            Add(Definition.ErrCode.GatewayTargetDeviceFailedToRespond, "网关目标设备无法响应", "Gateway Target Device Failed To Respond");
            Add(Definition.ErrCode.IllegalAddress, "非法地址", "Illegal Address");
            Add(Definition.ErrCode.IllegalData, "非法数据", "Illegal Data");
            Add(Definition.ErrCode.IllegalFunction, "非法功能码", "Illegal Function");
            Add(Definition.ErrCode.MemoryParityError, "内存奇偶检验错误", "Memory Parity Error");
            Add(Definition.ErrCode.SlaveDeviceBusy, "从站设备繁忙", "Slave Device Busy");
            Add(Definition.ErrCode.SlaveDeviceFailure, "从站设备故障", "Slave Device Failure");
            Add(Definition.ErrCode.Success, "成功", "Success");
            Add(Definition.ErrCode.TimeOut, "通讯超时", "Time out");
            Add(Definition.ErrCode.UnConnect, "通讯未建立", "Communication is not established");
            Add(Definition.ErrCode.SuccessConnected, "成功连接", "Successfully connected");
            Add(Definition.ErrCode.CrcError, "CRC校验错误", "CRC check error");
            Add(Definition.ErrCode.SendDataErr, "发送数据错误", "Send data error");
            Add(Definition.ErrCode.RevcDataErr, "接收数据错误", "Receive data error");
            Add(Definition.ErrCode.CommErr, "通信错误", "Communication error");
        }
        #endregion

        /// <summary>
        /// 添加翻译
        /// </summary>
        /// <param name="zh">需要翻译的text</param>
        /// <param name="en">翻译的目标语言</param>
        private static void Add(string zh, string en)
        {
            // Dictionary.Add throws ArgumentException on a repeated Chinese key.
            _lang.Add(zh, en);
        }
        private static void Add(Definition.ErrCode err, string zh, string en)
        {
            // The Chinese text goes into both tables, so it must be unique across plain entries
            // and error codes alike.
            _errCode.Add(err, zh);
            _lang.Add(zh, en);
        }
        public static void Add(List<string> zhEn)
        {
            // Reads the list as alternating key and value, e.g. ["文件", "File", "成功", "Success"]
            // adds two entries; an odd count makes zhEn[i + 1] throw on the last key.
            for (int i = 0; i < zhEn.Count; i += 2)
            {
                // First pair wins: a later repeat of the same key is skipped rather than
                // overwriting.
                if (Dict.ContainsKey(zhEn[i]))
                {
                    continue;
                }
                Dict.Add(zhEn[i], zhEn[i + 1]);
            }
        }

        /// <summary>
        /// 初始化语言字典
        /// </summary>
        public static void Init()
        {
            // Builds the language package and reads its XML; no Lang field is touched directly
            // here.
            var lang = new LanguagePackage();
            lang.ReadLanguagePackXML();
        }

        /// <summary>
        /// 翻译
        /// </summary>
        /// <param name="err"></param>
        /// <returns></returns>
        public static string Tr(Definition.ErrCode err)
        {
            // Unknown codes yield an empty string; known ones are translated through their Chinese
            // text, so in Chinese mode the Chinese message itself comes back.
            return !_errCode.ContainsKey(err) ? "" : Tr(_errCode[err]);
        }

        /// <summary>
        /// 翻译
        /// </summary>
        /// <param name="zh">需要翻译的中文</param>
        /// <returns></returns>
        public static string Tr(string zh)
        {
            if (Nation == N_ZH) return zh;

            string tmp;
            bool find = Dict.TryGetValue(zh, out tmp);

            if (!find)
            {
                // A missing entry shows a warning box on every call, then falls back to the
                // untranslated input.
                MessageBox.Show($"need translate:{zh}", "翻译", MessageBoxButtons.OK,MessageBoxIcon.Exclamation);
                tmp = zh;
            }
            return tmp;
        }
    }
}
