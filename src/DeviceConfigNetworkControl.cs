/*
 * Edits one DeviceConfigNetwork through a BindingSource that holds just that object. The four text
 * boxes bind to Server, Port, Channel and Heartbeat, and the encryption check box writes
 * Encryption as soon as it is clicked. Each text box has the same three handlers: TextChanged
 * revalidates the focused box, Validating has the configuration check the raw text and keeps focus
 * with an error icon on failure, and Leave re-reads the bound values. The control's Text becomes
 * the caption of its tab in MainForm.
 */
using System.Windows.Forms;
namespace evbelor
{
    /// <summary>
    /// Edits a DeviceConfigNetwork: server and port, channel, heartbeat and encryption.
    /// </summary>
    public class DeviceConfigNetworkControl : UserControl
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Its DataSource is the DeviceConfigNetwork type, which gives the bindings their property
        /// names; the constructor adds the one object they edit.
        /// </summary>
        private System.Windows.Forms.BindingSource bindingSource;
        /// <summary>
        /// Blinks beside a box while the configuration rejects its text, with ValidationResult as
        /// the message.
        /// </summary>
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.TextBox textServer;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox textPort;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textChannel;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.TextBox textHeartbeat;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.CheckBox checkEncryption;
        /// <summary>
        /// The object every Validating handler checks text against, and the single item of
        /// bindingSource.
        /// </summary>
        private DeviceConfigNetwork _deviceConfig;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Panel panel1;

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="deviceConfig">Device configuration</param>
        public DeviceConfigNetworkControl(DeviceConfigNetwork deviceConfig) {
            _deviceConfig = deviceConfig;

            // Must run before the Add below, which needs bindingSource created with its DataSource
            // type.
            InitializeComponent();

            // Data sources...
            this.Text = DeviceConfig.ExtendedConfigDescription;
            // Once the object is added, the bindings fill the boxes from it.
            bindingSource.Add(_deviceConfig);
        }

