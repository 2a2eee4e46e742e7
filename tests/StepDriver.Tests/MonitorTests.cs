using System.Linq;
using System.Windows.Forms;
using StepDriver.Monitor;
using Xunit;

namespace StepDriver.Tests
{
    public class MonitorTests
    {
        [Fact]
        public void MonitorViewShowsTheDriveValuesWithSixtyFourBitOnesWhole()
        {
            using (new DriveStandIn("0x1001 310", "0x1002 0x2345", "0x1003 1", "0x1004 0", "0x1005 0x8000",
                "0x1006 6577", "0x1007 0", "0x1008 1229", "0x1009 0", "0x100E 0x8000", "0x100F 0x8000"))
            {
                var form = MonitorForm.GetInstance();
                form.Show();
                try
                {
                    var rows = form.Controls[0].Controls.Cast<TabPage>().SelectMany(p => p.Controls[0].Controls.OfType<DataGridView>())
                        .SelectMany(g => g.Rows.Cast<DataGridViewRow>()).ToList();
                    string Shown(string serialNum) => (string)rows.First(r => (string)r.Cells[0].Value == serialNum).Cells[2].Value;
                    Assert.Equal("310", Shown("U0-01"));
                    // Words join low word first: 0x2345 and then 1 give 0x12345 = 74565, and the
                    // 0x8000 in the top word makes the result negative.
                    Assert.Equal("-74565", Shown("U0-02～U0-05"));
                    // The four words give 6577 + 1229 × 2^32 = 5278514813361.
                    Assert.Equal("5278514813361", Shown("U0-06～U0-09"));
                    Assert.Equal("-32768", Shown("U0-14～U0-15"));
                }
                finally
                {
                    form.Close();
                }
            }
        }
    }
}
