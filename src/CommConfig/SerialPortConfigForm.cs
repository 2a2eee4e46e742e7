/*
 * Edits a SerialPortsConfig object handed in by the caller. On load it fills the combo boxes with
 * the present port names and the fixed option tables, then selects the config's current values.
 * Closing with OK copies the choices back into that same object and sets the Modbus slave number;
 * writing to disk is left to the caller. The static tables are internal, so the port search in
 * CommConfigForm walks the same options the user can pick.
 */
using StepDriver.Definition;
using System;
using System.Collections.Generic;
using System.IO.Ports;
using System.Windows.Forms;

namespace StepDriver.CommConfig
{
    public class SerialPortConfigForm : WeifenLuo.WinFormsUI.Docking.DockContent
    {
        private SerialPortsConfig m_spc;
        private Button btnCancel;
        private Button btnOK;
        private Label label4;
        private ComboBox combBaud;
        private Label label2;
        private ComboBox combPort;
        private Label label1;
        private ComboBox combParity;
        private Label label5;
        private ComboBox combStopBits;
        private Label label6;
        private TableLayoutPanel tableLayoutPanel1;
        private Panel panel1;
        private NumericUpDown numericUpDownZH;
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Each entry pairs display text with the value stored in the config. Array order is the
        /// order the search tries them, lowest baud first.
        /// </summary>
        internal static ItemStruct[] BaudRate = new ItemStruct[]
        {
            new ItemStruct("4800",4800),
            new ItemStruct("9600",9600),
            new ItemStruct("19200",19200),
            new ItemStruct("38400",38400),
            new ItemStruct("57600",57600),
            new ItemStruct("115200",115200),
            new ItemStruct("192000",192000),
            new ItemStruct("256000",256000),
            new ItemStruct("288000",288000),
        };
        /// <summary>
        /// The values 0, 1 and 2 equal the numeric System.IO.Ports.Parity members None, Odd and
        /// Even. The texts are translated once, when the class is first used, so a later language
        /// change does not reach them.
        /// </summary>
        internal static ItemStruct[] Parity = new ItemStruct[]
        {
            new ItemStruct(Lang.Tr(@"None（无校验）"),0),
            new ItemStruct(Lang.Tr(@"Odd（奇校验）"),1),
            new ItemStruct(Lang.Tr(@"Even（偶校验）"),2),
        };
        /// <summary>
        /// The values match System.IO.Ports.StopBits.One and Two; 1.5 stop bits is not offered.
        /// </summary>
        internal static ItemStruct[] StopBits = new ItemStruct[]
        {
            new ItemStruct("1",1),
            new ItemStruct("2",2),
        };

        /// <summary>
        /// 构造函数
        /// </summary>
        /// <param name="spc">串口信息载体</param>
        public SerialPortConfigForm(SerialPortsConfig spc)
        {
            InitializeComponent();
            m_spc = spc;
        }

        private void InitPorts()
        {
            List<ItemStruct> items = new List<ItemStruct>();
            string[] portNames = SerialPort.GetPortNames();
            // Array.Sort compares the names as text, so COM10 is listed before COM2.
            Array.Sort(portNames);
            foreach (var item in portNames)
            {
                items.Add(new ItemStruct(item, item));
            }
            Utility.InitCombox<ItemStruct>(combPort, items);
        }
        private void InitBoundRate()
        {
            Utility.InitCombox<ItemStruct>(combBaud, BaudRate);
        }
        private void InitParity()
        {
            Utility.InitCombox<ItemStruct>(combParity, Parity);
        }
        private void InitStopBits()
        {
            Utility.InitCombox<ItemStruct>(combStopBits, StopBits);
        }

        private void Init()
        {
            InitPorts();
            InitBoundRate();
            InitParity();
            InitStopBits();
        }
        private void SetControl()
        {
            // Setting Text on this DropDownList combo selects the saved port when that name is in
            // the list.
            combPort.Text = m_spc.PortName;
            // 查找值的位置
            Utility.SetUIControl(combBaud, m_spc.BaudRate);
            Utility.SetUIControl(combParity, m_spc.Parity);
            Utility.SetUIControl(combStopBits, m_spc.StopBits);
        }

        private void SerialPortConfigForm_Load(object sender, System.EventArgs e)
        {
            Init();
            SetControl();
        }

        #region WM_DEVICECHANGE
        protected override void WndProc(ref Message m)
        {
            // On device-change messages the callback rebuilds the port list, so it follows
            // adapters being plugged in or removed. The message then still goes to base.WndProc.
            UsbInsertRemoveEvent.Do(m, (_) =>
            {
                InitPorts();
            });
            base.WndProc(ref m);
        }
        #endregion

