using System;
using System.Diagnostics;
using System.IO.Ports;
using StepDriver.Definition;
using System.Linq;
using System.Collections.Generic;

namespace StepDriver.ModbusComm
{
    class Modbus
    {
        /// <summary>
        /// serialport instance
        /// </summary>
        private static SerialPort _serialPort;

        static readonly object Locker = new object();

        /// <summary>
        /// Keys are the drive's baud-rate codes from parameter P7-01.0～1; a code not listed here
        /// makes RefreshPort throw KeyNotFoundException.
        /// </summary>
        private static readonly Dictionary<int, int> _baudRate = new Dictionary<int, int>() { { 4, 4800 }, { 5, 9600 }, { 6, 19200 },
                                                                                        { 7, 38400 }, { 8, 57600 },{ 9, 115200 },
                                                                                          {10,192000},{11,256000},{12,288000} };
        /// <summary>
        /// Drive code 0 means two stop bits and code 2 means one; the value is cast straight to
        /// System.IO.Ports.StopBits, where 1 is One and 2 is Two.
        /// </summary>
        private static readonly Dictionary<int, int> _stopBits = new Dictionary<int, int>() { { 0, 2 }, { 2, 1 } };

        /// <summary>
        /// Parity codes pass through unchanged and are cast to System.IO.Ports.Parity (0 None, 1
        /// Odd, 2 Even).
        /// </summary>
        private static readonly Dictionary<int, int> _parity = new Dictionary<int, int>() { { 0, 0 }, { 1, 1 }, { 2, 2 } };

        /// <summary>
        /// Slave address
        /// </summary>
        internal static byte SlaveNum = 1;

        /// <summary>
        /// number of retry attempts
        /// </summary>
        internal static int RetryNum = 3;

        /// <summary>
        /// Throws NullReferenceException if Init has never run, because _serialPort starts out
        /// null.
        /// </summary>
        internal static bool IsOpen => _serialPort.IsOpen;

        /// <summary>
        /// Initialize
        /// </summary>
        /// <param name="sp">Serial Port </param>
        /// <param name="timeout">overtime</param>
        /// <param name="retryNum">retry attempts</param>
        internal static void Init(SerialPort sp, int timeout, int retryNum)
        {
            // Takes the same lock as SendAndReceive so the port is not swapped while a request and its
            // reply are in progress.
            lock (Locker)
            {
                _serialPort = sp;
                _serialPort.Open();
            }
        }

        internal static void Close()
        {
            try
            {
                if (_serialPort != null)
                {
                    _serialPort.Close();
                    _serialPort.Dispose();
                }
            }
            catch (Exception)
            {
            }
        }

        private static ErrCode SendData(byte[] sbuf)
        {
            if (_serialPort == null) return ErrCode.UnConnect;

            try
            {
                // Stale bytes from an earlier timed-out reply are dropped, so the next read starts
                // at the new frame.
                _serialPort.DiscardInBuffer();
                _serialPort.DiscardOutBuffer();
                _serialPort.Write(sbuf, 0, sbuf.Length);
                return ErrCode.Success;
            }
            catch
            {
                return ErrCode.SendDataErr;
            }
        }

        /// <summary>
        /// Blocks until exactly num bytes arrive; a slave that sends fewer ends in
        /// TimeoutException, and res then holds only the bytes that came (none when it is silent).
        /// </summary>
        private static ErrCode ReciveData(int num, out byte[] res)
        {
            res = new byte[num];
            if (_serialPort == null) return ErrCode.UnConnect;
            int tempOff = 0;
            try
            {
                while (num != 0)
                {
                    int n = _serialPort.Read(res, tempOff, num);
                    tempOff += n;
                    num -= n;
                }

                return ErrCode.Success;
            }
            catch (TimeoutException)
            {
                Array.Resize(ref res, tempOff);
                return ErrCode.TimeOut;
            }
            catch
            {
                return ErrCode.RevcDataErr;
            }
        }



