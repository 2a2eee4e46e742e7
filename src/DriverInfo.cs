/*
 * Holds what is known about the connected drive in static fields and reads it over Modbus.
 * ReadDriverInfo reads one block of nine holding registers for identity numbers, versions and the
 * base sampling frequency. GetDriverStatusInfo polls the enable word, the sixteen alarm bits and,
 * when Model says so, the EtherCAT error code. InformationProcessing refreshes Model and
 * NaturalFrequency from values already read into a project. Other windows read Model and
 * EtherCatErrCode after these calls.
 */
using System.Collections.Generic;
using StepDriver.Definition;
using StepDriver.ModbusComm;
using StepDriver.WaveformCurve;

namespace StepDriver
{
    /// <summary>
    /// 当前连接的驱动器信息
    /// </summary>
    internal static class DriverInfo
    {
        /// <summary>
        /// 驱动器型号
        /// </summary>
        internal static DriveModel Model = new DriveModel();

        /// <summary>
        /// 示波器基准采样频率
        /// </summary>
        internal static int NaturalFrequency;

        /// <summary>
        /// EtherCAT 错误码
        /// </summary>
        internal static ushort EtherCatErrCode;

        private const ushort AlarmAddr = 0x1100;          // U1-00
        private const ushort EtherCatAlarmAddr = 0x1101;  // U1-01

        /// <summary>
        /// 读取驱动器型号、版本和基准频率（0x1201..0x1209）
        /// </summary>
        internal static ErrCode ReadDriverInfo(out DriveModel model)
        {
            model = new DriveModel();
            // Nine registers start at the Type address, so data[i] holds address Type + i and
            // data[8] is the last of the block.
            var ec = Modbus.ReadHoldingRegisters((ushort)DriverInfoAddrEnum.Type, 9, out ushort[] data);
            if (ec != ErrCode.Success) return ec;
            model.DriveModelNum = data[0];
            model.DriveSerialNum = data[1];
            model.ModelVal = data[2];
            // Versions are formatted as four uppercase hex digits, e.g. 0x0102 becomes "0102".
            model.SoftVer = data[(int)DriverInfoAddrEnum.SoftVer - (int)DriverInfoAddrEnum.Type].ToString("X4");
            model.HardVer = data[7].ToString("X4");
            // This must follow the three identity assignments because the name lookup matches on
            // them.
            model.DriverType = GetTypeName(model);
            // This updates the static field as a side effect, while the model itself is returned
            // only through the out parameter.
            NaturalFrequency = data[8];
            return ec;
        }

        private static string GetTypeName(DriveModel model)
        {
            // The series list is read again on every call, and when no entry matches all three
            // numbers the name is empty.
            var serials = new List<DriverSerial>();
            DriverSerial.ReadFromFile(ref serials);
            var serial = serials.Find(s => s.DriveModel == model.DriveModelNum && s.DriveSeries == model.DriveSerialNum && s.ModelVal == model.ModelVal);
            return serial?.Name ?? "";
        }

        /// <summary>
        /// 读取使能状态和报警信息
        /// </summary>
        internal static ErrCode GetDriverStatusInfo(out bool isENA, out List<int> alarmNo, out bool isAlarm)
        {
            // The outputs get defaults first so they are defined when a read fails and the method
            // returns early.
            isENA = false;
            alarmNo = new List<int>();
            isAlarm = false;
            var ec = Modbus.ReadHoldingRegisters(TestRunForm.EnableAdd, 1, out ushort[] enable);
            if (ec != ErrCode.Success) return ec;
            isENA = enable[0] == TestRunForm.StartEnable;

            ec = Modbus.ReadHoldingRegisters(AlarmAddr, 1, out ushort[] alarm);
            if (ec != ErrCode.Success) return ec;
            // Each bit position from 0 to 15 for which BitsRead reports true is added in ascending
            // order.
            for (int i = 0; i < 16; i++)
            {
                if (Utility.BitsRead((short)alarm[0], i, 1)) alarmNo.Add(i);
            }

            // The code is reset before the optional read, so a model without EtherCAT alarms, or a
            // failed read, leaves 0 instead of an old code.
            EtherCatErrCode = 0;
            if (Model.IsNeedReadEtherCatAlarm)
            {
                ec = Modbus.ReadHoldingRegisters(EtherCatAlarmAddr, 1, out ushort[] code);
                if (ec != ErrCode.Success) return ec;
                EtherCatErrCode = code[0];
                // isAlarm comes only from the EtherCAT code and stays false for models that do not
                // read it.
                isAlarm = EtherCatErrCode != 0;
            }
            return ec;
        }

        /// <summary>
        /// 根据读到的参数更新驱动器信息
        /// </summary>
        internal static void InformationProcessing(DriverProject project)
        {
            // Looks up a value by serial number and falls back to the current value, so parameters
            // missing from the project leave the fields unchanged.
            int Get(string serialNum, int old) => project.DriverValueList.Find(v => v.SerialNum == serialNum)?.Value ?? old;
            Model.DriveModelNum = Get("U2-01", Model.DriveModelNum);
            Model.DriveSerialNum = Get("U2-02", Model.DriveSerialNum);
            Model.ModelVal = Get("U2-03", Model.ModelVal);
            NaturalFrequency = Get("U2-09", NaturalFrequency);
        }

        /// <summary>
        /// 由 P8-20/P8-21 两个字还原触发阈值
        /// </summary>
        internal static string GetTriggerThreshold(ushort channel, short low, short high)
        {
            // The two words are packed low first and then high, ChannelValue decodes them for the
            // given channel, and the result is formatted as a float.
            var bytes = Utility.ShortArrayToByteArray(new[] { (ushort)low, (ushort)high });
            return ((float)SampleConfig.ChannelValue(bytes, channel)).ToString();
        }
    }
}
