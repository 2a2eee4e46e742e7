/*
 * Builds and parses Modbus RTU frames for function 03, reading holding registers. Request_Buffer
 * makes the 8-byte request, and CalcNumToReceive derives the expected reply length from that
 * request. Response_Buffer checks the reply through Modbus.CheckData and unpacks the big-endian
 * register words into the caller's array.
 */
using System;
using System.IO;
using StepDriver.Definition;

namespace StepDriver.ModbusComm
{
    class WordsReader
    {

        public static byte[] Request_Buffer(byte slaveAdd, ushort address, ushort count)
        {
            MemoryStream ms = new MemoryStream(8);
            // The address byte is taken from Modbus.SlaveNum.
            ms.WriteByte(Modbus.SlaveNum); //Slave address
            ms.WriteByte(0x03); //Functional code
            ms.Write(DataAlgorithm.UshortToByteArray(address), 0, 2); //Start address
            ms.Write(DataAlgorithm.UshortToByteArray(count), 0, 2); //Quantity
            byte crc_H, crc_L;
            // The CRC covers the first 6 bytes and is appended high output first, the same order
            // Modbus.CheckCrc compares on replies.
            DataAlgorithm.CalcCrc(ms.ToArray(), 6, out crc_H, out crc_L);
            ms.WriteByte(crc_H);
            ms.WriteByte(crc_L);
            byte[] rBuffer = ms.ToArray();
            ms.Close();
            return rBuffer;
        }

        public static ErrCode Response_Buffer(byte[] buf, ushort[] result)
        {
            var errcode = Modbus.CheckData(buf, 0x03); //Check frame data
            if (errcode != ErrCode.Success) return errcode;
            // buf[2] is the reply's data byte count, and the data starts at index 3.
            MemoryStream ms = new MemoryStream(buf[2]);
            for (int i = 0; i < buf[2]; i++)
            {
                ms.WriteByte(buf[i + 3]); //What is read from the register address
            }

            byte[] data = ms.ToArray();
            // Each register arrives high byte first. Swapping the pair before
            // BitConverter.ToUInt16 gives the value on a little-endian machine, so bytes 0x12 0x34
            // become 0x1234.
            for (int i = 0; i < result.Length; i++)
            {
                ms.Flush();
                ms.Position = 0;
                ms.WriteByte(data[2 * i + 1]);
                ms.WriteByte(data[2 * i]);
                result[i] = BitConverter.ToUInt16(ms.ToArray(), 0);
            }
            return errcode;
        }


        public static int CalcNumToReceive(byte[] buf)
        {
            byte[] temp = new byte[2];
            temp[0] = buf[5];
            temp[1] = buf[4];
            // The quantity is read big-endian from bytes 4-5. The reply is that many registers at
            // 2 bytes each, plus address, function code, byte count and 2 CRC bytes. For example,
            // 10 registers gives 25 bytes.
            return BitConverter.ToInt16(temp, 0) * 2 + 5;
        }
        public static int CalcFitLength(int length)
        {
            // Keeps 1..125 as is. Zero, negatives and anything above 125 become 125.
            return length <= 125 && length > 0 ? length : 125;
        }
    }
}