        /// <summary>
        /// Check the correctness of the return data CRC
        /// </summary>
        /// <param name="buf">Received data</param>
        /// <returns>ErrorCode.Success:CRC passed（ErrCode.Success）</returns>
        private static ErrCode CheckCrc(byte[] buf)
        {
            if (buf.Length < 3) //frame data length is less than three bytes, the test fails (it should theoretically be 5)
            {
                return ErrCode.CrcError;
            }
            else
            {
                byte high, low;
                DataAlgorithm.CalcCrc(buf, buf.Length - 2, out high, out low);//CRC check code of the received data
                if (low != buf[buf.Length - 1] || high != buf[buf.Length - 2])
                {
                    return ErrCode.CrcError;
                }
            }

            return ErrCode.Success;
        }

        /// <summary>
        /// Check the returned data
        /// </summary>
        /// <param name="buf">Returned data</param>
        /// <param name="funcode">function code of the request</param>
        public static ErrCode CheckData(byte[] buf, byte funcode)
        {
            if (buf.Length < 3)//frame data length is less than three bytes, the test fails (it should theoretically be 5)
            {
                return ErrCode.TimeOut;
            }
            else if (buf[1] == (0x80 + funcode))//Exception function code returned is the request function code +0x80
            {
                return ErrorType(buf[2]);//Check the exception function code
            }
            return CheckCrc(buf);//Check CRC
        }
        /// <summary>
        /// Check exception function code(Returns an error code for the exception)
        /// </summary>
        public static ErrCode ErrorType(byte b)
        {
            switch (b)
            {
                case 0x01: return ErrCode.IllegalFunction;
                case 0x02: return ErrCode.IllegalAddress;
                case 0x03: return ErrCode.IllegalData;
                // Exception code 0x04 (slave device failure) is reported as a timeout.
                case 0x04: return ErrCode.TimeOut;
                default: return ErrCode.IllegalData;
            }
        }

        #region Communication base function

        internal static void RefreshTimeOutAndRetries(int timeout, int retryNum)
        {
            if (_serialPort == null) return;
            RetryNum = retryNum;
            _serialPort.ReadTimeout = timeout;
        }

        private static ErrCode SendAndReceive(byte[] sbuf, int receiveLength, out byte[] vals)
        {
            vals = new byte[1];
            var errCode = ErrCode.Success;
            // Each attempt holds the lock only for one send and receive, so other callers can
            // interleave between retries.
            for (var i = 0; i < RetryNum; i++)
            {
                lock (Locker)
                {
                    errCode = SendData(sbuf);
                    if (errCode == ErrCode.Success)
                    {
                        errCode = ReciveData(receiveLength, out vals);
                        // A short exception reply (5 bytes) never fills the expected length, so
                        // after a timeout the partial buffer is checked to tell a timeout apart
                        // from a Modbus exception.
                        if (errCode == ErrCode.TimeOut)
                            errCode = CheckData(vals, sbuf[1]);
                    }

                    if (errCode == ErrCode.Success)
                    {
                        break;
                    }
                }
            }

            if (errCode != ErrCode.Success) return errCode;

            // The frame is checked again after the loop, so an exception or CRC error is returned
            // even when the receive succeeded.
            return CheckData(vals, sbuf[1]);
        }
        #endregion


        #region 03H

        public static ErrCode ReadHoldingRegisters(ushort startAddress, ushort numberOfPoints, out short[] vals, Action<int> progress = null)
        {
            vals = new short[numberOfPoints];
            ushort[] value;
            ErrCode errCode = ReadHoldingRegisters(startAddress, numberOfPoints, out value, progress);
            if (errCode != ErrCode.Success) return errCode;
            vals = Array.ConvertAll(value, tmp => (short)tmp);
            return errCode;
        }


