/*
 * Single-instance dockable editor for drive parameters, filtered by the group prefix of their
 * serial numbers. FillGrid rebuilds the grid for the selected group with set value, drive value,
 * default, limits, unit and text, and marks rows that are pending in ModifyValuesList. Edits to
 * the set-value column are checked by EditDriverParamValue and written to the drive only on Write.
 * Read, write and factory restore need an online port. The read/write notification, raised here or
 * by other windows, refreshes the grid.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using StepDriver.Definition;
using StepDriver.ModbusComm;
using WeifenLuo.WinFormsUI.Docking;

namespace StepDriver.ParamsConfig
{
    /// <summary>
    /// 参数设定：按组显示参数，编辑、写入、读取、恢复出厂、查找和保存
    /// </summary>
    public class ParamsConfigForm : DockContent
    {
        private static ParamsConfigForm _instance;

        /// <summary>
        /// These indices follow the header order used when the columns are created.
        /// </summary>
        private const int ColSerial = 0, ColName = 1, ColValue = 2, ColDriver = 3;
        /// <summary>
        /// After a write, any of these parameters among the written values are passed to
        /// Modbus.RefreshPort.
        /// </summary>
        private static readonly string[] CommParams = { "P7-00", "P7-01.0～1", "P7-01.2", "P7-01.3" };

        private readonly ToolStripComboBox _combGroup = new ToolStripComboBox { DropDownStyle = ComboBoxStyle.DropDownList };
        private readonly ToolStripComboBox _txtFind = new ToolStripComboBox();
        private readonly DataGridView _grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            SelectionMode = DataGridViewSelectionMode.CellSelect,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };
        /// <summary>
        /// True while code fills or resets cells, so Grid_CellValueChanged ignores those changes
        /// instead of treating them as user edits.
        /// </summary>
        private bool _filling;

        internal static ParamsConfigForm GetInstance()
        {
            if (_instance == null || _instance.IsDisposed) _instance = new ParamsConfigForm();
            return _instance;
        }

        public ParamsConfigForm()
        {
            Text = Lang.Tr("参数设定");
            var toolStrip = new ToolStrip();
            toolStrip.Items.Add(new ToolStripLabel(Lang.Tr("参数组：")));
            toolStrip.Items.Add(_combGroup);
            toolStrip.Items.Add(new ToolStripButton(Lang.Tr("读取"), null, (s, e) => ReadParams()));
            toolStrip.Items.Add(new ToolStripButton(Lang.Tr("写入"), null, (s, e) => WriteParams()));
            toolStrip.Items.Add(new ToolStripButton(Lang.Tr("恢复出厂设置"), null, (s, e) => RestoreFactory()));
            toolStrip.Items.Add(new ToolStripButton(Lang.Tr("保存"), null, (s, e) => Project.Driver.SaveParams()));
            toolStrip.Items.Add(new ToolStripSeparator());
            toolStrip.Items.Add(_txtFind);
            toolStrip.Items.Add(new ToolStripButton(Lang.Tr("查找"), null, (s, e) => FindParam(_txtFind.Text)));

            foreach (var header in new[] { "序号", "名称", "设定值", "驱动器值", "默认值", "最小值", "最大值", "单位", "说明" })
            {
                _grid.Columns.Add(header, Lang.Tr(header));
            }
            // Only the set-value column is editable.
            foreach (DataGridViewColumn column in _grid.Columns) column.ReadOnly = column.Index != ColValue;
            _grid.CellValueChanged += Grid_CellValueChanged;
            _grid.CellBeginEdit += Grid_CellBeginEdit;

            Controls.Add(_grid);
            Controls.Add(toolStrip);

            // All always comes first, followed only by groups that have parameters in the list, in
            // enum order.
            _combGroup.Items.Add(ParameterGroup.All);
            foreach (ParameterGroup group in Enum.GetValues(typeof(ParameterGroup)))
            {
                if (group != ParameterGroup.All && Project.Driver.ParameterList.IsExist(group.ToString())) _combGroup.Items.Add(group);
            }
            // The selection is set before the handler is attached, so building the form does not
            // fill the grid; Load fills it once instead.
            _combGroup.SelectedIndex = 0;
            _combGroup.SelectedIndexChanged += (s, e) => FillGrid();

            NotifyManager.ReadWriteRefresh.OnEvent += ReadWriteRefresh;
            FormClosed += (s, e) => NotifyManager.ReadWriteRefresh.OnEvent -= ReadWriteRefresh;
            Load += (s, e) => FillGrid();
        }

        /// <summary>
        /// The cast holds because every item added to the combo box is a ParameterGroup.
        /// </summary>
        private ParameterGroup SelectedGroup => (ParameterGroup)_combGroup.SelectedItem;

        private void ReadWriteRefresh(object sender, EventArgs e)
        {
            // Waits for a handle to exist, because BeginInvoke needs one.
            if (IsDisposed || !IsHandleCreated) return;
            if (InvokeRequired) BeginInvoke(new MethodInvoker(FillGrid));
            else FillGrid();
        }

        private static string ShowValue(DriverParam para, List<DriverVal> list)
        {
            // Returns empty when the list has no value for the parameter. A value equal to an
            // option's value shows the option name, e.g. options {"Off", 0} and {"On", 1} with a
            // stored 1 show "On"; otherwise GetValue formats the number.
            var val = list.Find(v => v.SerialNum == para.SerialNum);
            if (val == null) return "";
            var item = para.ComboBoxItems.FindIndex(c => c.Value.Equals(val.Value));
            return item == -1 ? Utility.GetValue(para, val.Value) : para.ComboBoxItems[item].Name;
        }

        private void FillGrid()
        {
            _filling = true;
            _grid.Rows.Clear();
            // Hidden parameters are never listed.
            Project.Driver.ParameterList.GetGroupParams(SelectedGroup.ToString()).FindAll(p => !p.IsHide).ForEach(p =>
            {
                // The set value comes from the interface list and the drive value from the drive
                // list, so the two columns differ until changes are written or read back.
                int index = _grid.Rows.Add(p.SerialNum, p.Name, ShowValue(p, Project.Driver.InterfaceValueList), ShowValue(p, Project.Driver.DriverValueList),
                    Utility.GetValue(p, p.DefaultVal), Utility.GetValue(p, p.Min), Utility.GetValue(p, p.Max), p.Unit, p.Description);
                var row = _grid.Rows[index];
                MarkModified(row);
            });
            _filling = false;
        }

        /// <summary>
        /// 有下拉选项的参数通过选项列表编辑
        /// </summary>
        private void Grid_CellBeginEdit(object sender, DataGridViewCellCancelEventArgs e)
        {
            var row = _grid.Rows[e.RowIndex];
            var para = Project.Driver.ParameterList.GetDriverParam((string)row.Cells[ColSerial].Value);
            // Parameters without options are edited as free text in the cell.
            if (para.ComboBoxItems.Count == 0) return;
            // The inline editor is cancelled and a menu opens below the cell; picking an item puts
            // its name in the cell, which raises CellValueChanged like a typed edit.
            e.Cancel = true;
            var menu = new ContextMenuStrip();
            para.ComboBoxItems.ForEach(c => menu.Items.Add(c.Name, null, (s, a) => row.Cells[ColValue].Value = c.Name));
            var rect = _grid.GetCellDisplayRectangle(ColValue, e.RowIndex, false);
            menu.Show(_grid, new Point(rect.Left, rect.Bottom));
        }

        private void MarkModified(DataGridViewRow row)
        {
            // The set-value cell is yellow while its serial number is in ModifyValuesList.
            bool modified = Project.Driver.ModifyValuesList.Exists(m => m.SerialNum == (string)row.Cells[ColSerial].Value);
            row.Cells[ColValue].Style.BackColor = modified ? Color.Yellow : Color.Empty;
        }

        private void Grid_CellValueChanged(object sender, DataGridViewCellEventArgs e)
        {
            // Ignores programmatic changes, the header row and every column except the set value.
            if (_filling || e.RowIndex < 0 || e.ColumnIndex != ColValue) return;
            var row = _grid.Rows[e.RowIndex];
            var serialNum = (string)row.Cells[ColSerial].Value;
            var para = Project.Driver.ParameterList.GetDriverParam(serialNum);
            var text = Convert.ToString(row.Cells[ColValue].Value);
            // An option name is turned back into its number text, in hex for hex parameters; e.g.
            // value 26 becomes "1A" or "26".
            var item = para.ComboBoxItems.FindIndex(c => c.Name == text);
            if (item != -1)
            {
                int value = Convert.ToInt32(para.ComboBoxItems[item].Value);
                text = para.IsHex ? value.ToString("X") : value.ToString();
            }
            // A rejected value shows the error, and the cell is reset to the interface value with
            // _filling set so the reset does not re-enter this handler.
            if (!Project.Driver.EditDriverParamValue(serialNum, text, out string errMsg))
            {
                Utility.ShowErrMsg(errMsg);
                _filling = true;
                row.Cells[ColValue].Value = ShowValue(para, Project.Driver.InterfaceValueList);
                _filling = false;
            }
            // The highlight is updated after both accepted and rejected edits.
            MarkModified(row);
        }

        private static bool CheckOnline()
        {
            if (Project.SerialPortState) return true;
            Utility.ShowInfoMsg(Lang.Tr(ErrCode.UnConnect));
            return false;
        }

        /// <summary>
        /// 写入修改的参数
        /// </summary>
        internal static bool WriteModified(out string errMsg)
        {
            // Two separate copies are made: one is given to MultipleWrite and the other is applied
            // to the project after a successful write.
            var modified = Project.Driver.ModifyValuesList.ConvertAll(m => new DriverVal(m.SerialNum, m.Value));
            var toWrite = modified.ConvertAll(m => new DriverVal(m.SerialNum, m.Value));
            // When the write fails, the project values, the port refresh and the notification are
            // all skipped.
            if (!Modbus.MultipleWrite(toWrite, out errMsg)) return false;
            modified.ForEach(Project.Driver.Update);
            var comm = modified.FindAll(m => Array.IndexOf(CommParams, m.SerialNum) != -1);
            // The port is refreshed only when one of the listed parameters was written, and only
            // after the project was updated.
            if (comm.Count != 0) Modbus.RefreshPort(comm);
            NotifyManager.ReadWriteRefresh.Notify();
            return true;
        }

        private void WriteParams()
        {
            // Commits any edit in progress first, so its value passes through
            // Grid_CellValueChanged into ModifyValuesList before writing.
            _grid.EndEdit();
            if (!CheckOnline()) return;
            if (WriteModified(out string errMsg))
                Utility.ShowInfoMsg(Lang.Tr("参数写入成功！"));
            else
                Utility.ShowErrMsg(Lang.Tr("参数写入失败，请确认参数修改值是否正确！") + "\r\n" + errMsg);
            // The grid is refreshed after both success and failure, so the highlights show what is
            // still pending.
            FillGrid();
        }

        private void ReadParams(ParameterGroup group)
        {
            // Reading is done by the main window for the given group, and this form only reports
            // the result and refills.
            var ec = MainForm.GetInstance().ReadParams(group);
            if (ec != ErrCode.Success) Utility.ShowErrMsg(Lang.Tr(ec));
            else NotifyManager.ChangeControlState.Blanking_Label(null, null);
            FillGrid();
        }

        private void ReadParams()
        {
            if (CheckOnline()) ReadParams(SelectedGroup);
        }

        private void RestoreFactory()
        {
            if (!CheckOnline()) return;
            if (Utility.ShowAskMsg(Lang.Tr("确定恢复出厂设置？")) != DialogResult.OK) return;
            // Writes 1 to the restore address, then reads every group so the grid shows the
            // drive's new values.
            var ec = Modbus.WriteSingleRegister((ushort)DriverInfoAddrEnum.RestoreFactory, 1);
            if (ec != ErrCode.Success)
            {
                Utility.ShowErrMsg(Lang.Tr(ec));
                return;
            }
            ReadParams(ParameterGroup.All);
        }

        private void FindParam(string text)
        {
            text = text.Trim();
            if (text.Length == 0) return;
            // Pass 0 searches the rows shown. Pass 1 switches to All, which refills the grid
            // through SelectedIndexChanged, and searches again. A row matches on an exact serial
            // number or a name substring, ignoring case.
            for (int pass = 0; pass < 2; pass++)
            {
                if (pass == 1 && SelectedGroup != ParameterGroup.All)
                {
                    _combGroup.SelectedItem = ParameterGroup.All;
                }
                foreach (DataGridViewRow row in _grid.Rows)
                {
                    var serial = (string)row.Cells[ColSerial].Value;
                    var name = (string)row.Cells[ColName].Value ?? "";
                    if (!serial.Equals(text, StringComparison.OrdinalIgnoreCase) && name.IndexOf(text, StringComparison.OrdinalIgnoreCase) == -1) continue;
                    _grid.CurrentCell = row.Cells[ColValue];
                    // Moves the cursor to the value cell and scrolls that row to the top.
                    _grid.FirstDisplayedScrollingRowIndex = row.Index;
                    return;
                }
            }
            Utility.ShowInfoMsg(Lang.Tr("没有找到查找内容！"));
        }
    }
}