        /// <summary>
        /// Validates the server.
        /// </summary>
        private void textServer_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            // Clearing first makes a corrected value remove the icon. The text as typed is
            // checked, not the bound property, and cancelling keeps focus in the box.
            errorProvider.SetError(textServer, null);
            if (!_deviceConfig.Validate("Server", textServer.Text)) {
                errorProvider.SetError(textServer, _deviceConfig.ValidationResult);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Validates when the user changes something - may be disruptive.
        /// </summary>
        private void textServer_TextChanged(object sender, System.EventArgs e) {
            // ContainerControl.Validate validates the focused control, so each keystroke runs
            // textServer_Validating and the icon follows the typing.
            this.Validate();
        }

        /// <summary>
        /// Refreshes the bound item when the user leaves the control.
        /// </summary>
        private void textServer_Leave(object sender, System.EventArgs e) {
            // Re-reads every bound property, so all boxes show the values as the configuration now
            // holds them, not only this one.
            bindingSource.ResetCurrentItem();
        }

        /// <summary>
        /// Validates the port.
        /// </summary>
        private void textPort_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            errorProvider.SetError(textPort, null);
            // Which port values pass is decided entirely by _deviceConfig.Validate under the name
            // "Port".
            if (!_deviceConfig.Validate("Port", textPort.Text)) {
                errorProvider.SetError(textPort, _deviceConfig.ValidationResult);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Validates when the user changes something - may be disruptive.
        /// </summary>
        private void textPort_TextChanged(object sender, System.EventArgs e) {
            this.Validate();
        }

        /// <summary>
        /// Refreshes the bound item when the user leaves the control.
        /// </summary>
        private void textPort_Leave(object sender, System.EventArgs e) {
            bindingSource.ResetCurrentItem();
        }

        /// <summary>
        /// Validates the channel.
        /// </summary>
        private void textChannel_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            errorProvider.SetError(textChannel, null);
            // Same pattern as the server box, checked under the name "Channel".
            if (!_deviceConfig.Validate("Channel", textChannel.Text)) {
                errorProvider.SetError(textChannel, _deviceConfig.ValidationResult);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Validates when the user changes something - may be disruptive.
        /// </summary>
        private void textChannel_TextChanged(object sender, System.EventArgs e) {
            this.Validate();
        }

        /// <summary>
        /// Refreshes the bound item when the user leaves the control.
        /// </summary>
        private void textChannel_Leave(object sender, System.EventArgs e) {
            bindingSource.ResetCurrentItem();
        }

        /// <summary>
        /// Validates the heartbeat.
        /// </summary>
        private void textHeartbeat_Validating(object sender, System.ComponentModel.CancelEventArgs e) {
            errorProvider.SetError(textHeartbeat, null);
            // Same pattern again, checked under the name "Heartbeat".
            if (!_deviceConfig.Validate("Heartbeat", textHeartbeat.Text)) {
                errorProvider.SetError(textHeartbeat, _deviceConfig.ValidationResult);
                e.Cancel = true;
            }
        }

        /// <summary>
        /// Validates when the user changes something - may be disruptive.
        /// </summary>
        private void textHeartbeat_TextChanged(object sender, System.EventArgs e) {
            this.Validate();
        }

        /// <summary>
        /// Refreshes the bound item when the user leaves the control.
        /// </summary>
        private void textHeartbeat_Leave(object sender, System.EventArgs e) {
            bindingSource.ResetCurrentItem();
        }

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing) {
            // components owns errorProvider and bindingSource, so both are disposed with the
            // control.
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
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.textServer = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
            this.textPort = new System.Windows.Forms.TextBox();
            this.label3 = new System.Windows.Forms.Label();
            this.textChannel = new System.Windows.Forms.TextBox();
            this.label4 = new System.Windows.Forms.Label();
            this.textHeartbeat = new System.Windows.Forms.TextBox();
            this.checkEncryption = new System.Windows.Forms.CheckBox();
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
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(DeviceConfigNetwork);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 10);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(41, 13);
            this.label1.TabIndex = 0;
            this.label1.Text = "Server:";
            // 
            // textServer
            // 
            this.textServer.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Server", true));
            this.textServer.Location = new System.Drawing.Point(80, 7);
            this.textServer.MaxLength = 255;
            this.textServer.Name = "textServer";
            this.textServer.Size = new System.Drawing.Size(282, 20);
            this.textServer.TabIndex = 1;
            this.textServer.TextChanged += new System.EventHandler(this.textServer_TextChanged);
            this.textServer.Validating += new System.ComponentModel.CancelEventHandler(this.textServer_Validating);
            this.textServer.Leave += new System.EventHandler(this.textServer_Leave);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 36);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(29, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Port:";
            // 
            // textPort
            // 
            this.textPort.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Port", true));
            this.textPort.Location = new System.Drawing.Point(80, 33);
            this.textPort.MaxLength = 255;
            this.textPort.Name = "textPort";
            this.textPort.Size = new System.Drawing.Size(73, 20);
            this.textPort.TabIndex = 3;
            this.textPort.TextChanged += new System.EventHandler(this.textPort_TextChanged);
            this.textPort.Validating += new System.ComponentModel.CancelEventHandler(this.textPort_Validating);
            this.textPort.Leave += new System.EventHandler(this.textPort_Leave);
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(49, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Channel:";
            // 
            // textChannel
            // 
            this.textChannel.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Channel", true));
            this.textChannel.Location = new System.Drawing.Point(80, 7);
            this.textChannel.MaxLength = 255;
            this.textChannel.Name = "textChannel";
            this.textChannel.Size = new System.Drawing.Size(73, 20);
            this.textChannel.TabIndex = 1;
            this.textChannel.TextChanged += new System.EventHandler(this.textChannel_TextChanged);
            this.textChannel.Validating += new System.ComponentModel.CancelEventHandler(this.textChannel_Validating);
            this.textChannel.Leave += new System.EventHandler(this.textChannel_Leave);
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 36);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(57, 13);
            this.label4.TabIndex = 2;
            this.label4.Text = "Heartbeat:";
            // 
            // textHeartbeat
            // 
            this.textHeartbeat.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Heartbeat", true));
            this.textHeartbeat.Location = new System.Drawing.Point(80, 33);
            this.textHeartbeat.MaxLength = 255;
            this.textHeartbeat.Name = "textHeartbeat";
            this.textHeartbeat.Size = new System.Drawing.Size(73, 20);
            this.textHeartbeat.TabIndex = 3;
            this.textHeartbeat.TextChanged += new System.EventHandler(this.textHeartbeat_TextChanged);
            this.textHeartbeat.Validating += new System.ComponentModel.CancelEventHandler(this.textHeartbeat_Validating);
            this.textHeartbeat.Leave += new System.EventHandler(this.textHeartbeat_Leave);
            // 
            // checkEncryption
            // 
            this.checkEncryption.AutoSize = true;
            this.checkEncryption.DataBindings.Add(new System.Windows.Forms.Binding("Checked", this.bindingSource, "Encryption", true, System.Windows.Forms.DataSourceUpdateMode.OnPropertyChanged));
            this.checkEncryption.Location = new System.Drawing.Point(230, 9);
            this.checkEncryption.Name = "checkEncryption";
            this.checkEncryption.Size = new System.Drawing.Size(76, 17);
            this.checkEncryption.TabIndex = 4;
            this.checkEncryption.Text = "Encryption";
            this.checkEncryption.UseVisualStyleBackColor = true;
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left) 
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.textPort);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.textServer);
            this.panel1.Controls.Add(this.label1);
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
            this.panel2.Controls.Add(this.checkEncryption);
            this.panel2.Controls.Add(this.textHeartbeat);
            this.panel2.Controls.Add(this.label4);
            this.panel2.Controls.Add(this.textChannel);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Location = new System.Drawing.Point(6, 82);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(660, 70);
            this.panel2.TabIndex = 1;
            // 
            // DeviceConfigNetworkControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "DeviceConfigNetworkControl";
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