        /// <summary>
        /// function 03H  Read multiple registers
        /// </summary>
        /// <param name="startAddress">Start address(0-65535)</param>
        /// <param name="numberOfPoints">Quantity (1-125)</param>
        /// <param name="vals">return value</param>
        /// <param name="progress">Progress bar notification function</param>
        /// <returns>Error code. Success: success. In addition, see the ErrorCode enumeration</returns>
        public static ErrCode ReadHoldingRegisters(ushort startAddress, ushort numberOfPoints, out ushort[] vals, Action<int> progress = null)
        {
            vals = new ushort[numberOfPoints];

            try
            {
                ushort maxLength = 125;
                // Number of extra 125-register blocks; for example 300 points gives time = 2, that
                // is blocks of 125, 125 and 50.
                int time = (numberOfPoints - 1) / maxLength;
                for (int i = 0; i <= time; i++)
                {
                    ErrCode errcode;
                    if (i == time)
                    {
                        int lastLen = numberOfPoints - maxLength * i;
                        ushort[] temp = new ushort[lastLen];
                        errcode = ReadWords_Core(SlaveNum, (ushort)(startAddress + i * maxLength), temp);
                        if (errcode != ErrCode.Success)
                            return errcode;
                        Array.Copy(temp, 0, vals, i * maxLength, lastLen);
                    }
                    else
                    {
                        ushort[] temp = new ushort[maxLength];
                        errcode = ReadWords_Core(SlaveNum, (ushort)(startAddress + i * maxLength), temp);
                        if (errcode != ErrCode.Success)
                            return errcode;
                        Array.Copy(temp, 0, vals, i * maxLength, maxLength);
                    }
                    if (progress == null) continue;

                    if (i == time)
                        progress(100);
                    else
                        progress(i * 100 / time);
                }

                return ErrCode.Success;
            }
            catch (TimeoutException)
            {
                return ErrCode.TimeOut;
            }
        }

        /// <summary>
        /// Read a single register.
        /// </summary>
        /// <param name="registerAddress">Address of register to be read</param>
        /// <param name="value">The address refers to its content</param>
        /// <returns>Error code. Success: success. In addition, see the ErrorCode enumeration</returns>
        public static ErrCode ReadSingleRegister(ushort registerAddress, ushort[] value)
        {
            try
            {
                // value.Length sets how many registers are read, so it works for more than one
                // register despite the name.
                return ReadWords_Core(SlaveNum, registerAddress, value);
            }
            catch (TimeoutException)
            {
                return ErrCode.TimeOut;
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message);
                throw;
            }
        }

        #endregion


        #region 06H

        /// <summary>
        /// Write a single register.
        /// </summary>
        /// <param name="registerAddress">Address of register to be written</param>
        /// <param name="value">Data to write in the register</param>
        /// <returns>Error code. Success: success. In addition, see the ErrorCode enumeration</returns>
        public static ErrCode WriteSingleRegister(ushort registerAddress, ushort value)
        {
            try
            {
                return WriteWords_Core(SlaveNum, registerAddress, value);
            }
            catch (TimeoutException)
            {
                return ErrCode.TimeOut;
            }
            catch (Exception ex)
            {
                Debug.Print(ex.Message);
                throw;
            }
        }

        #endregion

        #region algorithm of communication

        /// <summary>
        /// Read multiple registers starting at the given address
        /// </summary>
        /// <param name="slaveAdd">Slave address</param>
        /// <param name="address">Start address</param>
        /// <param name="result">return the value to client</param>
        /// <returns></returns>
        static ErrCode ReadWords_Core(byte slaveAdd, ushort address, ushort[] result)
        {
            byte[] sbuf = WordsReader.Request_Buffer(slaveAdd, address, (ushort)result.Length);
            ErrCode errcode = SendAndReceive(sbuf, WordsReader.CalcNumToReceive(sbuf), out var rBytes);
            return errcode != ErrCode.Success ? errcode : WordsReader.Response_Buffer(rBytes, result);
        }

        static ErrCode WriteWords_Core(byte slaveAdd, ushort address, ushort value)
        {
            byte[] sbuf = WordsWriter.Request_Buffer(slaveAdd, address, new[] { value });
            ErrCode errcode = SendAndReceive(sbuf, WordsWriter.CalcNumToReceive(sbuf), out var rbBytes);
            return errcode != ErrCode.Success ? errcode : WordsWriter.Response_Buffer(rbBytes);
        }

        #endregion

        /// <summary>
        /// Write a parameter
        /// </summary>
        /// <param name="driverVal"></param>
        /// <param name="errMsg"></param>
        /// <returns></returns>
        internal static bool SingleWrite(DriverVal driverVal, out string errMsg)
        {
            return MultipleWrite(new List<DriverVal> { driverVal }, out errMsg);
        }

