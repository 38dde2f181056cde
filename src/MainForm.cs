/*
 * Edits hid2ser.ini in the system directory. The constructor loads it into a VcomConfig, binds its
 * sections to a grid whose combo columns list the COM ports, devices and features offered by the
 * factories, and subscribes to each section's PropertyChanged. Selecting a row puts that section's
 * editor controls into tabs; a changed device or feature rebuilds them, and any change repaints
 * the grid. Save pushes pending edits, checks the configuration, writes the file and restarts the
 * service outside setup mode, and closing with unsaved changes offers to save first.
 */
using System;
using System.IO;
using System.ComponentModel;
using System.Windows.Forms;

namespace evbelor
{
    /// <summary>
    /// Main window: lists the sections of hid2ser.ini, shows the editors of the selected section in
    /// tabs and saves the file, restarting the service unless in setup mode.
    /// </summary>
    public class MainForm : Form
    {
        private IContainer components;
        private BindingSource vcomSectionsBindingSource;
        private DataGridView dataGridView;
        private DataGridViewCheckBoxColumn columnEnabled;
        private DataGridViewComboBoxColumn columnComPort;
        private DataGridViewComboBoxColumn columnDeviceType;
        private DataGridViewTextBoxColumn columnDeviceConfigDesc;
        private DataGridViewComboBoxColumn columnPluginType;
        private DataGridViewTextBoxColumn columnPluginConfigDesc;
        private TabControl tabControl;
        private Button buttonAdd;
        private Button buttonRemove;
        private Button buttonAdvanced;
        private Button buttonTools;
        private Button buttonSave;
        private Button buttonClose;
        /// <summary>
        /// Shared with the Advanced and Tools dialogs; its version goes into the title, and save
        /// restarts it when it exists.
        /// </summary>
        private Hid2Service _hid2Service;
        /// <summary>
        /// Its section list is the binding source's data, so removing through the binding source
        /// removes from it.
        /// </summary>
        private VcomConfig _config;
        /// <summary>
        /// The section whose editors fill the tabs, compared against Current to skip needless
        /// rebuilds.
        /// </summary>
        private VcomSection _shownSection;
        /// <summary>
        /// Loaded only when present, otherwise the form starts with no sections; save writes here
        /// either way.
        /// </summary>
        private string _iniPath = Path.Combine(Environment.SystemDirectory, "hid2ser.ini");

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
            this.vcomSectionsBindingSource = new BindingSource(components);
            this.dataGridView = new DataGridView();
            this.columnEnabled = new DataGridViewCheckBoxColumn();
            this.columnComPort = new DataGridViewComboBoxColumn();
            this.columnDeviceType = new DataGridViewComboBoxColumn();
            this.columnDeviceConfigDesc = new DataGridViewTextBoxColumn();
            this.columnPluginType = new DataGridViewComboBoxColumn();
            this.columnPluginConfigDesc = new DataGridViewTextBoxColumn();
            this.tabControl = new TabControl();
            this.buttonAdd = new Button();
            this.buttonRemove = new Button();
            this.buttonAdvanced = new Button();
            this.buttonTools = new Button();
            this.buttonSave = new Button();
            this.buttonClose = new Button();
            ((ISupportInitialize)(this.vcomSectionsBindingSource)).BeginInit();
            ((ISupportInitialize)(this.dataGridView)).BeginInit();
            SuspendLayout();
            // 
            // columns
            // 
            columnEnabled.DataPropertyName = "Enabled";
            columnEnabled.HeaderText = "Enabled";
            columnEnabled.Width = 55;
            columnComPort.DataPropertyName = "ComPort";
            columnComPort.HeaderText = "COM Port";
            columnComPort.Width = 70;
            columnDeviceType.DataPropertyName = "DeviceType";
            columnDeviceType.HeaderText = "Device";
            columnDeviceType.ValueMember = "DeviceType";
            columnDeviceType.DisplayMember = "DeviceTypeDesc";
            columnDeviceType.Width = 140;
            columnDeviceConfigDesc.DataPropertyName = "DeviceConfigDesc";
            columnDeviceConfigDesc.HeaderText = "Device Settings";
            columnDeviceConfigDesc.ReadOnly = true;
            columnDeviceConfigDesc.Width = 150;
            columnPluginType.DataPropertyName = "PluginType";
            columnPluginType.HeaderText = "Feature";
            columnPluginType.ValueMember = "PluginType";
            columnPluginType.DisplayMember = "PluginTypeDesc";
            columnPluginType.Width = 140;
            columnPluginConfigDesc.DataPropertyName = "PluginConfigDesc";
            columnPluginConfigDesc.HeaderText = "Feature Settings";
            columnPluginConfigDesc.ReadOnly = true;
            columnPluginConfigDesc.AutoSizeMode = DataGridViewAutoSizeColumnMode.Fill;
            // 
            // dataGridView
            // 
            dataGridView.Anchor = ((AnchorStyles)(((AnchorStyles.Top | AnchorStyles.Left) | AnchorStyles.Right)));
            dataGridView.AllowUserToAddRows = false;
            dataGridView.AllowUserToDeleteRows = false;
            dataGridView.AutoGenerateColumns = false;
            dataGridView.Columns.AddRange(new DataGridViewColumn[] { columnEnabled, columnComPort, columnDeviceType, columnDeviceConfigDesc, columnPluginType, columnPluginConfigDesc });
            dataGridView.DataSource = vcomSectionsBindingSource;
            dataGridView.Location = new System.Drawing.Point(12, 12);
            dataGridView.MultiSelect = false;
            dataGridView.Name = "dataGridView";
            dataGridView.RowHeadersVisible = false;
            dataGridView.SelectionMode = DataGridViewSelectionMode.FullRowSelect;
            dataGridView.Size = new System.Drawing.Size(686, 180);
            dataGridView.TabIndex = 0;
            dataGridView.CurrentCellDirtyStateChanged += new EventHandler(dataGridView_CurrentCellDirtyStateChanged);
            dataGridView.DataError += new DataGridViewDataErrorEventHandler(dataGridView_DataError);
            dataGridView.CellFormatting += new DataGridViewCellFormattingEventHandler(dataGridView_CellFormatting);
            dataGridView.EditingControlShowing += new DataGridViewEditingControlShowingEventHandler(dataGridView_EditingControlShowing);
            // 
            // vcomSectionsBindingSource
            // 
            vcomSectionsBindingSource.DataSource = typeof(VcomSection);
            vcomSectionsBindingSource.CurrentChanged += new EventHandler(vcomSectionsBindingSource_CurrentChanged);
            // 
            // tabControl
            // 
            tabControl.Anchor = ((AnchorStyles)((((AnchorStyles.Top | AnchorStyles.Bottom) | AnchorStyles.Left) | AnchorStyles.Right)));
            tabControl.Location = new System.Drawing.Point(12, 198);
            tabControl.Name = "tabControl";
            tabControl.Size = new System.Drawing.Size(686, 190);
            tabControl.TabIndex = 1;
            // 
            // buttons
            // 
            InitializeButton(buttonAdd, "buttonAdd", "Add", 12, 2, new EventHandler(buttonAdd_Click));
            InitializeButton(buttonRemove, "buttonRemove", "Remove", 98, 3, new EventHandler(buttonRemove_Click));
            InitializeButton(buttonAdvanced, "buttonAdvanced", "Advanced", 184, 4, new EventHandler(buttonAdvanced_Click));
            InitializeButton(buttonTools, "buttonTools", "Tools", 270, 5, new EventHandler(buttonTools_Click));
            InitializeButton(buttonSave, "buttonSave", "Save", 532, 6, new EventHandler(buttonSave_Click));
            InitializeButton(buttonClose, "buttonClose", "Close", 618, 7, new EventHandler(buttonClose_Click));
            buttonSave.Anchor = buttonClose.Anchor = AnchorStyles.Bottom | AnchorStyles.Right;
            // 
            // MainForm
            // 
            AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            AutoScaleMode = AutoScaleMode.Font;
            BackgroundImage = Properties.Resources.Farbverlauf_Blau;
            BackgroundImageLayout = ImageLayout.Stretch;
            ClientSize = new System.Drawing.Size(710, 446);
            this.Controls.Add(dataGridView);
            this.Controls.Add(tabControl);
            this.Controls.AddRange(new Control[] { buttonAdd, buttonRemove, buttonAdvanced, buttonTools, buttonSave, buttonClose });
            MinimumSize = new System.Drawing.Size(726, 484);
            Name = "MainForm";
            StartPosition = FormStartPosition.CenterScreen;
            Text = "VCOM Configuration";
            FormClosing += new FormClosingEventHandler(MainForm_FormClosing);
            ((ISupportInitialize)(this.vcomSectionsBindingSource)).EndInit();
            ((ISupportInitialize)(this.dataGridView)).EndInit();
            ResumeLayout(false);
        }

