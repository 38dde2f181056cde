/*
 * Shows a fixed dialog where the user picks the log level of a VcomConfig from a combo box bound
 * to it, with the log file shown in a disabled text box. Because the binding changes the config as
 * soon as a level is picked, the level read at construction is written back whenever the dialog
 * ends without OK.
 */
using System;
using System.ComponentModel;
using System.Data;
using System.Drawing;
using System.Windows.Forms;
using evbelor.Properties;

namespace evbelor
{
    public class AdvancedForm : System.Windows.Forms.Form
    {
        private Hid2Service _hid2Service;
        private VcomConfig _config;
        private uint _savedLogLevel;

        private IContainer components;
        private Button buttonClose;
        private Panel panel1;
        private ComboBox cbLogLevel;
        private Label label1;
        private BindingSource vcomConfigBindingSource;
        private Label label2;
        private TextBox textLogFile;
        private ImageList imageList;
        private Button buttonCancel;

        public AdvancedForm(VcomConfig config, Hid2Service hid2Service)
        {
            InitializeComponent();

            _hid2Service = hid2Service;
            _config = config;
            // Snapshot for Cancel and the close box, since the bound combo writes each pick straight
            // into config.
            _savedLogLevel = config.LogLevel;

            DataTable dt = new DataTable();
            dt.Columns.Add("LogLevel", typeof(uint));
            dt.Columns.Add("Description");

            // Levels 0 to 4, each adding to the one below; the values have the type of
            // VcomConfig.LogLevel, so the bound level selects its item.
            dt.Rows.Add(0, "0 = Errors only");
            dt.Rows.Add(1, "1 = Errors and Warnings");
            dt.Rows.Add(2, "2 = Errors, Warnings and Information");
            dt.Rows.Add(3, "3 = Errors, Warnings, Information and Notifications");
            dt.Rows.Add(4, "4 = All, including Debug Messages");

            cbLogLevel.DataSource = dt;
            cbLogLevel.ValueMember = "LogLevel";
            cbLogLevel.DisplayMember = "Description";

            // Adding the config makes it the current item, so the combo's SelectedValue binding
            // and the text box's Text binding load its values now. The table must already be the
            // combo's source, or the level would have no row to select.
            vcomConfigBindingSource.Add(config);

            updateControlStatus();
        }

        private void updateControlStatus()
        {
        }

        private void buttonCancel_Click(object sender, EventArgs e)
        {
            // buttonCancel also carries DialogResult.Cancel, so the dialog closes after this
            // handler and OnFormClosed writes the same value again.
            _config.LogLevel = _savedLogLevel;
        }

        protected override void OnFormClosed(FormClosedEventArgs e)
        {
            // The close box also ends the dialog with Cancel, without a click on the button.
            if (DialogResult != DialogResult.OK)
            {
                _config.LogLevel = _savedLogLevel;
            }
            base.OnFormClosed(e);
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null) components.Dispose();
            base.Dispose(disposing);
        }

