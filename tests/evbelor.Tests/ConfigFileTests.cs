/*
 * Checks that configurations survive a round trip through the INI file: sections built in code are
 * saved and read back, a hand-written file is saved again with its values and comments, and the
 * INI reader's inline comment switch is tested on its own. Every test starts with inline comments
 * off, so values holding ';' stay whole. With parallel runs off for the whole assembly, no test
 * can change the static IniFileSettings flag while another one is running.
 */
using System.IO;
using System.Linq;
using evbelor;
using Gajatko.IniFiles;
using Xunit;

// The tests share the factories' static state, the working directory and the service stand-in.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

namespace evbelor.Tests
{
    public class ConfigFileTests
    {
        /// <summary>
        /// A fresh instance built from the name, so the Contains and Equal checks pass only if
        /// DeviceType equality treats instances of the same name as equal.
        /// </summary>
        static readonly DeviceType HidPos = new DeviceType("HidPos");

        /// <summary>
        /// xUnit creates a new instance for each test, so this runs before every one and undoes the
        /// true that the inline comment test leaves in the static flag.
        /// </summary>
        public ConfigFileTests()
        {
            // As Program.Main does before anything is read.
            IniFileSettings.AllowInlineComments = false;
        }

        [Fact]
        public void Template_offers_both_device_types_and_all_five_features()
        {
            Assert.Contains(DeviceType.Network, DeviceConfigFactory.RegisteredDeviceTypes);
            Assert.Contains(HidPos, DeviceConfigFactory.RegisteredDeviceTypes);
            foreach (PluginType pluginType in new[] { PluginType.Splitter, PluginType.Concentrator, PluginType.NfcBoarding, PluginType.Converter, PluginType.HKMacaoFilter })
                Assert.Contains(pluginType, PluginConfigFactory.RegisteredPluginTypes);
            Assert.IsType<DeviceConfigHidPos>(DeviceConfigFactory.CreateDeviceConfig(HidPos));
        }

        [Fact]
        public void New_sections_saved_and_read_back_keep_devices_features_and_values()
        {
            var config = new VcomConfig();
            // The casts below hold only if setting DeviceType and PluginType swapped in
            // configurations of the matching classes.
            VcomSection nfc = Add(config, "COM3", HidPos, PluginType.NfcBoarding);
            ((PluginConfigNfcBoarding)nfc.PluginConfig).ReaderName = "Reader A";
            ((PluginConfigNfcBoarding)nfc.PluginConfig).Airport = "ABC";
            VcomSection concentrator = Add(config, "COM4", DeviceType.Network, PluginType.Concentrator);
            ((PluginConfigConcentrator)concentrator.PluginConfig).TargetPort = "COM7";
            ((DeviceConfigNetwork)concentrator.DeviceConfig).Server = "scanner.local";
            VcomSection splitter = Add(config, "COM5", HidPos, PluginType.Splitter);
            ((PluginConfigSplitter)splitter.PluginConfig).BcrPort = "COM8";
            ((PluginConfigSplitter)splitter.PluginConfig).MsrPort = "COM9";
            ((PluginConfigSplitter)splitter.PluginConfig).OcrPort = "COM8";

            string path = Path.GetTempFileName();
            config.SaveToFile(path);
            string[] lines = File.ReadAllLines(path);
            // The hid2ser section lists each port followed by the ports its feature uses: COM4
            // adds the concentrator's target COM7, and the splitter gives COM5,COM8,COM9 with COM8
            // written once, although both BcrPort and OcrPort name it.
            Assert.Contains("1=COM3", lines);
            Assert.Contains("2=COM4,COM7", lines);
            Assert.Contains("3=COM5,COM8,COM9", lines);
            // The feature's values share one plugin_args line; only their presence is checked, not
            // their order.
            Assert.Contains(lines, l => l.StartsWith("plugin_args=") && l.Contains("ReaderName=Reader A") && l.Contains("Airport=ABC"));

            var loaded = new VcomConfig();
            loaded.LoadFromFile(path);
            // Sections come back in file order with their device and feature types rebuilt.
            Assert.Equal(new[] { HidPos, DeviceType.Network, HidPos }, loaded.VComSections.Select(s => s.DeviceType));
            Assert.Equal(new[] { PluginType.NfcBoarding, PluginType.Concentrator, PluginType.Splitter }, loaded.VComSections.Select(s => s.PluginType).ToArray());
            Assert.Equal("ABC", ((PluginConfigNfcBoarding)loaded.VComSections[0].PluginConfig).Airport);
            Assert.Equal("COM7", ((PluginConfigConcentrator)loaded.VComSections[1].PluginConfig).TargetPort);
            Assert.Equal("scanner.local", ((DeviceConfigNetwork)loaded.VComSections[1].DeviceConfig).Server);
            Assert.Equal("COM9", ((PluginConfigSplitter)loaded.VComSections[2].PluginConfig).MsrPort);
            Assert.Equal("COM5", loaded.VComSections[2].ComPort);
            Assert.False(loaded.IsDirty);
        }

