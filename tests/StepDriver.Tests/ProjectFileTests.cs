/*
 * Covers reading and writing project data: library entries read from the built archive, a .dpro
 * zip that holds parameters and samples, plain XML read through ReadZip, the file-type registry
 * command and INI writes. One test runs the main window's private open routine on a damaged file
 * and collects the dialogs it raises. That test restores the shared notifier subscriptions
 * afterwards.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Reflection;
using System.Windows.Forms;
using Microsoft.Win32;
using StepDriver.Definition;
using Xunit;

namespace StepDriver.Tests
{
    public class ProjectFileTests
    {
        [Fact]
        public void ReadLibReadsAnEntryOfTheBuiltArchive()
        {
            DriveStandIn.OpenLibrary();
            var serials = new List<DriverSerial>();
            DriverSerial.ReadFromFile(ref serials);
            Assert.Contains(serials, s => s.Name == "DP3C" && s.DriveModel == 8 && s.DriveSeries == 4);
            // The bit-field item P7-01.0～1 is expected with an 8-bit length at address 0x0701.
            Assert.Contains(Project.Driver.ParameterList.Paras, p => p.SerialNum == "P7-01.0～1" && p.BitLength == 8 && p.ModbusAddress == 0x0701);
        }

        [Fact]
        public void SavedProjectReadsBackWithTheSameModelAndValues()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".dpro");
            var saved = new ParameterSave
            {
                Model = new DriveModel { DriverType = "DP3C", SoftVer = "1210", HardVer = "0102" },
                DriverVals = new List<DriverVal> { new DriverVal("P1-00", 4000), new DriverVal("P8-00", 0x1008) }
            };
            var samples = new SampConfigAndData { SampFreq = "1000" };
            samples.SampData.Add(new List<double> { 1.5, -2 });
            // Both objects go into the same archive as separately named entries, and OpenFile
            // reads them back into Parameter and SampData.
            XmlFile.WriteZip(saved, path, "Parameter.xml");
            XmlFile.WriteZip(samples, path, "SampData.xml");

            var opened = new DriverPro();
            opened.OpenFile(path);
            Assert.Equal("DP3C", opened.Parameter.Model.DriverType);
            Assert.Equal("1210", opened.Parameter.Model.SoftVer);
            Assert.Equal(new[] { 4000, 0x1008 }, opened.Parameter.DriverVals.ConvertAll(v => v.Value));
            Assert.Equal(new List<double> { 1.5, -2 }, opened.SampData.SampData[0]);
        }

        [Fact]
        public void DamagedProjectFileIsReportedAndTheProgramGoesOn()
        {
            DriveStandIn.OpenLibrary();
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".dpro");
            File.WriteAllText(path, "not a project");
            // The open routine is private, so the test calls it through reflection.
            var open = typeof(MainForm).GetMethod("OpenFileDpro", BindingFlags.NonPublic | BindingFlags.Instance);
            // The main window made here subscribes to the shared notifiers; they are put back after.
            var notifiers = typeof(NotifyEvent).GetFields(BindingFlags.NonPublic | BindingFlags.Instance);
            // Each instance field of the notifier is saved so that the handlers the new window
            // adds can be dropped by writing the old values back.
            var subscribed = Array.ConvertAll(notifiers, f => f.GetValue(NotifyManager.ChangeControlState));
            try
            {
                // Exactly one dialog is expected, with the translated error title as its caption,
                // and the call must return rather than throw.
                var captions = DriveStandIn.AnswerDialogs(() => open.Invoke(MainForm.GetInstance(), new object[] { path }));
                Assert.Equal(new[] { Lang.Tr("错误") }, captions);
            }
            finally
            {
                for (int i = 0; i < notifiers.Length; i++) notifiers[i].SetValue(NotifyManager.ChangeControlState, subscribed[i]);
            }
        }

        [Fact]
        public void FileTypeCommandQuotesTheProgramAndTheFile()
        {
            const string command = @"DPRO_FileType\Shell\Open\Command";
            // The command key is created first, so the test checks the value written into a key
            // that already exists.
            Registry.ClassesRoot.CreateSubKey(command).Dispose();
            try
            {
                MainForm.UpdateFileTypeRegInfo();
                using (var key = Registry.ClassesRoot.OpenSubKey(command))
                    Assert.Equal($"\"{Application.ExecutablePath}\" \"%1\"", key.GetValue(""));
            }
            finally
            {
                // Removes the whole DPRO_FileType tree so the test leaves nothing behind.
                Registry.ClassesRoot.DeleteSubKeyTree("DPRO_FileType");
            }
        }

        [Fact]
        public void ParameterFileSavedAsPlainXmlOpensThroughReadZip()
        {
            var path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".dpv");
            XmlFile.Write(new ParameterSave { Model = new DriveModel { DriverType = "DP3C" }, DriverVals = new List<DriverVal> { new DriverVal("P0-00", 1) } }, path);
            object read = new ParameterSave();
            // A plain XML file, not a zip, still reads through ReadZip and returns true.
            Assert.True(XmlFile.ReadZip(ref read, path));
            Assert.Equal("DP3C", ((ParameterSave)read).Model.DriverType);
            Assert.Equal(1, ((ParameterSave)read).DriverVals[0].Value);
        }

        [Fact]
        public void IniWriteReplacesTheKeyAndKeepsTheOtherSections()
        {
            var path = Path.GetTempFileName();
            // The file starts with another section, which must survive the writes.
            File.WriteAllText(path, "[AboutForm]\nver=1.0\n");
            StepConfig.WriteString("General", "language", "en", path);
            StepConfig.WriteString("General", "language", "zh-CHS", path);
            Assert.Equal("zh-CHS", IniClass.ReadString("General", "language", "", path));
            Assert.Equal("1.0", IniClass.ReadString("AboutForm", "ver", "", path));
            // A missing key returns the default that was passed in.
            Assert.Equal("none", IniClass.ReadString("General", "missing", "none", path));
            // Writing the key twice leaves one language line, so the second write replaced the
            // first.
            Assert.Single(File.ReadAllLines(path), l => l.StartsWith("language="));
        }
    }
}