        /// <summary>
        /// Every button sits on the row at y 394, is 80 by 40 and is anchored bottom-left; Save and
        /// Close are re-anchored to the bottom right afterwards.
        /// </summary>
        private void InitializeButton(Button button, string name, string text, int x, int tabIndex, EventHandler click)
        {
            button.Anchor = AnchorStyles.Bottom | AnchorStyles.Left;
            button.Location = new System.Drawing.Point(x, 394);
            button.Name = name;
            button.Size = new System.Drawing.Size(80, 40);
            button.TabIndex = tabIndex;
            button.Text = text;
            button.UseVisualStyleBackColor = true;
            button.Click += click;
        }

        #endregion

        public MainForm()
        {
            this.InitializeComponent();
            _hid2Service = new Hid2Service();
            _config = new VcomConfig();

            // Loading happens before any binding, so the grid is first filled from the file's
            // contents.
            using (new WaitCursor())
            {
                if (File.Exists(_iniPath))
                {
                    _config.LoadFromFile(_iniPath);
                }
            }
            Text = Text + " - Hid2Ser " + _hid2Service.ServiceVersion;

            // The choices are set before the sections are bound, so each stored value finds its item.
            columnComPort.DataSource = DeviceConfigFactory.SupportedComPorts;
            columnDeviceType.DataSource = DeviceConfigFactory.RegisteredDeviceConfigs;
            columnPluginType.DataSource = PluginConfigFactory.RegisteredPluginConfigs;
            foreach (VcomSection vcomSection in _config.VComSections)
            {
                // Sections added later subscribe in buttonAdd_Click. A section without the handler
                // would neither rebuild its tabs nor repaint the grid.
                vcomSection.PropertyChanged += new PropertyChangedEventHandler(vcomSection_PropertyChanged);
            }
            vcomSectionsBindingSource.DataSource = _config.VComSections;
            // Sets the Remove button once here; after this, CurrentChanged keeps it in step.
            updateControlStatus();
        }

