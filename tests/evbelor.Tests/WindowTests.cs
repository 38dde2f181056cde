/*
 * Drives the real forms and editor controls in process: the main window loads, edits and saves
 * hid2ser.ini and restarts the service, the advanced and tools dialogs react to configuration and
 * service state, and the network and NFC editors are checked on their own. Tests that touch files
 * get a fresh temporary folder as working directory from RunFolder. xUnit disposes the class
 * instance after every test, so Dispose puts the working directory back and clears the reader list
 * variable each time. The service status outlasts a test, so a test that starts the service stops
 * it at its end, and the tools dialog test relies on that.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Windows.Forms;
using evbelor;
using Xunit;

namespace evbelor.Tests
{
    public class WindowTests : IDisposable
    {
        readonly string _startDirectory = Environment.CurrentDirectory;

        public void Dispose()
        {
            Environment.CurrentDirectory = _startDirectory;
            Environment.SetEnvironmentVariable("WINSCARD_STANDIN_READERS", null);
        }

        /// <summary>
        /// Searches nested controls too; Single fails the test when the name is missing or found
        /// twice.
        /// </summary>
        static T Find<T>(Control parent, string name) where T : Control
        {
            return (T)parent.Controls.Find(name, true).Single();
        }

        [Fact]
        public void Main_window_shows_edits_and_saves_the_sections_and_restarts_the_service()
        {
            string folder = RunFolder();
            // Section 1 is a HidPos device with the Arinc translator and an NFC feature; section 2
            // a network device with a concentrator whose target COM7 is also listed in the global
            // section.
            File.WriteAllLines(Path.Combine(folder, "hid2ser.ini"), new[] {
                "[hid2ser]", "1=COM3", "2=COM4,COM7",
                "[1]", "create_always=true", "hardware=newland_bg", "hid_vid=0x1EAB", "hid_pid=0x0110", "translator=Arinc", "plugin_type=NfcBoarding", "plugin_args=ReaderName=X;Airport=ABC",
                "[2]", "create_always=true", "server=localhost:10001", "settings=heartbeat=1500", "plugin_type=Concentrator", "plugin_args=target_port=COM7" });

            using (var form = new MainForm())
            {
                form.Show();
                var grid = Find<DataGridView>(form, "dataGridView");
                var tabs = Find<TabControl>(form, "tabControl");
                Assert.Equal(2, grid.Rows.Count);
                // The title carries the version. Column 3 shows the device description, with ARINC
                // as Arinc's display name, and column 5 the feature's.
                Assert.Contains("2.1.0.0", form.Text);
                Assert.Equal("Protocol: ARINC", grid.Rows[0].Cells[3].FormattedValue);
                Assert.Equal("Concentrator: Target=COM7", grid.Rows[1].Cells[5].FormattedValue);
                Assert.Equal(2, tabs.TabPages.Count);

                Find<Button>(form, "buttonAdd").PerformClick();
                // The new row becomes the current one; its port is COM1 while COM3, COM4 and COM7
                // are in use.
                var added = (VcomSection)grid.CurrentRow.DataBoundItem;
                Assert.Equal("COM1", added.ComPort);
                added.DeviceType = DeviceType.Network;
                added.PluginType = PluginType.Converter;
                // Processes pending window messages so the tab pages show the new device and
                // feature before they are read.
                Application.DoEvents();
                Assert.Equal(new[] { "Extended Configuration", "Feature Configuration" }, tabs.TabPages.Cast<TabPage>().Select(t => t.Text).ToArray());
                ((DeviceConfigNetwork)added.DeviceConfig).Server = "scanner.local";

                // Removing the first row makes the former second row, COM4, the current one.
                grid.CurrentCell = grid.Rows[0].Cells[1];
                Find<Button>(form, "buttonRemove").PerformClick();
                Assert.Equal("COM4", ((VcomSection)((BindingSource)grid.DataSource).Current).ComPort);
                // Save writes the file and restarts the service; a new Hid2Service sees it
                // running, so the status is shared between instances.
                Find<Button>(form, "buttonSave").PerformClick();
                Assert.True(new Hid2Service().Running);
            }

            using (var form = new MainForm())
            {
                // A new window reads the saved file: the removed section is gone and the added one
                // follows COM4.
                var sections = ((BindingSource)Find<DataGridView>(form, "dataGridView").DataSource).Cast<VcomSection>().ToArray();
                Assert.Equal(new[] { "COM4", "COM1" }, sections.Select(s => s.ComPort).ToArray());
                Assert.Equal(PluginType.Converter, sections[1].PluginType);
                // The network section kept its server and shows the default port and channel 0.
                Assert.Equal("scanner.local:10001 [Channel 0]", sections[1].DeviceConfigDesc);
            }
            // Stopped so that later tests start with the service stopped.
            new Hid2Service().Stop();
        }

        /// <summary>
        /// A folder of its own, with the template and the service's program, as the start command has;
        /// it becomes the working directory.
        /// </summary>
        static string RunFolder()
        {
            // A random folder name keeps tests from sharing a configuration file.
            string folder = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName());
            Directory.CreateDirectory(folder);
            // The sources are relative to the start directory, so the copies must come before the
            // working directory changes.
            File.Copy("h2sdev.xml", Path.Combine(folder, "h2sdev.xml"));
            File.Copy("hid2ser.exe", Path.Combine(folder, "\\hid2ser.exe"));
            Environment.CurrentDirectory = folder;
            return folder;
        }

        [Fact]
        public void Main_window_grid_edits_the_first_added_section_leaves_a_pick_and_saves_a_pending_tick()
        {
            string folder = RunFolder();
            using (var form = new MainForm())
            {
                form.Show();
                var grid = Find<DataGridView>(form, "dataGridView");
                Find<Button>(form, "buttonAdd").PerformClick();
                // In an empty configuration the first Add creates row 0 and enables Remove.
                Assert.True(Find<Button>(form, "buttonRemove").Enabled);

                // A device picked in the grid's combo box, as the drop-down list hands it on.
                grid.CurrentCell = grid.Rows[0].Cells[2];
                grid.BeginEdit(false);
                var combo = (ComboBox)grid.EditingControl;
                combo.SelectedItem = combo.Items.Cast<IDeviceConfig>().Single(c => c.DeviceType == DeviceType.Network);
                // Setting SelectedItem in code does not raise SelectionChangeCommitted, which only
                // a user's pick raises, so the protected OnSelectionChangeCommitted is invoked
                // through reflection.
                typeof(ComboBox).GetMethod("OnSelectionChangeCommitted", BindingFlags.NonPublic | BindingFlags.Instance).Invoke(combo, new object[] { EventArgs.Empty });
                Application.DoEvents();
                // The commit ends the cell edit, and the first tab becomes the network device's
                // extended configuration page.
                Assert.False(grid.IsCurrentCellInEditMode);
                Assert.Equal(DeviceConfig.ExtendedConfigDescription, Find<TabControl>(form, "tabControl").TabPages[0].Text);

                // The Enabled box unticked, as a click leaves it, and Save pressed at once.
                grid.CurrentCell = grid.Rows[0].Cells[0];
                grid.BeginEdit(false);
                var check = (DataGridViewCheckBoxCell)grid.CurrentCell;
                // The new value sits only in the editing cell and is not yet in the section.
                check.EditingCellFormattedValue = false;
                check.EditingCellValueChanged = true;
                Find<Button>(form, "buttonSave").PerformClick();
            }
            // create_always=false in the file shows that Save committed the pending edit before
            // writing.
            Assert.Contains("create_always=false", File.ReadAllLines(Path.Combine(folder, "hid2ser.ini")));
            new Hid2Service().Stop();
        }

        [Fact]
        public void Advanced_dialog_cancel_restores_the_log_level()
        {
            var config = new VcomConfig();
            using (var form = new AdvancedForm(config, new Hid2Service()))
            {
                form.Show();
                Assert.Equal(5, Find<Button>(form, "buttonCancel").ImageList.Images.Count);
                // A fresh configuration starts at log level 0.
                Assert.Equal("0 = Errors only", Find<ComboBox>(form, "cbLogLevel").Text);
                // The change goes straight into the configuration, so Cancel has to put back the
                // value from when the dialog opened.
                config.LogLevel = 3;
                Find<Button>(form, "buttonCancel").PerformClick();
                Assert.Equal(0u, config.LogLevel);
            }
        }

        [Fact]
        public void Network_editor_keeps_the_old_value_when_a_port_does_not_fit()
        {
            var network = (DeviceConfigNetwork)DeviceConfigFactory.CreateDeviceConfig(DeviceType.Network);
            using (var form = new Form())
            {
                var control = (DeviceConfigNetworkControl)network.ConfigControls.Single();
                Assert.Equal(DeviceConfig.ExtendedConfigDescription, control.Text);
                form.Controls.Add(control);
                form.Show();
                // 70000 is rejected as it is typed, so Port keeps its default 10001.
                Find<TextBox>(control, "textPort").Text = "70000";
                Assert.Equal(10001, network.Port);
            }
        }

        [Fact]
        public void Tools_dialog_offers_start_while_the_service_is_stopped()
        {
            var service = new Hid2Service();
            using (var form = new ToolsForm(new VcomConfig(), service))
            {
                Assert.Equal(4, Find<Button>(form, "buttonStartService").ImageList.Images.Count);
                // With the service stopped, only Start is enabled.
                Assert.True(Find<Button>(form, "buttonStartService").Enabled);
                Assert.False(Find<Button>(form, "buttonStopService").Enabled);
            }
        }

        [Fact]
        public void Nfc_boarding_editor_lists_the_connected_readers()
        {
            var nfc = (PluginConfigNfcBoarding)PluginConfigFactory.CreatePluginConfig(PluginType.NfcBoarding);
            // The readers named in this variable, split at ';', come before the fixed 'veriCLASS
            // Reader CL' entry.
            Environment.SetEnvironmentVariable("WINSCARD_STANDIN_READERS", "Reader A;Reader B");
            using (var control = new PluginConfigNfcBoardingControl(nfc))
            {
                Assert.Equal(new[] { "Reader A", "Reader B", "veriCLASS Reader CL" }, Find<ComboBox>(control, "cbReaderName").Items.Cast<string>().ToArray());
            }
            Environment.SetEnvironmentVariable("WINSCARD_STANDIN_READERS", null);
            using (var control = new PluginConfigNfcBoardingControl(nfc))
            {
                // Without the variable only the fixed entry remains.
                Assert.Equal(new[] { "veriCLASS Reader CL" }, Find<ComboBox>(control, "cbReaderName").Items.Cast<string>().ToArray());
            }
        }

        [Fact]
        public void Service_stand_in_starts_stops_and_rebuilds_the_ports()
        {
            var service = new Hid2Service();
            Assert.True(service.Exists);
            Assert.Equal("2.1.0.0", service.ServiceVersion);
            service.Start();
            Assert.True(service.Running);
            string result = service.RebuildVsp(new[] { "COM5", "COM6" });
            // Each listed port gives an output line starting with 'VSP' and the port; only the
            // first eight characters are compared, so the rest of the line may be anything.
            Assert.Equal(new[] { "VSP COM5", "VSP COM6" }, result.Split('\n').Where(l => l.Length > 0).Select(l => l.Substring(0, 8)).ToArray());
            // Rebuilding the ports leaves the service running.
            Assert.True(service.Running);
            // A port name with a space gives no output at all.
            Assert.Equal("", service.RebuildVsp(new[] { "COM 7" }));
            service.Stop();
            Assert.False(service.Running);
        }
    }
}
