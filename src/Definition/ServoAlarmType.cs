using System;

namespace StepDriver.Definition
{
    /// <summary>
    /// Servo alarm entry read from EtherCatErrInfo.xml; ErrorCode is stored as "E-" followed by
    /// three digits, the form FindAlarmInfo builds.
    /// </summary>
    [Serializable]
    public class ServoAlarmType
    {
        /// <summary>
        /// Alarm serial number
        /// </summary>
        public string ErrorCode {
            get;
            set;
        }

        /// <summary>
        /// Alarm description
        /// </summary>
        public string ErrorDescription
        {
            get; set;
        }

        /// <summary>
        /// Alarm reason
        /// </summary>
        public string ErrorReason
        {
            get; set;
        }

        /// <summary>
        /// Solution
        /// </summary>
        public string ErrorResolvent
        {
            get; set;
        }


        /// <summary>
        /// English alarm description
        /// </summary>
        public string ErrorDescription_En
        {
            get; set;
        }

        /// <summary>
        /// English alarm reason
        /// </summary>
        public string ErrorReason_En
        {
            get; set;
        }

        /// <summary>
        /// English Solution
        /// </summary>
        public string ErrorResolvent_En
        {
            get; set;
        }
    }
}