        private void updateControlStatus()
        {
            buttonRemove.Enabled = vcomSectionsBindingSource.Current != null;
        }

        /// <summary>
        /// Puts the editors of the current section into the tabs, unless they are shown already.
        /// </summary>
        private void showConfigControls(bool rebuild)
        {
            VcomSection vcomSection = vcomSectionsBindingSource.Current as VcomSection;
            // Passing true forces fresh tabs for the same section, which is needed when its device
            // or feature changed.
            if (vcomSection == _shownSection && !rebuild)
                return;

            _shownSection = vcomSection;
            // With no current section, for example after the last one was removed, the tabs stay
            // empty.
            tabControl.TabPages.Clear();
            if (vcomSection == null)
                return;

            foreach (Control control in vcomSection.ConfigControls)
            {
                // Each editor's Text becomes the tab caption; the network editor, for one, sets it
                // to ExtendedConfigDescription.
                TabPage tabPage = new TabPage(control.Text);
                tabPage.AutoScroll = true;
                tabPage.Controls.Add(control);
                tabControl.TabPages.Add(tabPage);
            }
        }

        private void vcomSectionsBindingSource_CurrentChanged(object sender, EventArgs e)
        {
            showConfigControls(false);
            updateControlStatus();
        }

        private void vcomSection_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            // A new device or feature brings new editors; every change may alter the descriptions.
            if (sender == _shownSection && (e.PropertyName == "DeviceType" || e.PropertyName == "PluginType"))
            {
                // Deferred with BeginInvoke so the tabs are replaced only after the code that
                // raised the change, such as a grid commit or an editor, has returned.
                BeginInvoke(new Action<bool>(showConfigControls), true);
            }
            // Repaints for any section, since the description columns read from the sections when
            // drawn.
            dataGridView.Invalidate();
        }

        private void dataGridView_CurrentCellDirtyStateChanged(object sender, EventArgs e)
        {
            // Commits a pick in a combo box or check box at once instead of on leaving the cell.
            if (dataGridView.IsCurrentCellDirty)
            {
                dataGridView.CommitEdit(DataGridViewDataErrorContexts.Commit);
            }
        }

        private void dataGridView_CellFormatting(object sender, DataGridViewCellFormattingEventArgs e)
        {
            // Shows the description of the device and the feature rather than their type names.
            VcomSection vcomSection = dataGridView.Rows[e.RowIndex].DataBoundItem as VcomSection;
            if (vcomSection != null && (e.ColumnIndex == columnDeviceType.Index || e.ColumnIndex == columnPluginType.Index))
            {
                e.Value = e.ColumnIndex == columnDeviceType.Index ? vcomSection.DeviceTypeDesc : vcomSection.PluginTypeDesc;
                e.FormattingApplied = true;
            }
        }

        private void dataGridView_EditingControlShowing(object sender, DataGridViewEditingControlShowingEventArgs e)
        {
            ComboBox comboBox = e.Control as ComboBox;
            if (comboBox != null)
            {
                // The grid reuses its editing combo box, so removing first leaves one subscription
                // rather than one per edit.
                comboBox.SelectionChangeCommitted -= new EventHandler(comboBox_SelectionChangeCommitted);
                comboBox.SelectionChangeCommitted += new EventHandler(comboBox_SelectionChangeCommitted);
            }
        }

        private void comboBox_SelectionChangeCommitted(object sender, EventArgs e)
        {
            // The picked device or feature is set on the section itself, as Mono's grid hands on
            // the shown description instead of the type; the edit is then left without committing
            // that description, which would fail and keep every other click out of the grid.
            VcomSection vcomSection = vcomSectionsBindingSource.Current as VcomSection;
            object item = ((ComboBox)sender).SelectedItem;
            if (vcomSection != null && item is IDeviceConfig)
            {
                vcomSection.DeviceType = ((IDeviceConfig)item).DeviceType;
            }
            else if (vcomSection != null && item is IPluginConfig)
            {
                vcomSection.PluginType = ((IPluginConfig)item).PluginType;
            }
            // A COM port pick yields a string, so neither branch runs and the dirty-state handler
            // commits it normally.
            if (item is IDeviceConfig || item is IPluginConfig)
            {
                dataGridView.CancelEdit();
            }
        }

        private void dataGridView_DataError(object sender, DataGridViewDataErrorEventArgs e)
        {
            // A value that is not among a column's choices is shown as blank instead of an error box.
            e.ThrowException = false;
        }

        private void buttonAdd_Click(object sender, EventArgs e)
        {
            string comPort = "";
            foreach (string port in DeviceConfigFactory.SupportedComPorts)
            {
                // Takes the first non-empty offered port that no section uses, enabled or not. For
                // example, with COM1 taken and COM2 free the new section gets COM2; with all taken
                // it gets an empty port.
                if (port.Length > 0 && !_config.VComSections.Exists(s => s.ComPort == port))
                {
                    comPort = port;
                    break;
                }
            }
            // Created with DeviceType.Unknown; the user then picks a device in the grid.
            VcomSection vcomSection = _config.CreateVcomSection(comPort, DeviceType.Unknown);
            vcomSection.PropertyChanged += new PropertyChangedEventHandler(vcomSection_PropertyChanged);
            vcomSectionsBindingSource.Add(vcomSection);
            // Selects the new row so its editors come up in the tabs.
            vcomSectionsBindingSource.Position = vcomSectionsBindingSource.IndexOf(vcomSection);
            // Mono's BindingSource does not raise CurrentChanged for the first item of an empty list.
            vcomSectionsBindingSource_CurrentChanged(vcomSectionsBindingSource, EventArgs.Empty);
        }

        private void buttonRemove_Click(object sender, EventArgs e)
        {
            if (vcomSectionsBindingSource.Current != null)
            {
                // CurrentChanged then shows the editors of the next section, which takes the removed
                // one's place; Mono's grid would move one row beyond it.
                int position = vcomSectionsBindingSource.Position;
                vcomSectionsBindingSource.RemoveCurrent();
                vcomSectionsBindingSource.Position = position;
                // The removal is recorded here so the closing prompt notices it.
                _config.IsDirty = true;
            }
        }

        private void buttonAdvanced_Click(object sender, EventArgs e)
        {
            using (AdvancedForm advancedForm = new AdvancedForm(_config, _hid2Service))
            {
                // Modal; the dialog works on the same config and service objects and is disposed
                // on return.
                advancedForm.ShowDialog(this);
            }
        }

        private void buttonTools_Click(object sender, EventArgs e)
        {
            using (ToolsForm toolsForm = new ToolsForm(_config, _hid2Service))
            {
                toolsForm.ShowDialog(this);
            }
        }

        private void buttonSave_Click(object sender, EventArgs e)
        {
            save();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Writes nothing when a constraint fails; returns true when the file was written.
        /// </summary>
        private bool save()
        {
            // Pushes a pending grid value, such as a ticked Enabled box, to its section.
            dataGridView.EndEdit();
            // Runs the Validating handler of the focused control, such as a text box in an editor
            // tab, before the whole configuration is checked.
            this.Validate();
            string validationMessage;
            // The message from the configuration check is shown and nothing is written.
            if (!_config.Validate(out validationMessage))
            {
                MessageBox.Show(this, validationMessage, "Invalid Configuration", MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }

            using (new WaitCursor())
            {
                _config.SaveToFile(_iniPath);
                // In setup mode, or without the service, the file is only written.
                if (!Program.SetupMode && _hid2Service.Exists)
                {
                    _hid2Service.Restart();
                }
            }
            return true;
        }

        private void MainForm_FormClosing(object sender, FormClosingEventArgs e)
        {
            // Commits a pending grid edit before the configuration is asked whether it changed.
            dataGridView.EndEdit();
            if (_config.IsDirty)
            {
                DialogResult result = MessageBox.Show(this, "The configuration has been changed. Save the changes?", Text, MessageBoxButtons.YesNoCancel, MessageBoxIcon.Question);
                // Cancel, or Yes with a save refused by validation, keeps the form open so no edit
                // is lost; No closes without writing.
                if (result == DialogResult.Cancel || (result == DialogResult.Yes && !save()))
                {
                    e.Cancel = true;
                }
            }
        }
    }
}
