/*
 * Edits one HID POS device configuration object in place through a BindingSource. Two text boxes
 * show the vendor and product IDs, and two drop-down lists choose the hardware and the translator.
 * Each text change or new selection calls Validate, which raises the Validating handler of the
 * edited control. That handler asks the configuration object to check the new text under a
 * property name; on failure it shows the object's ValidationResult beside the control and cancels.
 * On leaving a control, the binding source re-reads the object so every bound control shows its
 * current values.
 */
using System.Windows.Forms;
namespace evbelor
{
    public class DeviceConfigHidPosControl : UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.TextBox textPid;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textVid;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        /// <summary>
        /// The object being edited. It is the only item in bindingSource and also the validator
        /// called by each Validating handler.
        /// </summary>
        private DeviceConfigHidPos _deviceConfig;
        private System.Windows.Forms.ComboBox cbHardware;
        private System.Windows.Forms.ComboBox cbTranslator;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="deviceConfig">Device configuration</param>
        public DeviceConfigHidPosControl(DeviceConfigHidPos deviceConfig) {
            _deviceConfig = deviceConfig;

            // InitializeComponent creates the combo boxes and the binding source, so every step
            // below must come after it.
            InitializeComponent();

            // Data-bound controls - multiple choice...
            cbHardware.DataSource = DeviceConfigFactory.SupportedHidPosHardware;
            // The translator choices come from this configuration instance, while the hardware
            // list comes from the factory.
            cbTranslator.DataSource = _deviceConfig.SupportedTranslator;
     
            // Data sources...
            this.Text = DeviceConfig.ExtendedConfigDescription;
            // Added last, after both lists are filled, so each bound drop-down list can find a
            // matching entry when values are first pushed to the controls.
            bindingSource.Add(_deviceConfig);
        }