        /// <summary>
        /// buttonClose returns OK and is the AcceptButton, and buttonCancel returns Cancel and is
        /// the CancelButton, so Enter and Escape end the dialog with those results.
        /// </summary>
        private void InitializeComponent()
        {
            components = new Container();
            ComponentResourceManager resources = new ComponentResourceManager(typeof(AdvancedForm));

            buttonClose = new Button();
            imageList = new ImageList(components);
            panel1 = new Panel();
            textLogFile = new TextBox();
            vcomConfigBindingSource = new BindingSource(components);
            cbLogLevel = new ComboBox();
            label2 = new Label();
            label1 = new Label();
            buttonCancel = new Button();
            panel1.SuspendLayout();
            ((ISupportInitialize)vcomConfigBindingSource).BeginInit();
            SuspendLayout();
            // 
            // buttonClose
            // 
            buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonClose.DialogResult = DialogResult.OK;
            buttonClose.ImageAlign = ContentAlignment.MiddleRight;
            buttonClose.ImageKey = "dialog-ok-apply-4.ico";
            buttonClose.ImageList = imageList;
            buttonClose.Location = new System.Drawing.Point(166, 80);
            buttonClose.Name = "buttonClose";
            buttonClose.Size = new System.Drawing.Size(80, 40);
            buttonClose.TabIndex = 1;
            buttonClose.Text = "OK";
            buttonClose.TextAlign = ContentAlignment.MiddleLeft;
            buttonClose.UseVisualStyleBackColor = true;
            // 
            // imageList
            // 
            imageList.ImageStream = (ImageListStreamer)resources.GetObject("imageList.ImageStream");
            imageList.TransparentColor = Color.Transparent;
            imageList.Images.SetKeyName(0, "dialog-cancel-3.ico");
            imageList.Images.SetKeyName(1, "media-playback-start-3.ico");
            imageList.Images.SetKeyName(2, "media-playback-stop-3.ico");
            imageList.Images.SetKeyName(3, "run-build-clean.ico");
            imageList.Images.SetKeyName(4, "dialog-ok-apply-4.ico");
            // 
            // panel1
            // 
            panel1.BackColor = Color.Transparent;
            panel1.BorderStyle = BorderStyle.Fixed3D;
            panel1.Controls.Add(textLogFile);
            panel1.Controls.Add(cbLogLevel);
            panel1.Controls.Add(label2);
            panel1.Controls.Add(label1);
            panel1.Location = new System.Drawing.Point(12, 12);
            panel1.Name = "panel1";
            panel1.Size = new System.Drawing.Size(320, 60);
            panel1.TabIndex = 0;
            // 
            // textLogFile
            // 
            textLogFile.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            textLogFile.DataBindings.Add(new Binding("Text", vcomConfigBindingSource, "LogFile", true));
            textLogFile.Enabled = false;
            textLogFile.Location = new System.Drawing.Point(66, 30);
            textLogFile.MaxLength = 6;
            textLogFile.Name = "textLogFile";
            textLogFile.Size = new System.Drawing.Size(247, 20);
            textLogFile.TabIndex = 3;
            // 
            // vcomConfigBindingSource
            // 
            vcomConfigBindingSource.DataSource = typeof(VcomConfig);
            // 
            // cbLogLevel
            // 
            cbLogLevel.Anchor = AnchorStyles.Top | AnchorStyles.Left | AnchorStyles.Right;
            cbLogLevel.DataBindings.Add(new Binding("SelectedValue", vcomConfigBindingSource, "LogLevel", true));
            cbLogLevel.DropDownStyle = ComboBoxStyle.DropDownList;
            cbLogLevel.FormattingEnabled = true;
            cbLogLevel.Location = new System.Drawing.Point(66, 3);
            cbLogLevel.Name = "cbLogLevel";
            cbLogLevel.Size = new System.Drawing.Size(247, 21);
            cbLogLevel.TabIndex = 1;
            // 
            // label2
            // 
            label2.AutoSize = true;
            label2.Location = new System.Drawing.Point(3, 33);
            label2.Name = "label2";
            label2.Size = new System.Drawing.Size(47, 13);
            label2.TabIndex = 2;
            label2.Text = "Log File:";
            // 
            // label1
            // 
            label1.AutoSize = true;
            label1.Location = new System.Drawing.Point(3, 6);
            label1.Name = "label1";
            label1.Size = new System.Drawing.Size(57, 13);
            label1.TabIndex = 0;
            label1.Text = "Log Level:";
            // 
            // buttonCancel
            // 
            buttonCancel.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            buttonCancel.DialogResult = DialogResult.Cancel;
            buttonCancel.ImageAlign = ContentAlignment.MiddleRight;
            buttonCancel.ImageKey = "dialog-cancel-3.ico";
            buttonCancel.ImageList = imageList;
            buttonCancel.Location = new System.Drawing.Point(252, 80);
            buttonCancel.Name = "buttonCancel";
            buttonCancel.Size = new System.Drawing.Size(80, 40);
            buttonCancel.TabIndex = 2;
            buttonCancel.Text = "Cancel";
            buttonCancel.TextAlign = ContentAlignment.MiddleLeft;
            buttonCancel.UseVisualStyleBackColor = true;
            buttonCancel.Click += new EventHandler(buttonCancel_Click);
            // 
            // AdvancedForm
            // 
            AcceptButton = buttonClose;
            AutoScaleDimensions = new SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = Resources.Farbverlauf_Blau;
            BackgroundImageLayout = ImageLayout.Stretch;
            CancelButton = buttonCancel;
            ClientSize = new System.Drawing.Size(344, 132);
            Controls.Add(panel1);
            Controls.Add(buttonCancel);
            Controls.Add(buttonClose);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "AdvancedForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "Advanced Configuration";
            panel1.ResumeLayout(false);
            panel1.PerformLayout();
            ((ISupportInitialize)vcomConfigBindingSource).EndInit();
            ResumeLayout(false);
        }
    }
}
