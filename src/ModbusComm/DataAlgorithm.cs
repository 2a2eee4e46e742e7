/*
 * Modbus frame helpers: standard CRC-16/MODBUS (start 0xFFFF, reflected polynomial 0xA001) and
 * big-endian word splitting.
 */
namespace StepDriver.ModbusComm
{
    internal static class DataAlgorithm
    {
        /// <summary>
        /// CRC-16/MODBUS；high 为先发送的字节（CRC 的低 8 位），low 为后发送的字节
        /// </summary>
        internal static void CalcCrc(byte[] buf, int len, out byte high, out byte low)
        {
            // For "123456789" the CRC is 0x4B37, giving high = 0x37 and low = 0x4B.
            ushort crc = 0xFFFF;
            for (int i = 0; i < len; i++)
            {
                crc ^= buf[i];
                for (int j = 0; j < 8; j++)
                    crc = (crc & 1) != 0 ? (ushort)((crc >> 1) ^ 0xA001) : (ushort)(crc >> 1);
            }
            high = (byte)(crc & 0xFF);
            low = (byte)(crc >> 8);
        }

        /// <summary>
        /// 高字节在前
        /// </summary>
        internal static byte[] UshortToByteArray(ushort value)
        {
            // For 0x1234 this returns {0x12, 0x34}.
            return new[] { (byte)(value >> 8), (byte)(value & 0xFF) };
        }
    }
}