        /// <summary>
        /// Write multiple parameters
        /// </summary>
        /// <param name="allParaItems"></param>
        /// <param name="errMsg"></param>
        internal static bool MultipleWrite(List<DriverVal> allParaItems, out string errMsg)
        {
            errMsg = "";
            if (allParaItems.Count == 0) return true;

            // Each DriverVal is matched to its parameter definition by SerialNum; TarValue may
            // then insert extra entries into allParaItems.
            var paras = allParaItems.ConvertAll(a => Project.Driver.ParameterList.GetDriverParam(a.SerialNum));
            // A bit field whose register can't be read is not written, so its other bits stay.
            var readErr = TarValue(paras, ref allParaItems);
            if (readErr != ErrCode.Success)
            {
                errMsg = Lang.Tr(readErr);
                return false;
            }
            // After TarValue, each 32-bit parameter fills two slots, low word then high word, so
            // addresses lines up index for index with allParaItems.
            List<ushort> addresses = new List<ushort>();
            for (int i = 0; i < paras.Count; i++)
            {
                addresses.Add(paras[i].ModbusAddress);
                if (paras[i].BitLength == 32)
                    addresses.Add((ushort)(paras[i].ModbusAddress + 1));
            }

            for (var j = 0; j < addresses.Count; j++)
            {
                // The value is cast to ushort, so only the low 16 bits of each entry are written.
                var errcode = WriteSingleRegister(addresses[j], (ushort)allParaItems[j].Value);
                if (errcode != ErrCode.Success)
                {
                    errMsg +=
                        $"{allParaItems[j].SerialNum}：{Lang.Tr(errcode)}\r\n";
                }
            }

            // Writing continues past a failed register; the result is false if any register
            // failed.
            return string.IsNullOrEmpty(errMsg);
        }

        internal static ErrCode SingleRead(DriverVal allParaItem, out DriverVal driverVal)
        {
            driverVal = new DriverVal();
            var errCode = MultipleRead(new List<DriverVal> { allParaItem }, out var vals);
            if (errCode == ErrCode.Success)
                driverVal = vals[0];
            return errCode;
        }


        /// <summary>
        /// Read a single parameter
        /// </summary>
        /// <param name="allParaItem"></param>
        /// <param name="driverVal"></param>
        /// <returns></returns>
        internal static ErrCode SingleRead(DriverParam allParaItem, out DriverVal driverVal)
        {
            driverVal = new DriverVal();
            var errCode = MultipleRead(new List<DriverParam> { allParaItem }, out var vals);
            if (errCode == ErrCode.Success)
                driverVal = vals[0];
            return errCode;
        }

        /// <summary>
        /// Read multiple parameters
        /// </summary>
        /// <param name="allParaItems"></param>
        /// <param name="vals"></param>
        /// <param name="processbarNotify"></param>
        /// <returns></returns>
        internal static ErrCode MultipleRead(List<DriverParam> allParaItems, out List<DriverVal> vals, Action<int> processbarNotify = null)
        {
            var driValItems = allParaItems.ConvertAll(item => new DriverVal(item.SerialNum, 0));
            return MultipleRead(driValItems, out vals, processbarNotify);
        }

        /// <summary>
        /// read multiple parameters
        /// </summary>
        /// <param name="allParaItems">read parameter</param>
        /// <param name="vals">Value of read parameters (in turn)</param>
        /// <param name="processbarNotify"></param>
        /// <returns>ErrCode.Success on success, otherwise the error code</returns>
        internal static ErrCode MultipleRead(List<DriverVal> allParaItems, out List<DriverVal> vals, Action<int> processbarNotify = null)
        {
            vals = new List<DriverVal>();
            List<ushort> addresses = new List<ushort>();//parameter address list Parse parameter information
            var paras = allParaItems.ConvertAll(a => Project.Driver.ParameterList.GetDriverParam(a.SerialNum));
            paras.ForEach(tmp =>
            {
                addresses.Add(tmp.ModbusAddress);
                // A 32-bit value spans two consecutive registers and a 64-bit value spans four;
                // each address is listed so grouping can merge contiguous runs.
                if (tmp.BitLength == 32 || tmp.BitLength == 64)
                    addresses.Add((ushort)(tmp.ModbusAddress + 1));
                if (tmp.BitLength == 64)
                {
                    addresses.Add((ushort)(tmp.ModbusAddress + 2));
                    addresses.Add((ushort)(tmp.ModbusAddress + 3));
                }
            });

            // Each group is taken to be a count of contiguous addresses; addresses[first] is the
            // first address of the next run.
            var groups = Utility.Grouping(addresses);       //Group by address Read data
            var dataList = new List<ushort>();
            var first = 0;                                  //Subscript
            var temp = 0;
            foreach (var count in groups)
            {
                var errcode = ReadHoldingRegisters(addresses[first], count, out ushort[] words);       //Read data
                if (errcode != ErrCode.Success)
                    return errcode;
                dataList.AddRange(new List<ushort>(words));
                first += count;
                // Integer division makes each step 100 / count; for 3 groups that is 0, 33, 66, so
                // the bar never reaches 100 here.
                processbarNotify?.Invoke(temp++ * (100 / groups.Count));
            }

            vals = DataProcessing(paras, dataList, allParaItems);
            return ErrCode.Success;
        }

