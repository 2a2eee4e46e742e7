/*
 * Holds drive alarm entries, each with a number, a reason and a solution in two languages, and
 * looks one up by its number. ReadFromXml passes this object to Project.ReadLib with the library
 * file AlarmInfo.xml and then takes AlarmLists from whatever object comes back. The list starts
 * empty, so FindAlarmInfo matches nothing until ReadFromXml has run.
 */
using StepDriver;
using System;
using System.Collections.Generic;

namespace StepDriver.Definition
{
    [Serializable]
    public struct AlarmInfo
    {
        public int No;
        //Alarm reason
        public string Reason;
        //Solution
        public string Solution;
        //English alarm reason
        public string Reason_en;
        //English Solution
        public string Solution_en;

        /// <summary>
        /// The English reason comes before the solution in the parameter order, which differs from
        /// the field order.
        /// </summary>
        public AlarmInfo(int no, string reason, string reason_en, string solution, string solution_en)
        {
            No = no;
            Reason = reason;
            Solution = solution;
            Reason_en = reason_en;
            Solution_en = solution_en;
        }
    }

    [Serializable]
    public class AlarmInfos
    {
        /// <summary>
        /// list of alarm message
        /// </summary>
        public List<AlarmInfo> AlarmLists = new List<AlarmInfo>();

        public AlarmInfos()
        {
        }

        #region Function

        public void ReadFromXml()
        {
            // ReadLib takes a ref object, so this is put in a local, and the list is copied from
            // the object ReadLib returns.
            object alarmInfos = this;
            Project.ReadLib(ref alarmInfos, "AlarmInfo.xml");
            AlarmLists = ((AlarmInfos)alarmInfos).AlarmLists;
        }

        internal bool FindAlarmInfo(int no, out AlarmInfo alarmInfo)
        {
            int ret = AlarmLists.FindIndex(a => a.No == no);
            // With no match the out value is a default AlarmInfo (No is 0 and the strings are
            // null) and the result is false. With duplicate numbers the first entry wins.
            alarmInfo = ret == -1 ? new AlarmInfo() : AlarmLists[ret];
            return ret != -1;
        }

        #endregion
    }
}
