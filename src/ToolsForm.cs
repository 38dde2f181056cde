/*
 * Small dialog that starts and stops the HID service and rebuilds virtual serial ports, running
 * each action on its own BackgroundWorker. Each click starts its worker and then calls
 * updateControlStatus, which disables the buttons, hides the control box and shows a marquee bar
 * while any worker is busy. Each completion handler calls it again to restore the controls. Start
 * and stop are also enabled according to whether the service exists and is running. Rebuild
 * results pass from the worker thread to the UI thread through _rebuildMessage.
 */
using System;
using System.IO.Ports;
using System.Text;
using System.Windows.Forms;
using System.ComponentModel;
using System.Collections.Generic;

namespace evbelor
{
    public class ToolsForm : Form
    {
        private IContainer components;
        private BindingSource vcomConfigBindingSource;
        private Button buttonRebuildVSP;
        private Button buttonStopService;
        private Button buttonStartService;
        private BackgroundWorker backgroundWorkerRebuild;
        private BackgroundWorker backgroundWorkerStop;
        private BackgroundWorker backgroundWorkerStart;
        private ProgressBar progressBar;
        private ImageList imageList;
        private Hid2Service _hid2Service;
        private VcomConfig _config;
        private string _rebuildMessage;

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
                components.Dispose();
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            components = new Container();
            var resources = new ComponentResourceManager(typeof(ToolsForm));
            this.imageList = new ImageList(components);
            this.buttonRebuildVSP = new Button();
            this.buttonStopService = new Button();
            this.buttonStartService = new Button();
            this.backgroundWorkerRebuild = new BackgroundWorker();
            this.backgroundWorkerStop = new BackgroundWorker();
            this.backgroundWorkerStart = new BackgroundWorker();
            this.progressBar = new ProgressBar();
            this.vcomConfigBindingSource = new BindingSource(components);
            ((ISupportInitialize)(this.vcomConfigBindingSource)).BeginInit();
            SuspendLayout();
            // 
            // imageList
            // 
            imageList.ImageStream = ((ImageListStreamer)(resources.GetObject("imageList.ImageStream")));
            imageList.TransparentColor = System.Drawing.Color.Transparent;
            imageList.Images.SetKeyName(0, "dialog-cancel-3.ico");
            imageList.Images.SetKeyName(1, "media-playback-start-3.ico");
            imageList.Images.SetKeyName(2, "media-playback-stop-3.ico");
            imageList.Images.SetKeyName(3, "run-build-clean.ico");
            // 
            // buttonRebuildVSP
            // 
            buttonRebuildVSP.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                | AnchorStyles.Right)));
            buttonRebuildVSP.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            buttonRebuildVSP.ImageKey = "run-build-clean.ico";
            buttonRebuildVSP.ImageList = imageList;
            buttonRebuildVSP.Location = new System.Drawing.Point(12, 104);
            buttonRebuildVSP.Name = "buttonRebuildVSP";
            buttonRebuildVSP.Size = new System.Drawing.Size(112, 40);
            buttonRebuildVSP.TabIndex = 2;
            buttonRebuildVSP.Text = "Rebuild\r\nVSPorts";
            buttonRebuildVSP.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            buttonRebuildVSP.UseVisualStyleBackColor = true;
            buttonRebuildVSP.Click += new EventHandler(buttonRebuildVSP_Click);
            // 
            // buttonStopService
            // 
            buttonStopService.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                | AnchorStyles.Right)));
            buttonStopService.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            buttonStopService.ImageKey = "media-playback-stop-3.ico";
            buttonStopService.ImageList = imageList;
            buttonStopService.Location = new System.Drawing.Point(12, 58);
            buttonStopService.Name = "buttonStopService";
            buttonStopService.Size = new System.Drawing.Size(112, 40);
            buttonStopService.TabIndex = 1;
            buttonStopService.Text = "Stop\r\nService";
            buttonStopService.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            buttonStopService.UseVisualStyleBackColor = true;
            buttonStopService.Click += new EventHandler(buttonStopService_Click);
            // 
            // buttonStartService
            // 
            buttonStartService.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left)
                | AnchorStyles.Right)));
            buttonStartService.ImageAlign = System.Drawing.ContentAlignment.MiddleRight;
            buttonStartService.ImageKey = "media-playback-start-3.ico";
            buttonStartService.ImageList = imageList;
            buttonStartService.Location = new System.Drawing.Point(12, 12);
            buttonStartService.Name = "buttonStartService";
            buttonStartService.Size = new System.Drawing.Size(112, 40);
            buttonStartService.TabIndex = 0;
            buttonStartService.Text = "Start\r\nService";
            buttonStartService.TextAlign = System.Drawing.ContentAlignment.MiddleLeft;
            buttonStartService.UseVisualStyleBackColor = true;
            buttonStartService.Click += new EventHandler(buttonStartService_Click);
            // 
            // backgroundWorkerRebuild
            // 
            backgroundWorkerRebuild.DoWork += new DoWorkEventHandler(backgroundWorkerRebuild_DoWork);
            backgroundWorkerRebuild.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerRebuild_RunWorkerCompleted);
            // 
            // backgroundWorkerStop
            // 
            backgroundWorkerStop.DoWork += new DoWorkEventHandler(backgroundWorkerStop_DoWork);
            backgroundWorkerStop.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerStop_RunWorkerCompleted);
            // 
            // backgroundWorkerStart
            // 
            backgroundWorkerStart.DoWork += new DoWorkEventHandler(backgroundWorkerStart_DoWork);
            backgroundWorkerStart.RunWorkerCompleted += new RunWorkerCompletedEventHandler(backgroundWorkerStart_RunWorkerCompleted);
            // 
            // progressBar
            // 
            progressBar.Anchor = ((AnchorStyles)(((AnchorStyles.Bottom | AnchorStyles.Left)
                | AnchorStyles.Right)));
            progressBar.Location = new System.Drawing.Point(12, 151);
            progressBar.MarqueeAnimationSpeed = 50;
            progressBar.Name = "progressBar";
            progressBar.Size = new System.Drawing.Size(112, 20);
            progressBar.Style = ProgressBarStyle.Marquee;
            progressBar.TabIndex = 3;
            // 
            // vcomConfigBindingSource
            // 
            vcomConfigBindingSource.DataSource = typeof(VcomConfig);
            // 
            // ToolsForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = Properties.Resources.Farbverlauf_Blau;
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new System.Drawing.Size(136, 183);
            this.Controls.Add(buttonRebuildVSP);
            this.Controls.Add(progressBar);
            this.Controls.Add(buttonStopService);
            this.Controls.Add(buttonStartService);
            FormBorderStyle = FormBorderStyle.FixedDialog;
            MaximizeBox = false;
            MinimizeBox = false;
            Name = "ToolsForm";
            ShowInTaskbar = false;
            StartPosition = FormStartPosition.CenterParent;
            Text = "VCOM Tools";
            ((ISupportInitialize)(this.vcomConfigBindingSource)).EndInit();
            ResumeLayout(false);
        }

        #endregion

        /// <summary>
        /// The service has to be assigned before updateControlStatus, which reads its Exists and
        /// Running flags.
        /// </summary>
        public ToolsForm(VcomConfig config, Hid2Service hid2Service)
        {
            this.InitializeComponent();
            _hid2Service = hid2Service;
            _config = config;

            updateControlStatus();
        }

        /// <summary>
        /// RunWorkerAsync throws if the worker is already busy, but updateControlStatus disables
        /// the button right after starting it, so a second click cannot reach it.
        /// </summary>
        private void buttonStartService_Click(object sender, EventArgs e)
        {
            backgroundWorkerStart.RunWorkerAsync();
            updateControlStatus();
        }

        private void buttonStopService_Click(object sender, EventArgs e)
        {
            backgroundWorkerStop.RunWorkerAsync();
            updateControlStatus();
        }

        private void buttonRebuildVSP_Click(object sender, EventArgs e)
        {
            backgroundWorkerRebuild.RunWorkerAsync();
            updateControlStatus();
        }

        /// <summary>
        /// Reads the service flags at call time; because the completion handlers call it again, the
        /// buttons reflect the service state after a start or stop.
        /// </summary>
        private void updateControlStatus()
        {
            var busy = backgroundWorkerRebuild.IsBusy || backgroundWorkerStop.IsBusy || backgroundWorkerStart.IsBusy;

            buttonStartService.Enabled = _hid2Service.Exists && !_hid2Service.Running && !busy;
            buttonStopService.Enabled = _hid2Service.Exists && _hid2Service.Running && !busy;
            buttonRebuildVSP.Enabled = !busy;

            ControlBox = !busy;
            progressBar.Visible = busy;
        }

        private void backgroundWorkerRebuild_DoWork(object sender, DoWorkEventArgs e)
        {
            var message = new StringBuilder();
            message.AppendLine("Removed following Virtual Serial Ports:");
            message.AppendLine("");

            var serialPorts = SerialPort.GetPortNames();
            var virtualPorts = new List<String>();
            foreach (var serialPort in serialPorts)
            {
                // Keeps names of "COM" followed by one or two characters, e.g. COM3 (length 4) or
                // COM12 (length 5); a plain "COM" and COM100 (length 6) are skipped.
                if (serialPort.StartsWith("COM") && serialPort.Length > 3 && serialPort.Length < 6)
                {
                    virtualPorts.Add(serialPort);
                }
            }

            var removed = _hid2Service.RebuildVsp(virtualPorts.ToArray());
            // Blank or whitespace-only output is replaced by a fixed notice, so the results box
            // never shows an empty list.
            if (removed.Trim().Length == 0)
            {
                removed = "No Virtual Serial Port found which can be removed.";				
            }
            
            message.AppendLine(removed);
            // Set on the worker thread and read in RunWorkerCompleted on the UI thread; if DoWork
            // throws, it stays null and the error is shown instead.
            _rebuildMessage = message.ToString();
        }

        /// <summary>
        /// Runs on the UI thread. It shows the results if DoWork finished, shows the error if it
        /// threw, and then clears the message for the next run.
        /// </summary>
        private void backgroundWorkerRebuild_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (_rebuildMessage != null)
            {
                MessageBox.Show(this, _rebuildMessage, "Rebuild VSP Results", MessageBoxButtons.OK, MessageBoxIcon.Information);
            }
            if (e.Error != null)
            {
                MessageBox.Show(this, e.Error.Message, "Rebuild VSP Results", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            _rebuildMessage = null;
            updateControlStatus();
        }

        private void backgroundWorkerStop_DoWork(object sender, DoWorkEventArgs e)
        {
            // Any exception thrown here arrives in e.Error of the completion handler, which only
            // refreshes the controls.
            _hid2Service.Stop();
        }

        private void backgroundWorkerStop_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            updateControlStatus();
        }

        private void backgroundWorkerStart_DoWork(object sender, DoWorkEventArgs e)
        {
            _hid2Service.Start();
        }

        private void backgroundWorkerStart_RunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            updateControlStatus();
        }

        /// <summary>
        /// Returning true marks the key as handled, so it is not passed on to the focused control.
        /// </summary>
        protected override bool ProcessCmdKey(ref Message msg, Keys keyData)
        {
            if (keyData == Keys.Escape) //trap for Esc key
            {
                Close();
                return true;
            }
            return base.ProcessCmdKey(ref msg, keyData);
        }
    }
}