        /// <summary>
        /// Merges bit-field parameters into whole register values and splits 32-bit parameters into
        /// two register entries, changing param in place.
        /// </summary>
        private static ErrCode TarValue(List<DriverParam> realparam, ref List<DriverVal> param)
        {
            var val = new ushort[1];//stored value
            ushort storedAddress = 0;//stored address
            var sameCounter = 0;
            for (int i = 0, j = 0; i < realparam.Count; i++, j++)
            {
                // BitLength 0 and 32 are whole-register parameters; any other length is a bit
                // field inside one register.
                if (realparam[i].BitLength != 0 && realparam[i].BitLength != 32)
                {
                    // The register is read from the drive only once for each run of bit fields
                    // sharing an address, so the fields write into the current value.
                    if (val[0] == 0 && storedAddress == 0 || storedAddress != realparam[i].ModbusAddress)//first time or change of address
                    {
                        sameCounter = 0;
                        storedAddress = realparam[i].ModbusAddress;
                        // A failed read ends the merge with its error code.
                        var errCode = ReadHoldingRegisters(storedAddress, 1, out ushort[] results);
                        if (errCode != ErrCode.Success) return errCode;
                        val = results;
                        val[0] = (ushort)Utility.BitWrite((short)param[j].Value, val[0], realparam[i].StartBit, realparam[i].BitLength);
                        param[j].Value = val[0];
                    }
                    else
                    {
                        sameCounter++;
                        val[0] = (ushort)Utility.BitWrite((short)param[j].Value, val[0], realparam[i].StartBit, realparam[i].BitLength);
                        param[j].Value = val[0];
                        // Earlier fields in the same run are given the fully merged word, so every
                        // entry writes the same final value.
                        for (var n = 1; n <= sameCounter; n++)//backward refresh
                        {
                            param[j - n].Value = param[j].Value;
                        }
                    }
                }

                if (realparam[i].BitLength != 32) continue;
                // A 32-bit SerialNum holds two names joined by "～"; the first names the low
                // word and the second the high word.
                string[] serialNum = param[j].SerialNum.Split(new[] { "～" }, StringSplitOptions.RemoveEmptyEntries);
                List<int> values = WritePulseParas(param[j].SerialNum, param[j].Value);
                DriverVal driverVal = new DriverVal
                {
                    SerialNum = serialNum[1],
                    Value = values[1]
                };
                // The high word is inserted straight after the low word and j skips it, so j
                // stays one ahead of i for each split made so far.
                param.Insert(j + 1, driverVal);
                param[j].SerialNum = serialNum[0];
                param[j].Value = values[0];
                j++;
            }
            return ErrCode.Success;
        }

        public static int ReadPulseParas(string serialnum, int value, int data)
        {
            // Parameters without "U0" are held in decimal, high*10000 + low (12345 comes from 1
            // and 2345); U0 parameters use (high << 16) | low, with low taken as its 16 bits alone.
            return JudgeParaMergeWay(serialnum) ? data + value * 10000 : (data & 0xFFFF) | value << 16;
        }

        private static bool JudgeParaMergeWay(string serialNum)
        {
            return !serialNum.Contains("U0");
        }

