/*
 * Tests the Modbus layer's framing and failure paths: the CRC on a read request, exception and
 * short replies, a drive that stays silent, the port list, and a bit-field write whose register
 * read goes unanswered. The last test builds its own cable and plays the drive itself.
 */
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Threading;
using StepDriver.Definition;
using StepDriver.ModbusComm;
using StepDriver.WaveformCurve;
using Xunit;

namespace StepDriver.Tests
{
    public class ModbusTests
    {
        [Fact]
        public void ReadRequestCarriesModbusCrcAndCheckDataRejectsACorruptedFrame()
        {
            var frame = WordsReader.Request_Buffer(1, 0, 1);
            // The frame is slave 1, function 3, start 0x0000 and count 1, followed by the Modbus
            // RTU CRC 0x0A84, sent low byte first as 84 0A.
            Assert.Equal(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x01, 0x84, 0x0A }, frame);
            Assert.Equal(ErrCode.Success, Modbus.CheckData(frame, 0x03));
            // The count byte changes but the CRC does not, so the check must report a CRC error.
            frame[5] = 0x02;
            Assert.Equal(ErrCode.CrcError, Modbus.CheckData(frame, 0x03));
        }

        [Fact]
        public void ExceptionReplyIsReportedByItsCode()
        {
            // Function 0x83 is 0x03 with the exception bit set, and code 2 is the Modbus
            // illegal-data-address exception. The CRC of the first three bytes fills the last two.
            var reply = new byte[] { 0x01, 0x83, 0x02, 0, 0 };
            DataAlgorithm.CalcCrc(reply, 3, out reply[3], out reply[4]);
            Assert.Equal(ErrCode.IllegalAddress, Modbus.CheckData(reply, 0x03));
            Assert.Equal(ErrCode.TimeOut, Modbus.CheckData(new byte[] { 0x01 }, 0x03));
        }

        [Fact]
        public void SilentDriveIsATimeoutAndGivesNoSamples()
        {
            using (new DriveStandIn())
            {
                // The simulated drive is expected not to answer slave 9. A 100 ms timeout with one
                // retry keeps the wait short.
                Modbus.SlaveNum = 9;
                Modbus.RefreshTimeOutAndRetries(100, 1);
                Assert.Equal(ErrCode.TimeOut, Modbus.ReadHoldingRegisters(0, 1, out ushort[] _));
                SampleConfig.SampMaxNumber = 8;
                Assert.Null(SampleConfig.ReadData(null));
            }
        }

        [Fact]
        public void PortSearchListsTheSystemPortsWhereTheDeviceQueryFails()
        {
            Assert.Equal(SerialPort.GetPortNames().Length, Utility.GetAllComPortNames().Count);
        }

        [Fact]
        public void BitFieldIsNotWrittenWhenItsRegisterCannotBeRead()
        {
            DriveStandIn.OpenLibrary();
            var dir = DriveStandIn.NewCable(out var socat);
            var writes = new List<byte[]>();
            try
            {
                using (var drive = new SerialPort($"{dir}/drive", 115200) { ReadTimeout = 2000 })
                {
                    // A drive that takes writes but leaves reads unanswered.
                    drive.Open();
                    new Thread(() =>
                    {
                        try
                        {
                            while (true)
                            {
                                var frame = new byte[8];
                                for (int n = 0; n < 8;) n += drive.Read(frame, n, 8 - n);
                                // Each request here is 8 bytes long. Only function 6, a
                                // single-register write, is recorded and echoed back as Modbus
                                // confirms it; reads are dropped unanswered.
                                if (frame[1] != 6) continue;
                                lock (writes) writes.Add(frame);
                                drive.Write(frame, 0, 8);
                            }
                        }
                        catch (Exception)
                        {
                        }
                    }) { IsBackground = true }.Start();
                    DriveStandIn.OpenPort($"{dir}/app");
                    Modbus.RefreshTimeOutAndRetries(100, 1);
                    // Writing a bit field first needs its register's current value. That read
                    // times out, so the write is expected to fail with the timeout message and no
                    // write frame should reach the drive.
                    Assert.False(Modbus.SingleWrite(new DriverVal("P7-01.2", 0), out var err));
                    Assert.Equal(Lang.Tr(ErrCode.TimeOut), err);
                    lock (writes) Assert.Empty(writes);
                }
            }
            finally
            {
                Project.SerialPortState = false;
                Modbus.Close();
                socat.Kill();
            }
        }
    }
}
