/*
 * Connects to a drive over a serial port and checks the link before the dialog may close with OK.
 * Project.SerialPort, Project.SpConfig and ModbusComm.Modbus are shared state: each connect path
 * first sets up the port from SpConfig, then binds Modbus to it, then reads drive info. The text
 * of lblErr doubles as the connection flag: only while it equals the translated SuccessConnected
 * does timer1 poll register 0, and only then can an OK close pass. A connection can come from
 * loading the form, from the port settings dialog, or from a search that tries every setting.
 */
using StepDriver.Definition;
using System;
using System.IO.Ports;
using System.Windows.Forms;

namespace StepDriver.CommConfig
{
    public class CommConfigForm : Form
    {
        private static CommConfigForm _commConfigForm;
        private Button btnOK;
        private Button btnCancel;
        private Label label1;
        private Label label2;
        private Label label3;
        private Label lblModel;
        private Label lblSoftVer;
        private Label lblHardVer;
        private Label lblErr;
        private Timer timer1;
        private ToolStrip toolStrip1;
        private ToolStripButton tsbtnSearch;
        private ToolStripButton tsbtnPortConfig;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Hands out one shared dialog, building a new one only when none exists yet or the last
        /// one has been disposed.
        /// </summary>
        internal static CommConfigForm GetInstance()
        {
            if (_commConfigForm == null || _commConfigForm.IsDisposed)
            {
                _commConfigForm = new CommConfigForm();
            }
            return _commConfigForm;
        }

        public CommConfigForm()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Connects with the saved settings as soon as the form opens. A
        /// TypeInitializationException gets its own fixed message, any other failure shows the
        /// exception text, and either one stops polling.
        /// </summary>
        private void CommConfigForm_Load(object sender, EventArgs e)
        {
            try
            {
                Init();
            }
            catch (TypeInitializationException)
            {
                this.lblErr.Text = Lang.Tr("串口打开错误");
                timer1.Enabled = false;
            }
            catch (Exception ex)
            {
                lblErr.Text = ex.Message;
                timer1.Enabled = false;
            }
        }

        /// <summary>
        /// Runs only when closing with OK, and any failed check sets e.Cancel so the dialog stays
        /// open with the reason shown. A live read of register 0 is done here too, because the
        /// label reflects only the last check.
        /// </summary>
        private void CommConfigForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (DialogResult != DialogResult.OK) return;
            if (lblErr.Text != Lang.Tr(ErrCode.SuccessConnected) || !Project.SerialPort.IsOpen)
            {
                lblErr.Text = Lang.Tr("当前串口不可用，请重新检查并配置串口");
                e.Cancel = true;
                return;
            }
            // 检测当前串口 可用性
            try
            {
                var ec = ModbusComm.Modbus.ReadHoldingRegisters(0, 1, out ushort[] data, null);
                if (ec != ErrCode.Success)
                {
                    if (data[0] != 0xAA55) ec = ErrCode.UnConnect;
                    lblErr.Text = Lang.Tr(ec);
                    e.Cancel = true;
                    return;
                }
                timer1.Enabled = false;
            }
            catch
            {
                // When the read throws, the port is closed and Project.SerialPort is replaced with
                // a new, unconfigured SerialPort, so the next connect must set it up again through
                // InitSerialPort.
                lblErr.Text = Lang.Tr("未连接伺服或伺服未上电");
                e.Cancel = true;
                try
                {
                    var stat = Project.SerialPort.CDHolding;
                    Project.SerialPort.Close();
                }
                catch { }
                Project.SerialPort = new SerialPort();
            }
        }

        private void tsbtnSearch_Click(object sender, EventArgs e)
        {
            Utility.SyncInvoke(this, MatchSerialPort);
        }

        private void tsbtnPortConfig_Click(object sender, EventArgs e)
        {
            // The settings dialog edits Project.SpConfig in place. Only on OK is it written to XML
            // and the connection rebuilt with the new values.
            var portForm = new SerialPortConfigForm(Project.SpConfig);
            if (portForm.ShowDialog() != DialogResult.OK) return;
            Project.SpConfig.WriteXml();
            // 修改完毕
            try
            {
                Init();
            }
            catch (TypeInitializationException)
            {
                this.lblErr.Text = Lang.Tr("串口打开错误");
                timer1.Enabled = false;
            }
            catch (Exception ex)
            {
                lblErr.Text = ex.Message;
                timer1.Enabled = false;
            }
        }