        /// <summary>
        /// Validates the VID.
        /// </summary>
        private void textVid_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            // Cleared first so that a message from an earlier failed check disappears once the
            // value passes.
            errorProvider.SetError(textVid, null);
            // The property name passed here must be one the configuration's Validate accepts, and
            // it matches the property bound to this box.
            if (!_deviceConfig.Validate("VendorId", textVid.Text)) {
                errorProvider.SetError(textVid, _deviceConfig.ValidationResult);
                // Cancelling keeps focus in the box until the value is accepted.
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Validates when the user cahnges something - may be disruptive.
        /// </summary>
        private void textVid_TextChanged(object sender, System.EventArgs e) {
            // Validate raises Validating for the control being edited, so the check and its error
            // mark follow each change.
            this.Validate();
        }

        /// <summary>
        /// Refreshes the bound item when the user leaves the control.
        /// </summary>
        private void textVid_Leave(object sender, System.EventArgs e) {
            // Makes every bound control re-read the configuration object, so values it has changed
            // or reformatted show up.
            bindingSource.ResetCurrentItem();
        }

        /// <summary>
        /// Validates the PID.
        /// </summary>
        private void textPid_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            errorProvider.SetError(textPid, null);
            if (!_deviceConfig.Validate("ProductId", textPid.Text)) {
                errorProvider.SetError(textPid, _deviceConfig.ValidationResult);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Validates when the user cahnges something - may be disruptive.
        /// </summary>
        private void textPid_TextChanged(object sender, System.EventArgs e) {
            this.Validate();
        }

        /// <summary>
        /// Refreshes the bound item when the user leaves the control.
        /// </summary>
        private void textPid_Leave(object sender, System.EventArgs e) {
            bindingSource.ResetCurrentItem();
        }


        /// <summary>
        /// Validates when the user cahnges something - may be disruptive.
        /// </summary>
        private void cbHardware_SelectedIndexChanged(object sender, System.EventArgs e) {
            this.Validate();
        }

        /// <summary>
        /// Validates the hardware.
        /// </summary>
        private void cbHardware_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            errorProvider.SetError(cbHardware, null);
            // Text is the displayed entry of the drop-down list, and it is checked under the
            // Hardware property.
            if (!_deviceConfig.Validate("Hardware", cbHardware.Text)) {
                errorProvider.SetError(cbHardware, _deviceConfig.ValidationResult);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Refreshes the bound item when the user leaves the control.
        /// </summary>
        private void cbHardware_Leave(object sender, System.EventArgs e) {
            bindingSource.ResetCurrentItem();
        }


        /// <summary>
        /// Validates when the user cahnges something - may be disruptive.
        /// </summary>
        private void cbTranslator_SelectedIndexChanged(object sender, System.EventArgs e) {
            this.Validate();
        }

        /// <summary>
        /// Validates the translator.
        /// </summary>
        private void cbTranslator_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            errorProvider.SetError(cbTranslator, null);
            // The translator is checked by its displayed text, the same way as the hardware list.
            if (!_deviceConfig.Validate("Translator", cbTranslator.Text)) {
                errorProvider.SetError(cbTranslator, _deviceConfig.ValidationResult);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Refreshes the bound item when the user leaves the control.
        /// </summary>
        private void cbTranslator_Leave(object sender, System.EventArgs e) {
            bindingSource.ResetCurrentItem();
        }
        
        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // components owns the error provider and the binding source. They are released only on
            // an explicit Dispose, not from a finalizer.
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.textVid = new System.Windows.Forms.TextBox();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.textPid = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbHardware = new System.Windows.Forms.ComboBox();
            this.cbTranslator = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.panel2 = new System.Windows.Forms.Panel();
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).BeginInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).BeginInit();
            this.panel1.SuspendLayout();
            this.panel2.SuspendLayout();
            this.SuspendLayout();
            // 
            // errorProvider
            // 
            this.errorProvider.BlinkStyle = System.Windows.Forms.ErrorBlinkStyle.AlwaysBlink;
            this.errorProvider.ContainerControl = this;
            // 
            // textVid
            // 
            this.textVid.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "VendorId", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textVid.Enabled = false;
            this.textVid.Location = new System.Drawing.Point(330, 7);
            this.textVid.MaxLength = 255;
            this.textVid.Name = "textVid";
            this.textVid.ReadOnly = true;
            this.textVid.Size = new System.Drawing.Size(73, 20);
            this.textVid.TabIndex = 3;
            this.textVid.TextChanged += new System.EventHandler(this.textVid_TextChanged);
            this.textVid.Validating += new System.ComponentModel.CancelEventHandler(this.textVid_Validating);
            this.textVid.Leave += new System.EventHandler(this.textVid_Leave);
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(DeviceConfigHidPos);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(230, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(80, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "HID Vendor ID:";
            // 
            // textPid
            // 
            this.textPid.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ProductId", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.textPid.Enabled = false;
            this.textPid.Location = new System.Drawing.Point(330, 33);
            this.textPid.MaxLength = 255;
            this.textPid.Name = "textPid";
            this.textPid.ReadOnly = true;
            this.textPid.Size = new System.Drawing.Size(73, 20);
            this.textPid.TabIndex = 5;
            this.textPid.TextChanged += new System.EventHandler(this.textPid_TextChanged);
            this.textPid.Validating += new System.ComponentModel.CancelEventHandler(this.textPid_Validating);
            this.textPid.Leave += new System.EventHandler(this.textPid_Leave);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(230, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(83, 13);
            this.label2.TabIndex = 4;
            this.label2.Text = "HID Product ID:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(56, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Hardware:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(49, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Protocol:";
            // 
            // cbHardware
            // 
            this.cbHardware.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Hardware", true));
            this.cbHardware.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbHardware.Enabled = false;
            this.cbHardware.FormattingEnabled = true;
            this.cbHardware.Location = new System.Drawing.Point(80, 7);
            this.cbHardware.Name = "cbHardware";
            this.cbHardware.Size = new System.Drawing.Size(120, 21);
            this.cbHardware.TabIndex = 1;
            this.cbHardware.SelectedIndexChanged += new System.EventHandler(this.cbHardware_SelectedIndexChanged);
            this.cbHardware.Validating += new System.ComponentModel.CancelEventHandler(this.cbHardware_Validating);
            this.cbHardware.Leave += new System.EventHandler(this.cbHardware_Leave);
            // 
            // cbTranslator
            // 
            this.cbTranslator.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Translator", true));
            this.cbTranslator.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbTranslator.FormattingEnabled = true;
            this.cbTranslator.Location = new System.Drawing.Point(80, 7);
            this.cbTranslator.Name = "cbTranslator";
            this.cbTranslator.Size = new System.Drawing.Size(120, 21);
            this.cbTranslator.TabIndex = 1;
            this.cbTranslator.SelectedIndexChanged += new System.EventHandler(this.cbTranslator_SelectedIndexChanged);
            this.cbTranslator.Validating += new System.ComponentModel.CancelEventHandler(this.cbTranslator_Validating);
            this.cbTranslator.Leave += new System.EventHandler(this.cbTranslator_Leave);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.cbTranslator);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Location = new System.Drawing.Point(6, 6);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(660, 70);
            this.panel1.TabIndex = 0;
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.cbHardware);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.textPid);
            this.panel2.Controls.Add(this.textVid);
            this.panel2.Controls.Add(this.label2);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Location = new System.Drawing.Point(6, 82);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(660, 70);
            this.panel2.TabIndex = 1;
            // 
            // DeviceConfigHidPosControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "DeviceConfigHidPosControl";
            this.Size = new System.Drawing.Size(672, 159);
            ((System.ComponentModel.ISupportInitialize)(this.errorProvider)).EndInit();
            ((System.ComponentModel.ISupportInitialize)(this.bindingSource)).EndInit();
            this.panel1.ResumeLayout(false);
            this.panel1.PerformLayout();
            this.panel2.ResumeLayout(false);
            this.panel2.PerformLayout();
            this.ResumeLayout(false);

        }
        #endregion
    }
}
