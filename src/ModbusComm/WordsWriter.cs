/*
 * Builds and checks Modbus RTU frames for function 06, writing a single register. With one value
 * the request is 8 bytes: address byte, 0x06, register address, value and CRC. The reply is
 * expected to be 8 bytes and is checked only through Modbus.CheckData.
 */
using System;
using System.IO;
using StepDriver.Definition;

namespace StepDriver.ModbusComm
{
    class WordsWriter
    {

        public static byte[] Request_Buffer(byte slaveAdd, ushort address, ushort[] val)
        {
            MemoryStream ms = new MemoryStream(8);
            ms.WriteByte(Modbus.SlaveNum); //Slave address
            ms.WriteByte(0x06); //Functional code
            ms.Write(DataAlgorithm.UshortToByteArray(address), 0, 2); //Start address
            for (int i = 0; i < val.Length; i++) //What needs to be written is written into the byte array
            {
                byte[] temp = BitConverter.GetBytes(val[i]);
                ms.WriteByte(temp[1]);
                ms.WriteByte(temp[0]);
            }
            byte[] frame = ms.ToArray();
            // The CRC covers every byte written so far, so its span grows with the number of
            // values, unlike the fixed 6 in WordsReader.
            DataAlgorithm.CalcCrc(frame, frame.Length, out var crc_H, out var crc_L);
            ms.WriteByte(crc_H);
            ms.WriteByte(crc_L);
            byte[] rBuffer = ms.ToArray();
            ms.Close();
            return rBuffer;
        }

        public static ErrCode Response_Buffer(byte[] buf)
        {
            return Modbus.CheckData(buf, 0x06);
        }

        public static int CalcNumToReceive(byte[] buf)
        {
            // The length is fixed at 8 whatever buf holds, which matches a one-value request.
            return 0x08;
        }

        public static int CalcFitLength(int length)
        {
            // Keeps 1..123 as is. Zero, negatives and anything above 123 become 123.
            return length <= 123 && length > 0 ? length : 123;
        }
    }
}
