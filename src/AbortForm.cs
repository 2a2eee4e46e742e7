/*
 * Builds a fixed-size dialog that shows the program title plus a version and a date read from the
 * AboutForm section of Setup.ini, with an OK button that closes it when shown modally.
 */
using System.Drawing;
using System.Windows.Forms;

namespace StepDriver
{
    /// <summary>
    /// 版本信息
    /// </summary>
    public class AbortForm : Form
    {
        public AbortForm()
        {
            Text = Lang.Tr("版本信息");
            ClientSize = new Size(320, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            // A missing file, section or key gives an empty string, so the label then shows its
            // captions with blank values.
            var ver = IniClass.ReadString("AboutForm", "ver", "", Project.SetupIniPath);
            var date = IniClass.ReadString("AboutForm", "date", "", Project.SetupIniPath);
            var label = new Label
            {
                Location = new Point(20, 15),
                Size = new Size(280, 70),
                Text = $"{Lang.Tr("步进驱动器调试软件")}\n{Lang.Tr("版本：")}{ver}\n{Lang.Tr("日期：")}{date}"
            };
            var btnOK = new Button { Text = Lang.Tr("确定"), DialogResult = DialogResult.OK, Location = new Point(120, 95), Size = new Size(80, 28) };
            AcceptButton = btnOK;
            Controls.AddRange(new Control[] { label, btnOK });
        }
    }
}
