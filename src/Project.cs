/*
 * Global static state that all windows share: connection, enable, alarm and open-file flags, the
 * current driver project and sampling data, serial port and configuration objects, the opened
 * parameter library archive, and paths under the application folder. ReadLib extracts one archive
 * entry into memory and deserializes it as XML.
 */
using System.IO;
using System.IO.Ports;
using System.Xml.Serialization;
using Ionic.Utils.Zip;
using StepDriver.Definition;

namespace StepDriver
{
    /// <summary>
    /// 全局工程状态
    /// </summary>
    internal static class Project
    {
        /// <summary>
        /// 串口是否在线
        /// </summary>
        internal static bool SerialPortState;

        /// <summary>
        /// 驱动器是否使能
        /// </summary>
        internal static bool IsEnable;

        /// <summary>
        /// 驱动器是否报警
        /// </summary>
        internal static bool IsAlarm;

        /// <summary>
        /// 是否打开了文件
        /// </summary>
        internal static bool IsOpenFile;

        internal static DriverProject Driver = new DriverProject();

        internal static DriverPro DriverData = new DriverPro { SampData = new SampConfigAndData() };

        internal static SerialPortsConfig SpConfig = new SerialPortsConfig();

        internal static SerialPort SerialPort = new SerialPort();

        /// <summary>
        /// 参数库压缩包
        /// </summary>
        internal static ZipFile ParaLibZip;

        internal static AlarmInfos AlarmInfo = new AlarmInfos();

        internal static string ParaLibPath = $"{Utility.AppPath}/ParaLib.zip";
        internal static string SetupIniPath = $"{Utility.AppPath}/config/Setup.ini";
        internal static string SoftSetupIniPath = $"{Utility.AppPath}/config/SoftSetup.ini";

        /// <summary>
        /// 从参数库中读取xml条目，obj 的类型决定反序列化的类型
        /// </summary>
        internal static void ReadLib(ref object obj, string entry)
        {
            // ParaLibZip must already be open, and obj must be non-null because its runtime type
            // picks the serializer; obj is replaced by the new object.
            using (var stream = new MemoryStream())
            {
                ParaLibZip.Extract(entry, stream);
                // The stream is rewound after extraction, otherwise deserialization would start at
                // its end.
                stream.Seek(0, SeekOrigin.Begin);
                obj = new XmlSerializer(obj.GetType()).Deserialize(stream);
            }
        }
    }
}
