/*
 * A modal dialog for choosing a measuring device over either USB or GPIB. Two radio buttons decide
 * which group of controls is enabled. USB Search enumerates VISA resources and fills the combo box
 * and usbTmcDevices in step, keeping only entries that have a product name. GPIB Search asks for
 * the device name at the chosen address. OK checks the active choice and closes with
 * DialogResult.OK, after which the caller reads GetDeviceSetting to build a DeviceSetting from
 * whichever mode is checked.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

#endregion



namespace GraphLib
{
    /// <summary>
    /// Deviceの接続時に利用するフォームです
    /// </summary>
    public class DeviceConnectionForm : System.Windows.Forms.Form
    {
        #region private member
        /// <summary>
        /// Runs in parallel with comboBoxUsbDevice.Items: entry i is the parsed resource behind
        /// combo entry i, so the combo's SelectedIndex indexes this list.
        /// </summary>
        private List<UsbTmcDevice> usbTmcDevices;
        private System.ComponentModel.IContainer components;
        private System.Windows.Forms.Button buttonOk;
        private System.Windows.Forms.Button buttonCancel;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.RadioButton radioButtonGpib;
        private System.Windows.Forms.RadioButton radioButtonUsb;
        private System.Windows.Forms.GroupBox groupBox3;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.TextBox textBoxUsbSerial;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.ComboBox comboBoxUsbDevice;
        private System.Windows.Forms.Button buttonSearchUsb;
        private System.Windows.Forms.NumericUpDown numericUpDownGpib;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textBoxGpibProduct;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.Button buttonSearchGpib;
        #endregion

        #region constructor
        /// <summary>
        /// デフォルトのコンストラクタです。
        /// </summary>
        public DeviceConnectionForm()
        {
            InitializeComponent();

            usbTmcDevices = new List<UsbTmcDevice>();

            // Set after InitializeComponent so that the CheckedChanged handlers wired there run
            // and leave only the USB group enabled; the GPIB address starts at 2.
            radioButtonUsb.Checked = true;
            numericUpDownGpib.Value = 2;
        }
        #endregion

        #region private method

        private void EnableUsbControls()
        {
            this.comboBoxUsbDevice.Enabled = true;
            this.buttonSearchUsb.Enabled = true;
            this.textBoxUsbSerial.Enabled = true;
        }
        private void DisableUsbControls()
        {
            this.comboBoxUsbDevice.Enabled = false;
            this.buttonSearchUsb.Enabled = false;
            this.textBoxUsbSerial.Enabled = false;
        }
        private void EnableGpibControls()
        {
            this.numericUpDownGpib.Enabled = true;
            this.textBoxGpibProduct.Enabled = true;
            this.buttonSearchGpib.Enabled = true;
        }
        private void DisableGpibControls()
        {
            this.numericUpDownGpib.Enabled = false;
            this.textBoxGpibProduct.Enabled = false;
            this.buttonSearchGpib.Enabled = false;
        }
        /// <summary>
        /// Neither handler reads Checked, so each one runs whenever its button turns on or off.
        /// </summary>
        private void radioButtonUsb_CheckedChanged(object sender, System.EventArgs e)
        {
            EnableUsbControls();
            DisableGpibControls();
        }

        private void radioButtonGpib_CheckedChanged(object sender, System.EventArgs e)
        {
            EnableGpibControls();
            DisableUsbControls();
        }
        #endregion

        #region public method

        /// <summary>
        /// フォーム上で選択した接続デバイスを返します
        /// </summary>
        /// <returns></returns>
        public DeviceSetting GetDeviceSetting()
        {
            // This branch relies on buttonOk_Click having refused a SelectedIndex of -1, since the
            // list indexer would throw. The name reads "Product (Serial)", for example "P (123)".
            if (radioButtonUsb.Checked)
            {
                UsbTmcDevice d = usbTmcDevices[comboBoxUsbDevice.SelectedIndex];
                string name = string.Format("{0} ({1})", UsbTmcDeviceUtility.GetProductName(d.Product), d.Serial);
                return new DeviceSetting(name, d.Vender, d.Product, d.Serial, 0, true);
            }
            else
            {
                // With product text "ABC" and address 5 the name is "ABC-GPIB-5". Vendor, product
                // and serial are passed empty with a final false, while the USB branch passes
                // address 0 and true.
                string name = string.Format("{0}-GPIB-{1}", textBoxGpibProduct.Text, (int)numericUpDownGpib.Value);
                return new DeviceSetting(name, "", "", "", (int)numericUpDownGpib.Value, false);
            }
        }
        #endregion

        #region event handler

        private void buttonSearchUsb_Click(object sender, System.EventArgs e)
        {
            // Both lists are cleared together so their indexes stay paired.
            comboBoxUsbDevice.Items.Clear();
            usbTmcDevices.Clear();
            // USB接続されている、対象ベンダーの機器のリソース名をピックアップする
            List<string> resources = VisaDevice.Enum("USB[0-9]::0x0D4A::?*::INSTR");
            foreach (string res in resources)
            {
                UsbTmcDevice usbtmc = UsbTmcDevice.Parse(res);
                if (usbtmc != null)
                {
                    string product = UsbTmcDeviceUtility.GetProductName(usbtmc.Product);
                    // Resources whose product name comes back empty are skipped, so they appear
                    // neither in the combo nor in the list.
                    if (product != "")
                    {
                        string name = string.Format("{0} ({1})", product, usbtmc.Serial);
                        comboBoxUsbDevice.Items.Add(name);
                        usbTmcDevices.Add(usbtmc);
                    }
                }
            }
            if (usbTmcDevices.Count > 0)
            {
                // Selecting the first entry raises SelectedIndexChanged, which fills in the serial
                // box.
                comboBoxUsbDevice.SelectedIndex = 0;
            }
        }

        private void comboBoxUsbDevice_SelectedIndexChanged(object sender, System.EventArgs e)
        {
            // Any failure, such as a SelectedIndex of -1, leaves the serial box empty instead of
            // throwing.
            try
            {
                UsbTmcDevice d = usbTmcDevices[comboBoxUsbDevice.SelectedIndex];
                textBoxUsbSerial.Text = d.Serial;
            }
            catch (Exception)
            {
                textBoxUsbSerial.Text = "";
            }
        }

        private void buttonOk_Click(object sender, System.EventArgs e)
        {
            // The dialog stays open until the active mode is complete: USB needs a selected entry,
            // and GPIB needs a product name filled by a successful GPIB search.
            if (radioButtonUsb.Checked && comboBoxUsbDevice.SelectedIndex < 0)
            {
                MessageBox.Show("not selected device");
                return;
            }
            if (radioButtonGpib.Checked && textBoxGpibProduct.Text == "")
            {
                MessageBox.Show("GPIB device is empty");
                return;
            }
            this.DialogResult = System.Windows.Forms.DialogResult.OK;
            this.Close();
        }

        private void buttonCancel_Click(object sender, System.EventArgs e)
        {
            // The designer turns the control box off, so this button, which is also the form's
            // CancelButton for Esc, is the way to close without OK.
            this.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.Close();
        }

        private void buttonSearchGpib_Click(object sender, System.EventArgs e)
        {
            int address = (int)numericUpDownGpib.Value;
            // An empty name means no device answered at that address. The product box is emptied
            // as well, so OK refuses GPIB until a search succeeds.
            string name = GPIBDevice.GetDeviceName(address);
            textBoxGpibProduct.Text = name;
            if (name == "")
            {
                MessageBox.Show(this, "failed to connect to GPIB", "Error", MessageBoxButtons.OK);
            }
        }

        #endregion

        #region Method

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }

            base.Dispose(disposing);
        }


        #region Windows フォーム デザイナで生成されたコード

        /// <summary>
        /// デザイナ サポートに必要なメソッドです。このメソッドの内容を
        /// コード エディタで変更しないでください。
        /// </summary>
        private void InitializeComponent()
        {
            this.buttonOk = new System.Windows.Forms.Button();
            this.buttonCancel = new System.Windows.Forms.Button();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.groupBox3 = new System.Windows.Forms.GroupBox();
            this.textBoxGpibProduct = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.buttonSearchGpib = new System.Windows.Forms.Button();
            this.numericUpDownGpib = new System.Windows.Forms.NumericUpDown();
            this.label3 = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.buttonSearchUsb = new System.Windows.Forms.Button();
            this.textBoxUsbSerial = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.comboBoxUsbDevice = new System.Windows.Forms.ComboBox();
            this.radioButtonGpib = new System.Windows.Forms.RadioButton();
            this.radioButtonUsb = new System.Windows.Forms.RadioButton();
            this.groupBox1.SuspendLayout();
            this.groupBox3.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGpib)).BeginInit();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // buttonOk
            // 
            this.buttonOk.Location = new System.Drawing.Point(132, 259);
            this.buttonOk.Name = "buttonOk";
            this.buttonOk.Size = new System.Drawing.Size(75, 23);
            this.buttonOk.TabIndex = 0;
            this.buttonOk.Text = "OK";
            this.buttonOk.UseVisualStyleBackColor = true;
            this.buttonOk.Click += new System.EventHandler(this.buttonOk_Click);
            // 
            // buttonCancel
            // 
            this.buttonCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.buttonCancel.Location = new System.Drawing.Point(282, 259);
            this.buttonCancel.Name = "buttonCancel";
            this.buttonCancel.Size = new System.Drawing.Size(75, 23);
            this.buttonCancel.TabIndex = 1;
            this.buttonCancel.Text = "Cancel";
            this.buttonCancel.UseVisualStyleBackColor = true;
            this.buttonCancel.Click += new System.EventHandler(this.buttonCancel_Click);
            // 
            // groupBox1
            // 
            this.groupBox1.Controls.Add(this.groupBox3);
            this.groupBox1.Controls.Add(this.groupBox2);
            this.groupBox1.Controls.Add(this.radioButtonGpib);
            this.groupBox1.Controls.Add(this.radioButtonUsb);
            this.groupBox1.Location = new System.Drawing.Point(12, 12);
            this.groupBox1.Name = "groupBox1";
            this.groupBox1.Size = new System.Drawing.Size(468, 231);
            this.groupBox1.TabIndex = 2;
            this.groupBox1.TabStop = false;
            this.groupBox1.Text = "Connection setting";
            // 
            // groupBox3
            // 
            this.groupBox3.Controls.Add(this.textBoxGpibProduct);
            this.groupBox3.Controls.Add(this.label4);
            this.groupBox3.Controls.Add(this.buttonSearchGpib);
            this.groupBox3.Controls.Add(this.numericUpDownGpib);
            this.groupBox3.Controls.Add(this.label3);
            this.groupBox3.Location = new System.Drawing.Point(103, 136);
            this.groupBox3.Name = "groupBox3";
            this.groupBox3.Size = new System.Drawing.Size(344, 86);
            this.groupBox3.TabIndex = 3;
            this.groupBox3.TabStop = false;
            this.groupBox3.Text = "GPIB Connection";
            // 
            // textBoxGpibProduct
            // 
            this.textBoxGpibProduct.Location = new System.Drawing.Point(70, 59);
            this.textBoxGpibProduct.Name = "textBoxGpibProduct";
            this.textBoxGpibProduct.ReadOnly = true;
            this.textBoxGpibProduct.Size = new System.Drawing.Size(154, 19);
            this.textBoxGpibProduct.TabIndex = 4;
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(15, 62);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(46, 12);
            this.label4.TabIndex = 3;
            this.label4.Text = "Product:";
            // 
            // buttonSearchGpib
            // 
            this.buttonSearchGpib.Location = new System.Drawing.Point(251, 24);
            this.buttonSearchGpib.Name = "buttonSearchGpib";
            this.buttonSearchGpib.Size = new System.Drawing.Size(75, 23);
            this.buttonSearchGpib.TabIndex = 2;
            this.buttonSearchGpib.Text = "Search";
            this.buttonSearchGpib.UseVisualStyleBackColor = true;
            this.buttonSearchGpib.Click += new System.EventHandler(this.buttonSearchGpib_Click);
            // 
            // numericUpDownGpib
            // 
            this.numericUpDownGpib.Location = new System.Drawing.Point(70, 27);
            this.numericUpDownGpib.Name = "numericUpDownGpib";
            this.numericUpDownGpib.Size = new System.Drawing.Size(54, 19);
            this.numericUpDownGpib.TabIndex = 1;
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(15, 29);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(49, 12);
            this.label3.TabIndex = 0;
            this.label3.Text = "Address:";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.buttonSearchUsb);
            this.groupBox2.Controls.Add(this.textBoxUsbSerial);
            this.groupBox2.Controls.Add(this.label2);
            this.groupBox2.Controls.Add(this.label1);
            this.groupBox2.Controls.Add(this.comboBoxUsbDevice);
            this.groupBox2.Location = new System.Drawing.Point(103, 18);
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.Size = new System.Drawing.Size(344, 100);
            this.groupBox2.TabIndex = 2;
            this.groupBox2.TabStop = false;
            this.groupBox2.Text = "USB Connection";
            // 
            // buttonSearchUsb
            // 
            this.buttonSearchUsb.Location = new System.Drawing.Point(251, 28);
            this.buttonSearchUsb.Name = "buttonSearchUsb";
            this.buttonSearchUsb.Size = new System.Drawing.Size(75, 23);
            this.buttonSearchUsb.TabIndex = 4;
            this.buttonSearchUsb.Text = "Search";
            this.buttonSearchUsb.UseVisualStyleBackColor = true;
            this.buttonSearchUsb.Click += new System.EventHandler(this.buttonSearchUsb_Click);
            // 
            // textBoxUsbSerial
            // 
            this.textBoxUsbSerial.Location = new System.Drawing.Point(67, 64);
            this.textBoxUsbSerial.Name = "textBoxUsbSerial";
            this.textBoxUsbSerial.ReadOnly = true;
            this.textBoxUsbSerial.Size = new System.Drawing.Size(154, 19);
            this.textBoxUsbSerial.TabIndex = 3;
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(15, 67);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(36, 12);
            this.label2.TabIndex = 2;
            this.label2.Text = "Serial:";
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(15, 31);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(46, 12);
            this.label1.TabIndex = 1;
            this.label1.Text = "Product:";
            // 
            // comboBoxUsbDevice
            // 
            this.comboBoxUsbDevice.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxUsbDevice.FormattingEnabled = true;
            this.comboBoxUsbDevice.Location = new System.Drawing.Point(67, 28);
            this.comboBoxUsbDevice.Name = "comboBoxUsbDevice";
            this.comboBoxUsbDevice.Size = new System.Drawing.Size(154, 20);
            this.comboBoxUsbDevice.TabIndex = 0;
            this.comboBoxUsbDevice.SelectedIndexChanged += new System.EventHandler(this.comboBoxUsbDevice_SelectedIndexChanged);
            // 
            // radioButtonGpib
            // 
            this.radioButtonGpib.AutoSize = true;
            this.radioButtonGpib.Location = new System.Drawing.Point(22, 161);
            this.radioButtonGpib.Name = "radioButtonGpib";
            this.radioButtonGpib.Size = new System.Drawing.Size(49, 16);
            this.radioButtonGpib.TabIndex = 1;
            this.radioButtonGpib.TabStop = true;
            this.radioButtonGpib.Text = "GPIB";
            this.radioButtonGpib.UseVisualStyleBackColor = true;
            this.radioButtonGpib.CheckedChanged += new System.EventHandler(this.radioButtonGpib_CheckedChanged);
            // 
            // radioButtonUsb
            // 
            this.radioButtonUsb.AutoSize = true;
            this.radioButtonUsb.Location = new System.Drawing.Point(25, 65);
            this.radioButtonUsb.Name = "radioButtonUsb";
            this.radioButtonUsb.Size = new System.Drawing.Size(46, 16);
            this.radioButtonUsb.TabIndex = 0;
            this.radioButtonUsb.TabStop = true;
            this.radioButtonUsb.Text = "USB";
            this.radioButtonUsb.UseVisualStyleBackColor = true;
            this.radioButtonUsb.CheckedChanged += new System.EventHandler(this.radioButtonUsb_CheckedChanged);
            // 
            // DeviceConnectionForm
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(96F, 96F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Dpi;
            this.AutoScroll = true;
            this.AutoSize = true;
            this.CancelButton = this.buttonCancel;
            this.ClientSize = new System.Drawing.Size(500, 303);
            this.ControlBox = false;
            this.Controls.Add(this.groupBox1);
            this.Controls.Add(this.buttonCancel);
            this.Controls.Add(this.buttonOk);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "DeviceConnectionForm";
            this.Text = "Connection setting";
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.groupBox3.ResumeLayout(false);
            this.groupBox3.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.numericUpDownGpib)).EndInit();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
        #endregion

    }
}
