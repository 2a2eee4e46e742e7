/*
 * Holds the EtherCAT servo alarm table loaded from EtherCatErrInfo.xml through Project.ReadLib. It
 * maps a raw error word to a table entry by rebuilding that entry's text code. ReadFromXml must
 * run first, because the list starts empty.
 */
using System;
using System.Collections.Generic;
using System.Xml.Serialization;

namespace StepDriver.Definition
{
    [Serializable]
    public class AllServoAlarm
    {
        /// <summary>
        /// Servo Warning message list
        /// </summary>
        [XmlArrayItem]
        public List<ServoAlarmType> AlarmLists = new List<ServoAlarmType>();

        public AllServoAlarm()
        {
        }

        #region Function

        public void ReadFromXml()
        {
            object alarmInfos = this;
            Project.ReadLib(ref alarmInfos, "EtherCatErrInfo.xml");
            AlarmLists = ((AllServoAlarm)alarmInfos).AlarmLists;
        }

        /// <summary>
        /// Query alarm message
        /// </summary>
        /// <param name="etherCat">ID to look up</param>
        /// <param name="alarmInfo">alarm message</param>
        /// <returns></returns>
        public bool FindAlarmInfo(ushort etherCat, out ServoAlarmType alarmInfo)
        {
            alarmInfo = new ServoAlarmType();
            // Zero is treated as no alarm: the result is false and the out value is an empty
            // ServoAlarmType.
            if (etherCat == 0) return false;
            // Only the low 12 bits are kept, printed in decimal and padded to three digits. For
            // example, 0x1021 masks to 0x021 = 33, giving "E-033".
            string errCode = $"E-{(etherCat & 0xFFF):D3}";
            int ret =
                  AlarmLists.FindIndex(item => item.ErrorCode.Trim().Equals(errCode));
            if (ret == -1) return false;
            alarmInfo = AlarmLists[ret];
            return true;
        }

        #endregion
    }
}
