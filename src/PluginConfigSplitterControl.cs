/*
 * Builds an editor for a PluginConfigSplitter with BCR, MSR and OCR port drop-downs, a protocol
 * drop-down and a disabled log-level and log-file section. All of these are bound through one
 * BindingSource to the config passed in. Port and log-level lists come from DeviceConfigFactory
 * and protocols from PluginConfigFactory. Each change calls Validate, and the field's Validating
 * handler checks the text through the config's Validate under the property's name. When the check
 * fails, the handler shows ValidationResult and cancels. Leaving a field calls ResetCurrentItem so
 * every control re-reads what the config kept.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace evbelor
{
    /// <summary>
    /// Shows a PluginConfigSplitter for editing; every field is checked by the config itself and
    /// failures are flagged next to the control.
    /// </summary>
    public class PluginConfigSplitterControl : UserControl
    {
        /// <summary>
        /// Owns the ErrorProvider and BindingSource created with it, so Dispose releases both
        /// through this container.
        /// </summary>
        private IContainer components;

        private BindingSource bindingSource;
        private ErrorProvider errorProvider;

        private TextBox textLogFile;
        private Label label1;
        private Label label3;
        private ComboBox cbLogLevel;
        private Panel panel1;
        private Panel panel2;
        private ComboBox cbBcrPort;
        private Label label4;
        private ComboBox cbMsrPort;
        private Label label5;
        private ComboBox cbOcrPort;
        private Label label7;
        private ComboBox cbProtocol;
        private Label label6;

        /// <summary>
        /// The config being edited is the binding source's only item, so accepted edits land
        /// directly in the caller's object.
        /// </summary>
        private PluginConfigSplitter _pluginConfig;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// Every combo box binds its Text to the config property of the same name and uses
        /// DropDownList, so only listed values can be picked. Rows sit 27 pixels apart, from y=7 to
        /// y=88, which fits the 124-pixel upper panel. The log panel starts at y=136 (6+124+6).
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();

            errorProvider = new ErrorProvider(components);

            textLogFile = new TextBox();
            bindingSource = new BindingSource(components);
            label1 = new Label();
            label3 = new Label();
            cbLogLevel = new ComboBox();
            panel1 = new Panel();
            panel2 = new Panel();
            cbBcrPort = new ComboBox();
            label4 = new Label();
            cbMsrPort = new ComboBox();
            label5 = new Label();
            cbOcrPort = new ComboBox();
            label7 = new Label();
            cbProtocol = new ComboBox();
            label6 = new Label();
            ((ISupportInitialize)errorProvider).BeginInit();
            ((ISupportInitialize)bindingSource).BeginInit();
            panel1.SuspendLayout();
            panel2.SuspendLayout();
            SuspendLayout();
            // 
            // errorProvider
            // 
            errorProvider.BlinkStyle = ErrorBlinkStyle.AlwaysBlink;
            errorProvider.ContainerControl = this;
            // 
            // textLogFile
            // 
            textLogFile.DataBindings.Add(new Binding("Text", bindingSource, "LogFile", true));
            textLogFile.Enabled = false;
            textLogFile.Location = new System.Drawing.Point(80, 34);
            textLogFile.MaxLength = 255;
            textLogFile.Name = "textLogFile";
            textLogFile.ReadOnly = true;
            textLogFile.Size = new System.Drawing.Size(282, 20);
            textLogFile.TabIndex = 3;
            textLogFile.TextChanged += new EventHandler(textLogFile_TextChanged);
            textLogFile.Leave += new EventHandler(textLogFile_Leave);
            textLogFile.Validating += new CancelEventHandler(textLogFile_Validating);
            // 
            // bindingSource
            // 
            bindingSource.DataSource = typeof(PluginConfigSplitter);
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 37);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(47, 13);
            label1.TabIndex = 2;
            label1.Text = "Log File:";
            // 
            // label3
            // 
            label3.AutoSize = true;
            label3.Location = new System.Drawing.Point(3, 10);
            label3.Name = "label3";
            label3.Size = new System.Drawing.Size(57, 13);
            label3.TabIndex = 0;
            label3.Text = "Log Level:";
            // 
            // cbLogLevel
            // 
            cbLogLevel.DataBindings.Add(new Binding("Text", bindingSource, "LogLevel", true));
            cbLogLevel.DropDownStyle = ComboBoxStyle.DropDownList;
            cbLogLevel.Enabled = false;
            cbLogLevel.FormattingEnabled = true;
            cbLogLevel.Location = new System.Drawing.Point(80, 7);
            cbLogLevel.Name = "cbLogLevel";
            cbLogLevel.Size = new System.Drawing.Size(121, 21);
            cbLogLevel.TabIndex = 1;
            cbLogLevel.SelectedIndexChanged += new EventHandler(cbLogLevel_SelectedIndexChanged);
            cbLogLevel.Leave += new EventHandler(cbLogLevel_Leave);
            cbLogLevel.Validating += new CancelEventHandler(cbLogLevel_Validating);
            // 
            // panel1
            // 
            panel1.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            panel1.BorderStyle = BorderStyle.Fixed3D;
            panel1.Controls.Add(cbProtocol);
            panel1.Controls.Add(label6);
            panel1.Controls.Add(cbOcrPort);
            panel1.Controls.Add(label7);
            panel1.Controls.Add(cbMsrPort);
            panel1.Controls.Add(label5);
            panel1.Controls.Add(cbBcrPort);
            panel1.Controls.Add(label4);
            panel1.Location = new System.Drawing.Point(6, 6);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(660, 124);
            panel1.TabIndex = 0;
            // 
            // panel2
            // 
            panel2.Anchor = ((AnchorStyles)((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right));
            panel2.BorderStyle = BorderStyle.Fixed3D;
            panel2.Controls.Add(cbLogLevel);
            panel2.Controls.Add(label3);
            panel2.Controls.Add(label1);
            panel2.Controls.Add(textLogFile);
            panel2.Location = new System.Drawing.Point(6, 136);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(660, 70);
            panel2.TabIndex = 1;
            // 
            // cbBcrPort
            // 
            cbBcrPort.DataBindings.Add(new Binding("Text", bindingSource, "BcrPort", true));
            cbBcrPort.DropDownStyle = ComboBoxStyle.DropDownList;
            cbBcrPort.FormattingEnabled = true;
            cbBcrPort.Location = new System.Drawing.Point(80, 7);
            cbBcrPort.Name = "cbBcrPort";
            cbBcrPort.Size = new System.Drawing.Size(121, 21);
            cbBcrPort.TabIndex = 1;
            cbBcrPort.SelectedIndexChanged += new EventHandler(cbPort_SelectedIndexChanged);
            cbBcrPort.Leave += new EventHandler(cbPort_Leave);
            cbBcrPort.Validating += new CancelEventHandler(cbBcrPort_Validating);
            // 
            // label4
            // 
            label4.AutoSize = true;
            label4.Location = new System.Drawing.Point(3, 10);
            label4.Name = "label4";
            label4.Size = new System.Drawing.Size(54, 13);
            label4.TabIndex = 0;
            label4.Text = "BCR Port:";
            // 
            // cbMsrPort
            // 
            cbMsrPort.DataBindings.Add(new Binding("Text", bindingSource, "MsrPort", true));
            cbMsrPort.DropDownStyle = ComboBoxStyle.DropDownList;
            cbMsrPort.FormattingEnabled = true;
            cbMsrPort.Location = new System.Drawing.Point(80, 34);
            cbMsrPort.Name = "cbMsrPort";
            cbMsrPort.Size = new System.Drawing.Size(121, 21);
            cbMsrPort.TabIndex = 3;
            cbMsrPort.SelectedIndexChanged += new EventHandler(cbPort_SelectedIndexChanged);
            cbMsrPort.Leave += new EventHandler(cbPort_Leave);
            cbMsrPort.Validating += new CancelEventHandler(cbMsrPort_Validating);
            // 
            // label5
            // 
            label5.AutoSize = true;
            label5.Location = new System.Drawing.Point(3, 37);
            label5.Name = "label5";
            label5.Size = new System.Drawing.Size(55, 13);
            label5.TabIndex = 2;
            label5.Text = "MSR Port:";
            // 
            // cbOcrPort
            // 
            cbOcrPort.DataBindings.Add(new Binding("Text", bindingSource, "OcrPort", true));
            cbOcrPort.DropDownStyle = ComboBoxStyle.DropDownList;
            cbOcrPort.FormattingEnabled = true;
            cbOcrPort.Location = new System.Drawing.Point(80, 61);
            cbOcrPort.Name = "cbOcrPort";
            cbOcrPort.Size = new System.Drawing.Size(121, 21);
            cbOcrPort.TabIndex = 5;
            cbOcrPort.SelectedIndexChanged += new EventHandler(cbPort_SelectedIndexChanged);
            cbOcrPort.Leave += new EventHandler(cbPort_Leave);
            cbOcrPort.Validating += new CancelEventHandler(cbOcrPort_Validating);
            // 
            // label7
            // 
            label7.AutoSize = true;
            label7.Location = new System.Drawing.Point(3, 64);
            label7.Name = "label7";
            label7.Size = new System.Drawing.Size(55, 13);
            label7.TabIndex = 4;
            label7.Text = "OCR Port:";
            // 
            // cbProtocol
            // 
            cbProtocol.DataBindings.Add(new Binding("Text", bindingSource, "Protocol", true));
            cbProtocol.DropDownStyle = ComboBoxStyle.DropDownList;
            cbProtocol.FormattingEnabled = true;
            cbProtocol.Location = new System.Drawing.Point(80, 88);
            cbProtocol.Name = "cbProtocol";
            cbProtocol.Size = new System.Drawing.Size(121, 21);
            cbProtocol.TabIndex = 7;
            cbProtocol.SelectedIndexChanged += new EventHandler(cbProtocol_SelectedIndexChanged);
            cbProtocol.Leave += new EventHandler(cbProtocol_Leave);
            cbProtocol.Validating += new CancelEventHandler(cbProtocol_Validating);
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(3, 91);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(49, 13);
            label6.TabIndex = 6;
            label6.Text = "Protocol:";
            // 
            // PluginConfigSplitterControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Window;
            Controls.Add(panel2);
            Controls.Add(panel1);
            Name = "PluginConfigSplitterControl";
            Size = new System.Drawing.Size(672, 213);
            ((ISupportInitialize)errorProvider).EndInit();
            ((ISupportInitialize)bindingSource).EndInit();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ResumeLayout(false);
        }

        public PluginConfigSplitterControl(PluginConfigSplitter pluginConfig)
        {
            // This is assigned before the lists are set, because setting a DataSource can raise
            // SelectedIndexChanged and reach the Validating handlers, which read this field.
            _pluginConfig = pluginConfig;
            InitializeComponent();

            // Lists are filled before the config is added, so its bound values can match an item.
            // Each port list is its own array, so the combo boxes do not share a selection.
            cbLogLevel.DataSource = DeviceConfigFactory.SupportedLogLevels;
            cbBcrPort.DataSource = DeviceConfigFactory.SupportedComPorts;
            cbMsrPort.DataSource = DeviceConfigFactory.SupportedComPorts;
            cbOcrPort.DataSource = DeviceConfigFactory.SupportedComPorts;
            cbProtocol.DataSource = PluginConfigFactory.SupportedProtocols;

            this.Text = PluginConfig.PluginConfigDescription;

            bindingSource.Add(_pluginConfig);
        }

        private void cbLogLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            // Validating on each selection change flags a bad pick at once rather than only when
            // focus moves on.
            this.Validate();
        }

        private void cbLogLevel_Leave(object sender, EventArgs e)
        {
            bindingSource.ResetCurrentItem();
        }

        private void cbLogLevel_Validating(object sender, CancelEventArgs e)
        {
            // The error is cleared first, so a now-valid value removes an earlier icon.
            errorProvider.SetError(cbLogLevel, null);
            if (!_pluginConfig.Validate("LogLevel", cbLogLevel.Text))
            {
                errorProvider.SetError(cbLogLevel, _pluginConfig.ValidationResult);
                e.Cancel = true;
            }
        }

        private void textLogFile_TextChanged(object sender, EventArgs e)
        {
            this.Validate();
        }

        private void textLogFile_Leave(object sender, EventArgs e)
        {
            bindingSource.ResetCurrentItem();
        }

        private void textLogFile_Validating(object sender, CancelEventArgs e)
        {
            errorProvider.SetError(textLogFile, null);
            if (!_pluginConfig.Validate("LogFile", textLogFile.Text))
            {
                errorProvider.SetError(textLogFile, _pluginConfig.ValidationResult);
                e.Cancel = true;
            }
        }

        // Shared by the three port lists.
        private void cbPort_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Validate();
        }

        private void cbPort_Leave(object sender, EventArgs e)
        {
            // Resets the one bound item, so all drop-downs, not just the one left, show the values
            // the config holds after a setter dropped an entry.
            bindingSource.ResetCurrentItem();
        }

        private void cbBcrPort_Validating(object sender, CancelEventArgs e)
        {
            errorProvider.SetError(cbBcrPort, null);
            // The property name passed here selects which check the config runs, so it must match
            // the bound property name "BcrPort".
            if (!_pluginConfig.Validate("BcrPort", cbBcrPort.Text))
            {
                errorProvider.SetError(cbBcrPort, _pluginConfig.ValidationResult);
                // Cancelling holds focus in this box until the config accepts the port.
                e.Cancel = true;
            }
        }

        private void cbMsrPort_Validating(object sender, CancelEventArgs e)
        {
            errorProvider.SetError(cbMsrPort, null);
            if (!_pluginConfig.Validate("MsrPort", cbMsrPort.Text))
            {
                errorProvider.SetError(cbMsrPort, _pluginConfig.ValidationResult);
                e.Cancel = true;
            }
        }

        private void cbOcrPort_Validating(object sender, CancelEventArgs e)
        {
            errorProvider.SetError(cbOcrPort, null);
            if (!_pluginConfig.Validate("OcrPort", cbOcrPort.Text))
            {
                errorProvider.SetError(cbOcrPort, _pluginConfig.ValidationResult);
                e.Cancel = true;
            }
        }

        private void cbProtocol_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Validate();
        }

        private void cbProtocol_Leave(object sender, EventArgs e)
        {
            bindingSource.ResetCurrentItem();
        }

        private void cbProtocol_Validating(object sender, CancelEventArgs e)
        {
            errorProvider.SetError(cbProtocol, null);
            // The protocol text is checked under "Protocol", the same name its binding uses.
            if (!_pluginConfig.Validate("Protocol", cbProtocol.Text))
            {
                errorProvider.SetError(cbProtocol, _pluginConfig.ValidationResult);
                e.Cancel = true;
            }
        }

    }

}
