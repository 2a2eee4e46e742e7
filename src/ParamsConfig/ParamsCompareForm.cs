/*
 * Single-instance dockable window that lists the parameters whose set value differs from the drive
 * value, as returned by Project.Driver.ParameterCompare. The list is rebuilt each time the window
 * becomes visible and each time the read/write refresh notification fires. The handler is
 * unsubscribed on close so that a closed window no longer receives it.
 */
using System;
using System.Windows.Forms;
using StepDriver.Definition;
using WeifenLuo.WinFormsUI.Docking;

namespace StepDriver.ParamsConfig
{
    /// <summary>
    /// 参数对比：修改值与驱动器值不同的参数
    /// </summary>
    public class ParamsCompareForm : DockContent
    {
        private static ParamsCompareForm _instance;

        private readonly DataGridView _grid = new DataGridView
        {
            Dock = DockStyle.Fill,
            ReadOnly = true,
            AllowUserToAddRows = false,
            RowHeadersVisible = false,
            AutoSizeColumnsMode = DataGridViewAutoSizeColumnsMode.Fill
        };

        internal static ParamsCompareForm GetInstance()
        {
            // A new window is created after the old one is disposed, because a disposed form
            // cannot be reused.
            if (_instance == null || _instance.IsDisposed) _instance = new ParamsCompareForm();
            return _instance;
        }

        public ParamsCompareForm()
        {
            Text = Lang.Tr("参数对比");
            _grid.Columns.Add("SerialNum", Lang.Tr("序号"));
            _grid.Columns.Add("Name", Lang.Tr("名称"));
            _grid.Columns.Add("Driver", Lang.Tr("驱动器值"));
            _grid.Columns.Add("Edit", Lang.Tr("设定值"));
            Controls.Add(_grid);
            NotifyManager.ReadWriteRefresh.OnEvent += ReadWriteRefresh;
            VisibleChanged += (s, e) => { if (Visible) RefreshList(); };
            FormClosed += (s, e) => NotifyManager.ReadWriteRefresh.OnEvent -= ReadWriteRefresh;
        }

        private void ReadWriteRefresh(object sender, EventArgs e)
        {
            if (IsDisposed) return;
            // When the event comes from another thread, the rebuild is queued onto the UI thread
            // with BeginInvoke.
            if (InvokeRequired) BeginInvoke(new MethodInvoker(RefreshList));
            else RefreshList();
        }

        private void RefreshList()
        {
            _grid.Rows.Clear();
            // The columns are serial number, name, drive value and set value.
            Project.Driver.ParameterCompare().ForEach(d => _grid.Rows.Add(d.SerialNumber, d.Name, d.RawData, d.ComparaData));
        }
    }
}
