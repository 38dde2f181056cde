/*
 * Edits a PluginConfigConverter through three controls bound to it by one BindingSource: the
 * converter protocol, plus the log level and log file, both of which are disabled. Each change of
 * selection or text calls Validate, which runs the Validating handler of the control. That handler
 * checks the control's text with the config's Validate for the named property and, on failure,
 * shows ValidationResult beside the control and cancels. On Leave, ResetCurrentItem makes every
 * bound control read its value again from the config.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using evbelor.Properties;

namespace evbelor
{
    public class PluginConfigConverterControl : UserControl
    {
        private IContainer components;

        private BindingSource bindingSource;
        private ErrorProvider errorProvider;

        private TextBox textLogFile;
        private Label label1;
        private Label label3;
        private ComboBox cbLogLevel;
        private Panel panel1;
        private Panel panel2;
        private ComboBox cbProtocol;
        private Label label6;

        private PluginConfigConverter _pluginConfig;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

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
            bindingSource.DataSource = typeof(PluginConfigConverter);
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
            panel1.Location = new System.Drawing.Point(6, 6);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(660, 70);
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
            panel2.Location = new System.Drawing.Point(6, 82);
            panel2.Name = "panel2";
            panel2.Size = new System.Drawing.Size(660, 70);
            panel2.TabIndex = 1;
            // 
            // cbProtocol
            // 
            cbProtocol.DataBindings.Add(new Binding("Text", bindingSource, "Protocol", true));
            cbProtocol.DropDownStyle = ComboBoxStyle.DropDownList;
            cbProtocol.FormattingEnabled = true;
            cbProtocol.Location = new System.Drawing.Point(80, 7);
            cbProtocol.Name = "cbProtocol";
            cbProtocol.Size = new System.Drawing.Size(121, 21);
            cbProtocol.TabIndex = 9;
            cbProtocol.SelectedIndexChanged += new EventHandler(cbProtocol_SelectedIndexChanged);
            cbProtocol.Leave += new EventHandler(cbProtocol_Leave);
            cbProtocol.Validating += new CancelEventHandler(cbProtocol_Validating);
            // 
            // label6
            // 
            label6.AutoSize = true;
            label6.Location = new System.Drawing.Point(3, 10);
            label6.Name = "label6";
            label6.Size = new System.Drawing.Size(56, 13);
            label6.TabIndex = 8;
            label6.Text = "Converter:";
            // 
            // PluginConfigConverterControl
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackColor = System.Drawing.SystemColors.Window;
            Controls.Add(panel2);
            Controls.Add(panel1);
            Name = "PluginConfigConverterControl";
            Size = new System.Drawing.Size(672, 159);
            ((ISupportInitialize)errorProvider).EndInit();
            ((ISupportInitialize)bindingSource).EndInit();
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            panel2.ResumeLayout(false);
            panel2.PerformLayout();
            ResumeLayout(false);
        }

        /// <summary>
        /// The combo lists are filled before the config is added to bindingSource, so when the Text
        /// bindings load, each stored value can find a matching item in its DropDownList.
        /// </summary>
        public PluginConfigConverterControl(PluginConfigConverter pluginConfig)
        {
            _pluginConfig = pluginConfig;
            InitializeComponent();

            cbLogLevel.DataSource = DeviceConfigFactory.SupportedLogLevels;
            cbProtocol.DataSource = PluginConfigConverter.SupportedConverter;

            this.Text = PluginConfig.PluginConfigDescription;

            bindingSource.Add(_pluginConfig);
        }

        private void cbLogLevel_SelectedIndexChanged(object sender, EventArgs e)
        {
            this.Validate();
        }

        private void cbLogLevel_Leave(object sender, EventArgs e)
        {
            // Refreshes all bound controls from the current item, so they show what the config
            // holds after the write instead of the text that was typed or picked.
            bindingSource.ResetCurrentItem();
        }

        /// <summary>
        /// The old error is cleared first so that a value which now passes removes the icon.
        /// Cancelling leaves LogLevel unchanged, because with the default OnValidation mode the
        /// binding writes back only after Validating succeeds.
        /// </summary>
        private void cbLogLevel_Validating(object sender, CancelEventArgs e)
        {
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
            if (!_pluginConfig.Validate("Protocol", cbProtocol.Text))
            {
                errorProvider.SetError(cbProtocol, _pluginConfig.ValidationResult);
                e.Cancel = true;
            }
        }

    }

}
