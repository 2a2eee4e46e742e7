using System;
using System.Collections.Generic;

namespace StepDriver.Definition
{
    /// <summary>
    /// One drive series entry read from DriverSerial.xml; its fields match the DriveModelNum,
    /// DriveSerialNum and ModelVal of DriveModel.
    /// </summary>
    [Serializable]
    public class DriverSerial
    {
        /// <summary>
        /// Return serial number name
        /// </summary>
        public string Name { get; set; }

        /// <summary>
        /// Return serial number ID
        /// </summary>
        public int DriveModel { get; set; }

        /// <summary>
        /// Return sequence serial number
        /// </summary>
        public int DriveSeries { get; set; }

        public int ModelVal { get; set; }

        /// <summary>
        /// Read from library
        /// </summary>
        /// <param name="driverSerials"></param>
        internal static void ReadFromFile(ref List<DriverSerial> driverSerials)
        {
            // ReadLib fills the list through a reference, so the result is cast back and replaces
            // the caller's list.
            object objs = new List<DriverSerial>();
            Project.ReadLib(ref objs, "DriverSerial.xml");
            driverSerials = (List<DriverSerial>)objs;
        }

    }
}
