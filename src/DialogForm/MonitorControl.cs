/*
 * Shows one page of monitored parameters as a read-only grid. InitTable lays out one row per
 * parameter with an empty value cell. RefreshForm is then called with the latest readings and
 * fills the value column by matching each row's serial number to a MonitorVal, which pairs a
 * serial number with its value text.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using StepDriver.Definition;

namespace StepDriver.DialogForm
{
    /// <summary>
    /// 监控值
    /// </summary>
    public class MonitorVal
    {
        public string SerialNumber;
        public string Value;
    }

    /// <summary>
    /// 监视器的一页：每个参数一行（序号、名称、值、单位）
    /// </summary>
    public class MonitorControl : UserControl
    {
        private readonly DataGridView _grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            AllowUserToDeleteRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill,
            SelectionMode = DataGridViewSelectionMode.FullRowSelect
        };

        public MonitorControl()
        {
            _grid.Columns.Add("SerialNum", Lang.Tr("序号"));
            _grid.Columns.Add("Name", Lang.Tr("名称"));
            _grid.Columns.Add("Value", Lang.Tr("值"));
            _grid.Columns.Add("Unit", Lang.Tr("单位"));
            Controls.Add(_grid);
        }

        internal void InitTable(List<DriverParam> paras)
        {
            // Clearing first lets the table be rebuilt for a different parameter list without
            // leaving old rows behind.
            _grid.Rows.Clear();
            paras.ForEach(p => _grid.Rows.Add(p.SerialNum, p.Name, "", p.Unit));
        }

        internal void RefreshForm(List<MonitorVal> vals)
        {
            foreach (DataGridViewRow row in _grid.Rows)
            {
                // The match is an exact string compare on the first column, and rows with no
                // reading keep their previous value.
                var val = vals.Find(v => v.SerialNumber == (string)row.Cells[0].Value);
                // Only changed values are written, so repeated refreshes do not reassign unchanged
                // cells.
                if (val != null && !Equals(row.Cells[2].Value, val.Value)) row.Cells[2].Value = val.Value;
            }
        }
    }
}