        // 轮询检查
        private void timer1_Tick(object sender, EventArgs e)
        {
            try
            {
                // Polling is skipped while not connected. A failed read shows its code and stops
                // the timer until GetModelInfo succeeds again.
                if (lblErr.Text != Lang.Tr(ErrCode.SuccessConnected)) return;
                var ec = ModbusComm.Modbus.ReadHoldingRegisters(0, 1, out ushort[] data, null);
                if (ec != ErrCode.Success)
                {
                    if (data[0] != 0xAA55) ec = ErrCode.UnConnect;
                    lblErr.Text = Lang.Tr(ec);
                    timer1.Enabled = false;
                }
            }
            catch (Exception ex)
            {
                lblErr.Text = ex.Message;
                timer1.Enabled = false;
            }
        }

        private void Init()
        {
            // Order matters: the port is configured from SpConfig before Modbus is bound to it,
            // and drive info is read only after both. Both calls get 200 here, while the search
            // uses 100.
            Project.SpConfig.InitSerialPort(Project.SerialPort, 200);
            ModbusComm.Modbus.Init(Project.SerialPort, 200, 0);
            GetModelInfo();
        }
        private void GetModelInfo()
        {
            // 读取并解析实时数据
            timer1.Enabled = false;
            // Polling stays off during the read and is turned back on only on success, together
            // with the status text that the tick and the closing check test.
            var ec = DriverInfo.ReadDriverInfo(out DriveModel driveModel);
            if (ec == ErrCode.Success)
            {
                lblErr.Text = Lang.Tr(ErrCode.SuccessConnected);
                DataToUi(driveModel);
                timer1.Enabled = true;
            }
            else
            {
                lblErr.Text = Lang.Tr(ec);
                timer1.Enabled = false;
            }
        }
        private void DataToUi(DriveModel driveModel)
        {
            // Besides filling the three labels, the model is kept in DriverInfo.Model.
            DriverInfo.Model = driveModel;
            lblSoftVer.Text = driveModel.SoftVer;
            lblHardVer.Text = driveModel.HardVer;
            lblModel.Text = driveModel.DriverType;
        }
        // 端口匹配
        private void MatchSerialPort()
        {
            // Tries every combination until a drive answers. Baud rate is the outer loop, then
            // parity, then stop bits, then port. With the 9 bauds, 3 parities and 2 stop bits of
            // SerialPortConfigForm and 2 ports, that is up to 9 × 3 × 2 × 2 = 108 attempts.
            timer1.Enabled = false;
            Cursor = Cursors.WaitCursor;
            var allports = Utility.GetAllComPort();
            try
            {
                foreach (ItemStruct baud in SerialPortConfigForm.BaudRate)
                {
                    foreach (ItemStruct parity in SerialPortConfigForm.Parity)
                    {
                        foreach (ItemStruct stopBit in SerialPortConfigForm.StopBits)
                        {
                            foreach (ItemStruct port in allports)
                            {
                                // The port name is built from the item value, so a value of 3
                                // gives "COM3".
                                string portName = $"COM{port.Value}";
                                try
                                {
                                    Project.SpConfig.PortName = portName;
                                    Project.SpConfig.RefreshBaudRate((int)baud.Value);
                                    Project.SpConfig.RefreshParity((int)parity.Value);
                                    Project.SpConfig.RefreshStopBits((int)stopBit.Value);

                                    Project.SpConfig.InitSerialPort(Project.SerialPort, 100);
                                    ModbusComm.Modbus.Init(Project.SerialPort, 100, 0);
                                    var ec = ModbusComm.Modbus.ReadHoldingRegisters(0, 1, out ushort[] data, null);
                                    // Any failure, returned or thrown, moves on to the next
                                    // combination. SpConfig keeps the values of the last one
                                    // tried.
                                    if (ec != ErrCode.Success) continue;
                                }
                                catch
                                {
                                    continue;
                                }

                                // The first combination that answers register 0 ends the search
                                // either way: drive info is then read, and the settings are saved
                                // to XML only if that read succeeds.
                                GetModelInfo();
                                Cursor = Cursors.Arrow;
                                // A drive info read that failed keeps its error shown and saves nothing.
                                if (lblErr.Text != Lang.Tr(ErrCode.SuccessConnected)) return;
                                lblErr.Text = Lang.Tr(ErrCode.SuccessConnected);
                                timer1.Enabled = true;
                                Project.SpConfig.WriteXml();
                                return;
                            }
                        }
                    }
                }
            }
            catch
            {
                // An exception outside the per-attempt try, for example from GetModelInfo, closes
                // both the port and Modbus and then falls through to the failure message.
                Project.SerialPort.Close();
                ModbusComm.Modbus.Close();
            }
            // 检索完毕，查找失败
            lblErr.Text = Lang.Tr("串口无法进行通信");
            Cursor = Cursors.Arrow;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// btnOK carries DialogResult.OK, so clicking it starts a close that
        /// CommConfigForm_FormClosing may cancel. timer1 gets no Interval here, so it runs at the
        /// Timer default.
        /// </summary>
        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommConfigForm));
            this.btnOK = new Button();
            this.btnCancel = new Button();
            this.label1 = new Label();
            this.label2 = new Label();
            this.label3 = new Label();
            this.lblModel = new Label();
            this.lblSoftVer = new Label();
            this.lblHardVer = new Label();
            this.lblErr = new Label();
            this.timer1 = new Timer(this.components);
            this.toolStrip1 = new ToolStrip();
            this.tsbtnPortConfig = new ToolStripButton();
            this.tsbtnSearch = new ToolStripButton();
            this.toolStrip1.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";

            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";

            resources.ApplyResources(this.lblModel, "lblModel");
            this.lblModel.Name = "lblModel";

            resources.ApplyResources(this.lblSoftVer, "lblSoftVer");
            this.lblSoftVer.Name = "lblSoftVer";

            resources.ApplyResources(this.lblHardVer, "lblHardVer");
            this.lblHardVer.Name = "lblHardVer";

            resources.ApplyResources(this.lblErr, "lblErr");
            this.lblErr.ForeColor = System.Drawing.Color.Red;
            this.lblErr.Name = "lblErr";

            this.timer1.Tick += new EventHandler(this.timer1_Tick);

            resources.ApplyResources(this.toolStrip1, "toolStrip1");
            this.toolStrip1.ImageScalingSize = new System.Drawing.Size(20, 20);
            this.toolStrip1.Items.AddRange(new ToolStripItem[] { this.tsbtnPortConfig, this.tsbtnSearch });
            this.toolStrip1.Name = "toolStrip1";

            resources.ApplyResources(this.tsbtnPortConfig, "tsbtnPortConfig");
            this.tsbtnPortConfig.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tsbtnPortConfig.Name = "tsbtnPortConfig";
            this.tsbtnPortConfig.Click += new EventHandler(this.tsbtnPortConfig_Click);

            resources.ApplyResources(this.tsbtnSearch, "tsbtnSearch");
            this.tsbtnSearch.DisplayStyle = ToolStripItemDisplayStyle.Text;
            this.tsbtnSearch.Name = "tsbtnSearch";
            this.tsbtnSearch.Click += new EventHandler(this.tsbtnSearch_Click);

            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.toolStrip1);
            this.Controls.Add(this.lblErr);
            this.Controls.Add(this.lblHardVer);
            this.Controls.Add(this.lblSoftVer);
            this.Controls.Add(this.lblModel);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.label2);
            this.Controls.Add(this.label1);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CommConfigForm";
            this.FormClosing += new FormClosingEventHandler(this.CommConfigForm_FormClosing);
            this.Load += new EventHandler(this.CommConfigForm_Load);
            this.toolStrip1.ResumeLayout(false);
            this.toolStrip1.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }
    }
}
