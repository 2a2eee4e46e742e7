/*
 * Checks both alarm tables read from the parameter library. Alarm number 0 is found and 15 is not.
 * The servo table maps 0x802A, whose low 12 bits are 0x02A or 42, to E-042, while 0 and 0x0063
 * find nothing.
 */
using StepDriver.Definition;
using Xunit;

namespace StepDriver.Tests
{
    public class AlarmTests
    {
        [Fact]
        public void AlarmInfosFindsAKnownNumberOnly()
        {
            DriveStandIn.OpenLibrary();
            Assert.True(Project.AlarmInfo.FindAlarmInfo(0, out var info));
            Assert.Equal("过流", info.Reason);
            Assert.False(Project.AlarmInfo.FindAlarmInfo(15, out _));
        }

        [Fact]
        public void EtherCatCodeIsLookedUpByItsLow12Bits()
        {
            DriveStandIn.OpenLibrary();
            var alarms = new AllServoAlarm();
            alarms.ReadFromXml();
            Assert.True(alarms.FindAlarmInfo(0x802A, out var alarm));
            Assert.Equal("E-042", alarm.ErrorCode);
            Assert.False(alarms.FindAlarmInfo(0, out _));
            Assert.False(alarms.FindAlarmInfo(0x0063, out _));
        }
    }
}
