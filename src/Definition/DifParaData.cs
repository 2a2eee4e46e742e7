/*
 * Pairs a parameter's serial number and name with two text values: a raw value and a value to
 * compare it with.
 */
namespace StepDriver.Definition
{
    internal struct DifParaData
    {
        public string SerialNumber;

        public string Name;

        public string RawData;

        public string ComparaData;

        public DifParaData(string serialNumber, string name, string rawData, string comparaData)
        {
            SerialNumber = serialNumber;
            Name = name;
            RawData = rawData;
            ComparaData = comparaData;
        }
    }
}
