/*
 * New-project dialog. The series list comes from the driver series file. Choosing a series fills
 * the version list from folder names in the parameter library archive. OK builds TmpProject from
 * the chosen series and version, loads its XML parameters and closes with OK. Cancel closes
 * without setting TmpProject.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;
using StepDriver.Definition;

namespace StepDriver.StepPara
{
    /// <summary>
    /// 新建工程：选择驱动器系列和软件版本
    /// </summary>
    public class DriverSeriesForm : Form
    {
        private readonly ComboBox _combSeries = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(110, 20), Width = 180 };
        private readonly ComboBox _combVer = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Location = new Point(110, 55), Width = 180 };
        /// <summary>
        /// Filled in the same order as the series combo box, so the selected index also indexes
        /// this list.
        /// </summary>
        private List<DriverSerial> _serials = new List<DriverSerial>();

        /// <summary>
        /// 选择的驱动器型号
        /// </summary>
        internal string TmpDriverType;

        /// <summary>
        /// 按所选型号和版本初始化的工程
        /// </summary>
        internal DriverProject TmpProject;

        public DriverSeriesForm()
        {
            Text = Lang.Tr("新建工程");
            ClientSize = new Size(320, 140);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = MinimizeBox = false;
            StartPosition = FormStartPosition.CenterParent;
            // OK has no DialogResult of its own, so the dialog stays open while nothing is
            // selected; BtnOK_Click sets the result only on success.
            var btnOK = new Button { Text = Lang.Tr("确定"), Location = new Point(110, 95), Size = new Size(80, 28) };
            var btnCancel = new Button { Text = Lang.Tr("取消"), DialogResult = DialogResult.Cancel, Location = new Point(210, 95), Size = new Size(80, 28) };
            Controls.AddRange(new Control[]
            {
                new Label { Text = Lang.Tr("驱动器系列："), Location = new Point(15, 23), AutoSize = true }, _combSeries,
                new Label { Text = Lang.Tr("软件版本："), Location = new Point(15, 58), AutoSize = true }, _combVer, btnOK, btnCancel
            });
            AcceptButton = btnOK;
            CancelButton = btnCancel;

            DriverSerial.ReadFromFile(ref _serials);
            _serials.ForEach(s => _combSeries.Items.Add(s.Name));
            // The handler is attached before the first selection, so selecting index 0 also fills
            // the versions and selects the first one.
            _combSeries.SelectedIndexChanged += (s, e) =>
            {
                Utility.InitCombox(_combVer, GetVersions(_combSeries.Text));
                if (_combVer.Items.Count > 0) _combVer.SelectedIndex = 0;
            };
            if (_combSeries.Items.Count > 0) _combSeries.SelectedIndex = 0;
            btnOK.Click += BtnOK_Click;
        }

        /// <summary>
        /// 参数库中该型号的所有软件版本（ParameterLibrary/型号/版本/文件）
        /// </summary>
        internal static List<string> GetVersions(string driverType)
        {
            // Keeps entries of exactly four path parts whose second part equals the type with
            // hyphens removed on both sides; e.g. "ParameterLibrary/AB-12/V1.0/x.xml" matches type
            // "AB12" and yields "V1.0". The versions are made distinct and sorted with the default
            // string comparer.
            return Project.ParaLibZip.EntryFileNames
                .Select(name => name.Split(new[] { "/" }, StringSplitOptions.RemoveEmptyEntries))
                .Where(split => split.Length == 4 && split[1].Replace("-", "") == driverType.Replace("-", ""))
                .Select(split => split[2]).Distinct().OrderBy(v => v).ToList();
        }

        private void BtnOK_Click(object sender, EventArgs e)
        {
            // Returns without closing when either list has no selection.
            if (_combSeries.SelectedIndex == -1 || _combVer.SelectedIndex == -1) return;
            var serial = _serials[_combSeries.SelectedIndex];
            TmpDriverType = serial.Name;
            TmpProject = new DriverProject
            {
                Model = new DriveModel
                {
                    DriverType = serial.Name,
                    SoftVer = _combVer.Text,
                    DriveModelNum = serial.DriveModel,
                    DriveSerialNum = serial.DriveSeries,
                    ModelVal = serial.ModelVal
                }
            };
            // Parameters are loaded after Model is filled in, and InitByXmlParams then runs on the
            // loaded data.
            TmpProject.ReadXmlParams(TmpDriverType, TmpProject.Model.SoftVer);
            TmpProject.InitByXmlParams();
            DialogResult = DialogResult.OK;
        }
    }
}