        [Fact]
        public void A_loaded_file_is_saved_back_with_its_values_and_comments()
        {
            // A header comment, the global hid2ser section and two device sections; the second has
            // no caption and no feature.
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new[] {
                "; header line", "[hid2ser]", "log_level=2", "1=COM3", "2=COM4", "",
                "[1]", "caption=HID POS Scanner", "create_always=true", "hardware=xenon_bg", "hid_vid=0x0C2E", "hid_pid=0x0BC7",
                "translator=Sita", "plugin_type=NfcBoarding", "plugin_args=ReaderName=X;Airport=ABC", "",
                "[2]", "create_always=false", "server=localhost:10002", "settings=heartbeat=500;channel=3;encrypt=0" });
            var config = new VcomConfig();
            config.LoadFromFile(path);
            // log_level is read as unsigned, and create_always=false gives a disabled section.
            Assert.Equal(2u, config.LogLevel);
            Assert.False(config.VComSections[1].Enabled);

            config.SaveToFile(path);
            string[] lines = File.ReadAllLines(path);
            // The header stays the first line, and section 1 gets a comment built from its
            // caption.
            Assert.StartsWith(";", lines[0]);
            Assert.Contains(lines, l => l.StartsWith(";") && l.EndsWith("Configuration section for HID POS Scanner"));
            // The settings value holds semicolons and comes back whole only because inline
            // comments are off; otherwise the reader would cut it at the first ';'.
            Assert.Contains("settings=heartbeat=500;channel=3;encrypt=0", lines);
            Assert.Contains("translator=Sita", lines);
            Assert.Contains("hardware=xenon_bg", lines);
            Assert.Contains(lines, l => l.StartsWith("plugin_args=") && l.Contains("ReaderName=X;") && l.Contains("Airport=ABC"));
        }

        [Fact]
        public void Inline_comments_are_cut_off_only_when_allowed()
        {
            string path = Path.GetTempFileName();
            File.WriteAllLines(path, new[] { "[a]", "k=v;w ; c" });
            // The file names the section 'a' and the lookup asks for 'A', which works because the
            // reader ignores case; with the flag off everything after '=' is the value.
            Assert.Equal("v;w ; c", IniFile.FromFile(path)["A"]["k"]);
            IniFileSettings.AllowInlineComments = true;
            // With the flag on, everything from the first ';' is a comment, leaving 'v'.
            Assert.Equal("v", IniFile.FromFile(path)["a"]["k"]);
            // A key the section lacks gives null instead of throwing.
            Assert.Null(IniFile.FromFile(path)["a"]["missing"]);
        }

        static VcomSection Add(VcomConfig config, string comPort, DeviceType deviceType, PluginType pluginType)
        {
            // As the main window's Add button, then the device and feature picked in the grid.
            VcomSection vcomSection = config.CreateVcomSection(comPort, DeviceType.Unknown);
            config.VComSections.Add(vcomSection);
            vcomSection.DeviceType = deviceType;
            vcomSection.PluginType = pluginType;
            return vcomSection;
        }
    }
}