        private void SerialPortConfigForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            if (this.DialogResult != DialogResult.OK) return;
            // With no port selected, the close is cancelled without a message, so the dialog
            // simply stays open.
            if (combPort.SelectedIndex == -1)
            {
                e.Cancel = true;
            }
            else
            {
                // The selected item values are parsed back to int. For example, choosing 115200
                // stores BaudRate = 115200, and choosing Even stores Parity = 2.
                m_spc.PortName = combPort.GetUiControl();
                m_spc.BaudRate = int.Parse(combBaud.GetUiControl());
                m_spc.Parity = int.Parse(combParity.GetUiControl());
                m_spc.DataBits = 8; // 目前固定为8
                m_spc.StopBits = int.Parse(combStopBits.GetUiControl());

                // The slave number goes straight to ModbusComm.Modbus rather than into m_spc. The
                // control starts at 1 each time the form is built, so it is not restored from
                // saved settings.
                ModbusComm.Modbus.SlaveNum = (byte)numericUpDownZH.Value;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(SerialPortConfigForm));
            this.btnCancel = new Button();
            this.btnOK = new Button();
            this.label4 = new Label();
            this.combBaud = new ComboBox();
            this.label2 = new Label();
            this.combPort = new ComboBox();
            this.label1 = new Label();
            this.combParity = new ComboBox();
            this.label5 = new Label();
            this.combStopBits = new ComboBox();
            this.label6 = new Label();
            this.tableLayoutPanel1 = new TableLayoutPanel();
            this.panel1 = new Panel();
            this.numericUpDownZH = new NumericUpDown();
            this.tableLayoutPanel1.SuspendLayout();
            this.panel1.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownZH)).BeginInit();
            this.SuspendLayout();

            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.btnCancel.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.DialogResult = DialogResult.OK;
            this.btnOK.Name = "btnOK";
            this.btnOK.UseVisualStyleBackColor = true;

            resources.ApplyResources(this.label4, "label4");
            this.label4.Name = "label4";

            resources.ApplyResources(this.combBaud, "combBaud");
            this.combBaud.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combBaud.FormattingEnabled = true;
            this.combBaud.Name = "combBaud";

            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";

            resources.ApplyResources(this.combPort, "combPort");
            this.combPort.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combPort.FormattingEnabled = true;
            this.combPort.Name = "combPort";

            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            resources.ApplyResources(this.combParity, "combParity");
            this.combParity.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combParity.FormattingEnabled = true;
            this.combParity.Name = "combParity";

            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";

            resources.ApplyResources(this.combStopBits, "combStopBits");
            this.combStopBits.DropDownStyle = ComboBoxStyle.DropDownList;
            this.combStopBits.FormattingEnabled = true;
            this.combStopBits.Name = "combStopBits";

            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";

            resources.ApplyResources(this.tableLayoutPanel1, "tableLayoutPanel1");
            this.tableLayoutPanel1.Controls.Add(this.panel1, 0, 6);
            this.tableLayoutPanel1.Controls.Add(this.label1, 0, 0);
            this.tableLayoutPanel1.Controls.Add(this.label6, 0, 4);
            this.tableLayoutPanel1.Controls.Add(this.label4, 0, 5);
            this.tableLayoutPanel1.Controls.Add(this.combStopBits, 1, 4);
            this.tableLayoutPanel1.Controls.Add(this.label5, 0, 3);
            this.tableLayoutPanel1.Controls.Add(this.combPort, 1, 0);
            this.tableLayoutPanel1.Controls.Add(this.label2, 0, 1);
            this.tableLayoutPanel1.Controls.Add(this.combParity, 1, 3);
            this.tableLayoutPanel1.Controls.Add(this.combBaud, 1, 1);
            this.tableLayoutPanel1.Controls.Add(this.numericUpDownZH, 1, 5);
            this.tableLayoutPanel1.Name = "tableLayoutPanel1";

            resources.ApplyResources(this.panel1, "panel1");
            this.tableLayoutPanel1.SetColumnSpan(this.panel1, 2);
            this.panel1.Controls.Add(this.btnOK);
            this.panel1.Controls.Add(this.btnCancel);
            this.panel1.Name = "panel1";

            resources.ApplyResources(this.numericUpDownZH, "numericUpDownZH");
            this.numericUpDownZH.Name = "numericUpDownZH";
            this.numericUpDownZH.Value = 1;

            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.tableLayoutPanel1);
            this.FormBorderStyle = FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "SerialPortConfigForm";
            this.ShowInTaskbar = false;
            this.FormClosing += new FormClosingEventHandler(this.SerialPortConfigForm_FormClosing);
            this.Load += new EventHandler(this.SerialPortConfigForm_Load);
            this.tableLayoutPanel1.ResumeLayout(false);
            this.tableLayoutPanel1.PerformLayout();
            this.panel1.ResumeLayout(false);
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownZH)).EndInit();
            this.ResumeLayout(false);
        }
    }
}
