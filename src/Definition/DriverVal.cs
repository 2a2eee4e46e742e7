using System;

namespace StepDriver.Definition
{
    /// <summary>
    /// Parameter name and value
    /// </summary>
    [Serializable]
    public class DriverVal
    {
        /// <summary>
        /// Parameter serial number
        /// </summary>
        public string SerialNum;

        /// <summary>
        /// variable value
        /// </summary>
        public int Value;


        //constructor
        public DriverVal() { }

        public DriverVal(string serialNum, int value)
        {
            SerialNum = serialNum;
            Value = value;
        }

        /// <summary>
        /// Judgment value is unequal
        /// </summary>
        /// <param name="param"></param>
        /// <returns></returns>
        public bool IsUnEqualValue(DriverVal param)
        {
            // True only when the names match and the values differ; entries with different names
            // never count as unequal.
            return (SerialNum == param.SerialNum) && (Value != param.Value);
        }
    }
}
