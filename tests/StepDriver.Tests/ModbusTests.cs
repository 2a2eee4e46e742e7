using StepDriver.Definition;
using StepDriver.ModbusComm;
using Xunit;

namespace StepDriver.Tests
{
    public class ModbusTests
    {
        [Fact]
        public void ReadRequestCarriesModbusCrcAndCheckDataRejectsACorruptedFrame()
        {
            var frame = WordsReader.Request_Buffer(1, 0, 1);
            Assert.Equal(new byte[] { 0x01, 0x03, 0x00, 0x00, 0x00, 0x01, 0x84, 0x0A }, frame);
            Assert.Equal(ErrCode.Success, Modbus.CheckData(frame, 0x03));
            frame[5] = 0x02;
            Assert.Equal(ErrCode.CrcError, Modbus.CheckData(frame, 0x03));
        }

        [Fact]
        public void ExceptionReplyIsReportedByItsCode()
        {
            var reply = new byte[] { 0x01, 0x83, 0x02, 0, 0 };
            DataAlgorithm.CalcCrc(reply, 3, out reply[3], out reply[4]);
            Assert.Equal(ErrCode.IllegalAddress, Modbus.CheckData(reply, 0x03));
            Assert.Equal(ErrCode.TimeOut, Modbus.CheckData(new byte[] { 0x01 }, 0x03));
        }
    }
}
