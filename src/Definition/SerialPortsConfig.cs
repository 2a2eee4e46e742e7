/*
 * Keeps serial link settings and saves or loads them as XML at config/SerialPortData.xml under the
 * application's start folder. It also copies those settings onto a SerialPort. ReadXml sets
 * Project.SpConfig to the object that ReadFromXmlFile returns. InitSerialPort closes an open port
 * before changing its settings and does not reopen it.
 */
using System.IO;
using System.IO.Ports;
using System.Windows.Forms;

namespace StepDriver.Definition
{
    public class SerialPortsConfig
    {
        private static readonly string FileName = $@"{Application.StartupPath}/config/SerialPortData.xml";
        public string PortName
        {
            get;
            set;
        }
        public int BaudRate
        {
            get;
            set;
        }
        public int Parity
        {
            get;
            set;
        }
        public int StopBits
        {
            get;
            set;
        }
        public int DataBits
        {
            get;
            set;
        }

        public void WriteXml()
        {
            Utility.WriteToXmlFile(this, FileName);
        }
        public void ReadXml()
        {
            // If the file does not exist yet, the current values stay and Project.SpConfig is left
            // unchanged.
            if (!File.Exists(FileName)) return;
            object spc = this;
            Utility.ReadFromXmlFile(ref spc, FileName);
            Project.SpConfig = spc as SerialPortsConfig;
        }

        public void InitSerialPort(SerialPort sp, int time)
        {
            // SerialPort does not allow PortName to change while the port is open, so the port is
            // closed first.
            FreeSP(sp);
            sp.PortName = PortName;
            sp.BaudRate = BaudRate;
            // The stored ints are cast straight to the System.IO.Ports enums, so they must use
            // those enums' numbers. For example, Parity 2 means Even and StopBits 2 means Two.
            sp.Parity = (Parity)Parity;
            sp.StopBits = (StopBits)StopBits;
            sp.DataBits = DataBits;
            // The same time, in milliseconds, is used for both the read and the write timeout.
            sp.ReadTimeout = time;
            sp.WriteTimeout = time;
        }

        private static void FreeSP(SerialPort sp)
        {
            if (sp == null || !sp.IsOpen) return;
            sp.Close();
        }
        public static void Disconnect(SerialPort sp)
        {
            FreeSP(sp);
        }

        /// <summary>
        /// The Refresh methods only change the stored value. It takes effect on the next
        /// InitSerialPort and is saved by the next WriteXml.
        /// </summary>
        public void RefreshBaudRate(int baudRate)
        {
            BaudRate = baudRate;
        }

        public void RefreshParity(int parity)
        {
            Parity = parity;
        }

        public void RefreshStopBits(int stopBits)
        {
            StopBits = stopBits;
        }

    }
}
