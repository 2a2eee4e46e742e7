/*
 * Checks the parameter model built from the XML library. Refused edits report why and change
 * nothing, and hex items parse their defaults as hex. Comparison rows format both values the way
 * the view does, and every text given to Lang.Tr or found in a library must have English in the
 * language pack.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Xml.Serialization;
using StepDriver.Definition;
using Xunit;

namespace StepDriver.Tests
{
    public class ParameterTests
    {
        [Fact]
        public void EditIsRefusedWithItsReasonAndTheValueStays()
        {
            DriveStandIn.OpenLibrary();
            Project.Driver.InitByXmlParams();
            // A value past Max, text that is not a number and an unknown serial number each get
            // their own message.
            Assert.False(Project.Driver.EditDriverParamValue("P1-00", "9000", out var err));
            Assert.Equal("设置值超出范围！！！", err);
            Assert.False(Project.Driver.EditDriverParamValue("P1-00", "abc", out err));
            Assert.Equal("设置值设置错误！！！", err);
            Assert.False(Project.Driver.EditDriverParamValue("P9-99", "1", out err));
            Assert.Equal("不存在该参数", err);
            // After the refusals, P1-00 keeps its default of 3000 and no change is queued.
            Assert.Equal(3000, Project.Driver.InterfaceValueList.Find(v => v.SerialNum == "P1-00").Value);
            Assert.Empty(Project.Driver.ModifyValuesList);
        }

        [Fact]
        public void HexParameterTakesADefaultWithHexLetters()
        {
            // IsHex makes "1A" parse as hex, so the default is 26.
            var para = new XmlParaItem { SerialNum = "P8-00", Name = "通道1", DefaultVal = "1A", Min = "0", Max = "FFFF", IsHex = "true" }.ConvertParam();
            Assert.Equal(0x1A, para.DefaultVal);
        }

        [Fact]
        public void CompareRowsShowBothValuesAsTheViewFormatsThem()
        {
            DriveStandIn.OpenLibrary();
            Project.Driver.InitByXmlParams();
            Assert.True(Project.Driver.EditDriverParamValue("P8-00", "1008", out _));
            Assert.True(Project.Driver.EditDriverParamValue("P1-00", "4000", out _));
            var rows = Project.Driver.ParameterCompare();
            // Rows come out in parameter order, not in the order the edits were made.
            Assert.Equal(new[] { "P1-00", "P8-00" }, rows.Select(r => r.SerialNumber));
            Assert.Equal(("3000", "4000"), (rows[0].RawData, rows[0].ComparaData));
            // The hex item is padded to four digits, so its zero default reads 0000.
            Assert.Equal(("0000", "1008"), (rows[1].RawData, rows[1].ComparaData));
        }

        [Fact]
        public void LanguagePackHasEnglishForEveryTranslatedText()
        {
            DriveStandIn.OpenLibrary();
            var pack = (List<LanguagePackage>)new XmlSerializer(typeof(List<LanguagePackage>))
                .Deserialize(File.OpenRead(Path.Combine(DriveStandIn.Root, "src/config/LanguagePack.xml")));
            // Null Chinese keys become empty strings so that the dictionary accepts them.
            var english = pack.ToDictionary(p => p.CH_String ?? "", p => p.EN_String);
            var texts = new List<string>();
            foreach (var file in Directory.GetFiles(Path.Combine(DriveStandIn.Root, "src"), "*.cs", SearchOption.AllDirectories))
            {
                // Captures the literal passed straight to Lang.Tr, verbatim or not, with its
                // escape sequences left as written.
                texts.AddRange(Regex.Matches(File.ReadAllText(file), @"Lang\.Tr\(\s*@?""((?:[^""\\]|\\.)*)""\s*\)").Cast<Match>().Select(m => m.Groups[1].Value));
            }
            foreach (var entry in Project.ParaLibZip.EntryFileNames.Where(e => e.StartsWith("ParameterLibrary/")))
            {
                object lib = new AllXmlParameter();
                Project.ReadLib(ref lib, entry);
                texts.AddRange(((AllXmlParameter)lib).Paras.SelectMany(p => new[] { p.Name, p.Unit, p.Description, p.ComBoxName }).Where(t => !string.IsNullOrEmpty(t)));
            }
            // A text counts as missing when the pack has no entry for it or when its English is
            // empty.
            var missing = texts.Distinct().Where(t => !english.TryGetValue(t, out var en) || string.IsNullOrEmpty(en)).ToList();
            Assert.Empty(missing);
        }
    }
}