        private static List<int> WritePulseParas(string serialnum, int value)
        {
            List<int> values = new List<int>();
            if (JudgeParaMergeWay(serialnum))
            {
                // The reverse of ReadPulseParas: 123456 splits into 3456 and 12; U0 values split
                // into 16-bit halves.
                values.Add(value % 10000);
                values.Add(value / 10000);
            }
            else
            {
                values.Add(value & 0xFFFF);
                values.Add((int)((value & 0xFFFF0000) >> 16));
            }
            return values;
        } 

        /// <summary>
        /// Data splicing
        /// </summary>
        /// <param name="paras">Parameter structure</param>
        /// <param name="data">original data</param>
        /// <param name="sparam">Parameter</param>
        public static List<DriverVal> DataProcessing(List<DriverParam> paras, List<ushort> data, List<DriverVal> sparam)
        {
            List<DriverVal> drivervals = new List<DriverVal>();
            // i walks the register words and j the parameters; i moves ahead by the extra words
            // that 32- and 64-bit entries take up.
            for (int i = 0, j = 0; i < data.Count && j < paras.Count; i++, j++)
            {
                DriverVal driverVal = new DriverVal() { SerialNum = sparam[j].SerialNum };
                if (paras[j].BitLength == 32||paras[j].BitLength == 64)
                {
                    if (paras[j].BitLength == 32)
                    {
                        int high = Utility.TypeConversion(data[i + 1], paras[j].IsUnsigned);
                        int low = Utility.TypeConversion(data[i], paras[j].IsUnsigned);

                        if (paras[j].SerialNum == "U0-14～U0-15")
                        {
                            // Sign and magnitude: bit 15 of the high word is the sign, and << 17
                            // >> 1 puts the other 15 high bits at 16 and above, beside the low 16 bits.
                            int ret = (high << 17 >> 1) | (low & 0xFFFF);
                            ret = Utility.BitsRead((short)data[i + 1], 15, 1) ? -ret : ret;
                            driverVal.Value = ret;
                        }
                        else
                        {
                            driverVal.Value = ReadPulseParas(paras[j].SerialNum, high, low);
                        }

                        drivervals.Add(driverVal);
                        i++;
                    }

                    if (paras[j].BitLength == 64)
                    {
                        driverVal.Value = data[i];
                        drivervals.Add(driverVal);
                        // A 64-bit parameter gives four separate entries, and the last three have
                        // empty names.
                        drivervals.Add(new DriverVal("", data[i + 1]));
                        drivervals.Add(new DriverVal("", data[i + 2]));
                        drivervals.Add(new DriverVal("", data[i + 3]));
                        i += 3;
                    }
                }
                else
                {
                    driverVal.Value = Utility.ReadBits(paras[j],Utility.TypeConversion(data[i], paras[j].IsUnsigned));
                    drivervals.Add(driverVal);
                }
            }
            return drivervals;
        }

        #region Serial port parameter processing

        /// <summary>
        /// Refresh the communication port
        /// </summary>
        /// <param name="items"></param>
        public static void RefreshPort(List<DriverVal> items)
        {
            // The lock keeps other traffic off the port while it is closed, reconfigured and
            // reopened.
            if (items == null || items.Count == 0)return;
            
                lock (Locker)
                {
                    int i = items.FindIndex(item => item.SerialNum == "P7-00");
                    if (i != -1) SlaveNum = (byte)items[i].Value;

                    i = items.FindIndex(item => item.SerialNum == "P7-01.0～1");
                    if (i != -1) Project.SpConfig.RefreshBaudRate(_baudRate[items[i].Value]);

                    i = items.FindIndex(item => item.SerialNum == "P7-01.2");
                    if (i != -1) Project.SpConfig.RefreshStopBits(_stopBits[items[i].Value]);

                    i = items.FindIndex(item => item.SerialNum == "P7-01.3");
                    if (i != -1) Project.SpConfig.RefreshParity(_parity[items[i].Value]);
                    // The port is reopened with the new settings, and they are saved only after
                    // the reopen succeeds.
                    Project.SpConfig.InitSerialPort(Project.SerialPort, 500);
                    Init(Project.SerialPort, 500, RetryNum);

                    Project.SpConfig.WriteXml();
                }
            
        }
        #endregion
    }
}
