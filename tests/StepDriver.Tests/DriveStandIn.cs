/*
 * Connects the program to a simulated drive for tests. socat makes a pseudo-terminal pair that
 * serves as a serial cable, a Python script on the "drive" end answers from a seed file, and the
 * program's static Project and Modbus state is opened on the "app" end. The constructor runs in a
 * fixed order: load the library, make the cable, write the seed, start the script, open the port,
 * then read the drive's identity. Dispose clears the port state and ends both processes. Because
 * this state is static, the assembly attribute runs tests one at a time.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.Ports;
using System.Linq;
using System.Text;
using System.Threading;
using Ionic.Utils.Zip;
using StepDriver.Definition;
using StepDriver.ModbusComm;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace StepDriver.Tests
{
    /// <summary>
    /// The drive stand-in (stubs/drive/drive.py) on one end of a socat pty pair, the program's
    /// serial port opened on the other; extra seed lines override the default seed.
    /// </summary>
    internal sealed class DriveStandIn : IDisposable
    {
        private readonly Process _socat;
        private readonly Process _drive;
        /// <summary>
        /// Collects the script's output lines. OutputDataReceived runs on another thread, so every
        /// access takes the lock.
        /// </summary>
        private readonly StringBuilder _log = new StringBuilder();

        internal static string Root
        {
            get
            {
                // Walks up from the test binary's folder until it finds a folder holding "stubs".
                // If there is none, Parent reaches null and the loop throws.
                var dir = new DirectoryInfo(AppDomain.CurrentDomain.BaseDirectory);
                while (!Directory.Exists(Path.Combine(dir.FullName, "stubs"))) dir = dir.Parent;
                return dir.FullName;
            }
        }

        /// <summary>
        /// Opens the built parameter library and loads the stand-in model's parameters.
        /// </summary>
        internal static void OpenLibrary()
        {
            // The archive is opened once per test run and then kept; later calls only reload the
            // DP3C 1210 parameters and the alarm list.
            if (Project.ParaLibZip == null)
                Project.ParaLibZip = new ZipFile(Path.Combine(Root, "src/bin/Release/net48/ParaLib.zip"));
            Project.Driver = new DriverProject();
            Project.Driver.ReadXmlParams("DP3C", "1210");
            Project.AlarmInfo.ReadFromXml();
        }

        internal DriveStandIn(params string[] seedLines)
        {
            OpenLibrary();
            var dir = NewCable(out _socat);
            var seed = Path.Combine(dir, "seed.txt");
            File.WriteAllLines(seed, File.ReadAllLines(Path.Combine(Root, "stubs/drive/seed.txt")).Concat(seedLines));
            _drive = new Process
            {
                StartInfo = new ProcessStartInfo("python3", $"{Root}/stubs/drive/drive.py {dir}/drive {seed}")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                }
            };
            // Script output is read asynchronously into _log, so Log can show the lines that tests
            // look for, such as write reports.
            _drive.OutputDataReceived += (s, e) => { lock (_log) _log.AppendLine(e.Data); };
            _drive.Start();
            _drive.BeginOutputReadLine();
            OpenPort($"{dir}/app");
            // Connecting ends with an identity read that must succeed. It fills DriverInfo.Model,
            // which the tests then read.
            Assert.Equal(ErrCode.Success, DriverInfo.ReadDriverInfo(out DriverInfo.Model));
        }

        /// <summary>
        /// A serial cable in a new folder: a socat pty pair whose ends are "app" and "drive".
        /// </summary>
        internal static string NewCable(out Process socat)
        {
            var dir = Path.Combine(Path.GetTempPath(), "stepdriver-" + Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            socat = Process.Start(new ProcessStartInfo("socat", $"pty,raw,echo=0,link={dir}/app pty,raw,echo=0,link={dir}/drive") { UseShellExecute = false });
            // Waits up to 100 × 50 ms = 5 s for socat to create both links. If they never appear,
            // the method returns anyway.
            for (int i = 0; i < 100 && !(File.Exists($"{dir}/app") && File.Exists($"{dir}/drive")); i++) Thread.Sleep(50);
            return dir;
        }

        /// <summary>
        /// Opens the program's serial port on path, as a connect does.
        /// </summary>
        internal static void OpenPort(string path)
        {
            Directory.CreateDirectory(Path.Combine(System.Windows.Forms.Application.StartupPath, "config"));
            Project.SpConfig = new SerialPortsConfig { PortName = path, BaudRate = 115200, Parity = 0, StopBits = 1, DataBits = 8 };
            Project.SerialPort = new SerialPort();
            Project.SpConfig.InitSerialPort(Project.SerialPort, 500);
            Modbus.SlaveNum = 1;
            // Replies wait 500 ms with 3 retries, addressed to slave 1. The state flag is set
            // last, once the link is set up.
            Modbus.Init(Project.SerialPort, 500, 3);
            Modbus.RefreshTimeOutAndRetries(500, 3);
            Project.SerialPortState = true;
        }

        /// <summary>
        /// Runs act on a foreground thread, as the program's UI thread, closing each message box
        /// that it opens; returns their captions.
        /// </summary>
        internal static List<string> AnswerDialogs(Action act)
        {
            var captions = new List<string>();
            Exception error = null;
            // WinForms needs an STA thread, and a Windows Forms timer ticks only through this
            // thread's message loop. A modal dialog keeps that loop running while act waits on it,
            // and each tick closes every modal Form listed in OpenForms.
            var ui = new Thread(() =>
            {
                var timer = new System.Windows.Forms.Timer { Interval = 100 };
                timer.Tick += (s, e) =>
                {
                    foreach (var box in System.Windows.Forms.Application.OpenForms.Cast<System.Windows.Forms.Form>().Where(f => f.Modal).ToList())
                    {
                        captions.Add(box.Text);
                        box.Close();
                    }
                };
                timer.Start();
                try
                {
                    act();
                }
                catch (Exception ex)
                {
                    error = ex;
                }
                timer.Dispose();
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ui.Join();
            // An exception from act is carried over to the calling thread, so the test fails
            // there.
            if (error != null) throw error;
            return captions;
        }

        internal ushort Register(ushort address)
        {
            // Reads one holding register over the program's own Modbus link and fails the test if
            // the read does not succeed.
            Assert.Equal(ErrCode.Success, Modbus.ReadHoldingRegisters(address, 1, out ushort[] value));
            return value[0];
        }

        internal string Log
        {
            get { lock (_log) return _log.ToString(); }
        }

        public void Dispose()
        {
            Project.SerialPortState = false;
            Modbus.Close();
            foreach (var p in new[] { _drive, _socat })
            {
                // Kill throws InvalidOperationException for a process that has already exited, and
                // that is ignored. Each process then gets up to 2 s to end.
                try { p.Kill(); } catch (InvalidOperationException) { }
                p.WaitForExit(2000);
            }
        }
    }
}
