using System;
using System.Globalization;

namespace StepDriver.Definition
{
    /// <summary>
    /// Drive model structure
    /// </summary>
    [Serializable]
    public struct DriveModel
    {
        /// <summary>
        /// Drive Model
        /// </summary>
        public string DriverType;

        /// <summary>
        /// Software version
        /// </summary>
        public string SoftVer;

        /// <summary>
        /// HardWare version
        /// </summary>
        public string HardVer;

        /// <summary>
        /// Drive model number
        /// </summary>
        internal int DriveModelNum;

        /// <summary>
        /// Drive Series
        /// </summary>
        internal int DriveSerialNum;

        /// <summary>
        /// Model value
        /// </summary>
        internal int ModelVal;

        /// <summary>
        /// Whether it is DP3C,8 means servo
        /// </summary>
        internal bool IsDP3C => DriveModelNum == 8 && (DriveSerialNum == 4 || DriveSerialNum == 7 || DriveSerialNum == 8);

        /// <summary>
        /// Whether it is DP3F1 for commutation five-phase
        /// </summary>
        internal bool IsDP3F1 => DriveModelNum == 8 && DriveSerialNum == 6;

        /// <summary>
        /// Whether it is DP3CL for connecting PDA02
        /// </summary>
        internal bool IsDP3CL => DriveModelNum == 8 && DriveSerialNum == 4 && (ModelVal == 11||ModelVal == 12||ModelVal == 13||ModelVal == 14);

        /// <summary>
        /// Whether EtherCat-Alarm has to read
        /// </summary>
        internal bool IsNeedReadEtherCatAlarm => IsDP3C && ushort.Parse(SoftVer, NumberStyles.HexNumber) >= ushort.Parse("1210", NumberStyles.HexNumber);
    }
}
