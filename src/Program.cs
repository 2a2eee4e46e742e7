/*
 * Starts the application: reads the language from SoftSetup.ini (default N_ZH), sets the UI
 * culture to Chinese or English, opens the parameter library archive, loads serial port and alarm
 * XML, then runs the main window, passing a first argument on as the file to open.
 */
using System;
using System.Globalization;
using System.Threading;
using System.Windows.Forms;
using Ionic.Utils.Zip;

namespace StepDriver
{
    internal static class Program
    {
        [STAThread]
        private static void Main(string[] args)
        {
            Lang.Nation = IniClass.ReadString("General", "language", Lang.N_ZH, Project.SoftSetupIniPath);
            Lang.Init();
            Thread.CurrentThread.CurrentUICulture = new CultureInfo(Lang.Nation == Lang.N_ZH ? "zh-Hans" : "en");

            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // The archive is opened before any later step that reads library entries.
            Project.ParaLibZip = new ZipFile(Project.ParaLibPath);
            Project.SpConfig.ReadXml();
            Project.AlarmInfo.ReadFromXml();

            if (args.Length > 0) MainForm.StartFilePath = args[0];
            MainForm.UpdateFileTypeRegInfo();
            Application.Run(MainForm.GetInstance());
        }
    }
}
