namespace evbelor {
    partial class PluginConfigNfcBoardingControl {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Component Designer generated code

        private void InitializeComponent() {
            this.components = new System.ComponentModel.Container();
            this.errorProvider = new System.Windows.Forms.ErrorProvider(this.components);
            this.textLogFile = new System.Windows.Forms.TextBox();
            this.bindingSource = new System.Windows.Forms.BindingSource(this.components);
            this.label1 = new System.Windows.Forms.Label();
            this.label3 = new System.Windows.Forms.Label();
            this.label4 = new System.Windows.Forms.Label();
            this.cbLogLevel = new System.Windows.Forms.ComboBox();
            this.cbReaderName = new System.Windows.Forms.ComboBox();
            this.panel1 = new System.Windows.Forms.Panel();
            this.textAirport = new System.Windows.Forms.TextBox();
            this.label2 = new System.Windows.Forms.Label();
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
            // textLogFile
            // 
            this.textLogFile.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "LogFile", true));
            this.textLogFile.Enabled = false;
            this.textLogFile.Location = new System.Drawing.Point(80, 34);
            this.textLogFile.MaxLength = 255;
            this.textLogFile.Name = "textLogFile";
            this.textLogFile.ReadOnly = true;
            this.textLogFile.Size = new System.Drawing.Size(282, 20);
            this.textLogFile.TabIndex = 3;
            this.textLogFile.TextChanged += new System.EventHandler(this.textLogFile_TextChanged);
            this.textLogFile.Leave += new System.EventHandler(this.textLogFile_Leave);
            this.textLogFile.Validating += new System.ComponentModel.CancelEventHandler(this.textLogFile_Validating);
            // 
            // bindingSource
            // 
            this.bindingSource.DataSource = typeof(evbelor.PluginConfigNfcBoarding);
            // 
            // label1
            // 
            this.label1.AutoSize = true;
            this.label1.Location = new System.Drawing.Point(3, 37);
            this.label1.Name = "label1";
            this.label1.Size = new System.Drawing.Size(47, 13);
            this.label1.TabIndex = 2;
            this.label1.Text = "Log File:";
            // 
            // label3
            // 
            this.label3.AutoSize = true;
            this.label3.Location = new System.Drawing.Point(3, 10);
            this.label3.Name = "label3";
            this.label3.Size = new System.Drawing.Size(57, 13);
            this.label3.TabIndex = 0;
            this.label3.Text = "Log Level:";
            // 
            // label4
            // 
            this.label4.AutoSize = true;
            this.label4.Location = new System.Drawing.Point(3, 10);
            this.label4.Name = "label4";
            this.label4.Size = new System.Drawing.Size(76, 13);
            this.label4.TabIndex = 0;
            this.label4.Text = "Reader Name:";
            // 
            // cbLogLevel
            // 
            this.cbLogLevel.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "LogLevel", true));
            this.cbLogLevel.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.cbLogLevel.Enabled = false;
            this.cbLogLevel.FormattingEnabled = true;
            this.cbLogLevel.Location = new System.Drawing.Point(80, 7);
            this.cbLogLevel.Name = "cbLogLevel";
            this.cbLogLevel.Size = new System.Drawing.Size(121, 21);
            this.cbLogLevel.TabIndex = 1;
            this.cbLogLevel.SelectedIndexChanged += new System.EventHandler(this.cbLogLevel_SelectedIndexChanged);
            this.cbLogLevel.Leave += new System.EventHandler(this.cbLogLevel_Leave);
            this.cbLogLevel.Validating += new System.ComponentModel.CancelEventHandler(this.cbLogLevel_Validating);
            // 
            // cbReaderName
            // 
            this.cbReaderName.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "ReaderName", true));
            this.cbReaderName.FormattingEnabled = true;
            this.cbReaderName.Location = new System.Drawing.Point(99, 7);
            this.cbReaderName.Name = "cbReaderName";
            this.cbReaderName.Size = new System.Drawing.Size(282, 21);
            this.cbReaderName.TabIndex = 1;
            this.cbReaderName.SelectedIndexChanged += new System.EventHandler(this.cbReaderName_SelectedIndexChanged);
            this.cbReaderName.Leave += new System.EventHandler(this.cbReaderName_Leave);
            this.cbReaderName.Validating += new System.ComponentModel.CancelEventHandler(this.cbReaderName_Validating);
            // 
            // panel1
            // 
            this.panel1.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel1.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel1.Controls.Add(this.textAirport);
            this.panel1.Controls.Add(this.label2);
            this.panel1.Controls.Add(this.cbReaderName);
            this.panel1.Controls.Add(this.label4);
            this.panel1.Location = new System.Drawing.Point(6, 6);
            this.panel1.Name = "panel1";
            this.panel1.Size = new System.Drawing.Size(660, 70);
            this.panel1.TabIndex = 0;
            // 
            // textAirport
            // 
            this.textAirport.DataBindings.Add(new System.Windows.Forms.Binding("Text", this.bindingSource, "Airport", true));
            this.textAirport.Location = new System.Drawing.Point(99, 34);
            this.textAirport.MaxLength = 3;
            this.textAirport.Name = "textAirport";
            this.textAirport.Size = new System.Drawing.Size(60, 20);
            this.textAirport.TabIndex = 3;
            this.textAirport.TextChanged += new System.EventHandler(this.textAirport_TextChanged);
            this.textAirport.Leave += new System.EventHandler(this.textAirport_Leave);
            this.textAirport.Validating += new System.ComponentModel.CancelEventHandler(this.textAirport_Validating);
            // 
            // label2
            // 
            this.label2.AutoSize = true;
            this.label2.Location = new System.Drawing.Point(3, 37);
            this.label2.Name = "label2";
            this.label2.Size = new System.Drawing.Size(90, 13);
            this.label2.TabIndex = 2;
            this.label2.Text = "Departure Airport:";
            // 
            // panel2
            // 
            this.panel2.Anchor = ((System.Windows.Forms.AnchorStyles)(((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left)
            | System.Windows.Forms.AnchorStyles.Right)));
            this.panel2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.panel2.Controls.Add(this.cbLogLevel);
            this.panel2.Controls.Add(this.label3);
            this.panel2.Controls.Add(this.label1);
            this.panel2.Controls.Add(this.textLogFile);
            this.panel2.Location = new System.Drawing.Point(6, 82);
            this.panel2.Name = "panel2";
            this.panel2.Size = new System.Drawing.Size(660, 70);
            this.panel2.TabIndex = 1;
            // 
            // PluginConfigNfcBoardingControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Controls.Add(this.panel2);
            this.Controls.Add(this.panel1);
            this.Name = "PluginConfigNfcBoardingControl";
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

        private System.Windows.Forms.BindingSource bindingSource;
        private System.Windows.Forms.ErrorProvider errorProvider;
        private System.Windows.Forms.TextBox textLogFile;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.Label label4;
        private System.Windows.Forms.ComboBox cbLogLevel;
        private System.Windows.Forms.ComboBox cbReaderName;
        private System.Windows.Forms.Panel panel1;
        private System.Windows.Forms.Panel panel2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.TextBox textAirport;
    }
}
