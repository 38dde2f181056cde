/*
 * Checks the rules behind editing: device and feature configurations reject bad values and keep
 * the old ones, the template tells a device type from saved model data, and VcomConfig.Validate
 * catches clashing ports and features that do not suit a device. A section asks its device
 * configuration first, then its feature configuration, and reports the message of whichever
 * failed.
 */
using System.Collections.Generic;
using System.Linq;
using evbelor;
using Xunit;

namespace evbelor.Tests
{
    public class RulesTests
    {
        static readonly DeviceType HidPos = new DeviceType("HidPos");

        [Fact]
        public void Network_values_are_validated_and_a_rejected_value_keeps_the_old_one()
        {
            var network = (DeviceConfigNetwork)DeviceConfigFactory.CreateDeviceConfig(DeviceType.Network);
            // The setter validates too: 'bad name!' fails the pattern, the default 'localhost'
            // stays and the message lands in ValidationResult.
            network.Server = "bad name!";
            Assert.Equal("localhost", network.Server);
            Assert.StartsWith("Value must match regular expression", network.ValidationResult);

            // 70000 is out of the port range and fails while 65535 passes; Channel 256 and a
            // non-numeric Heartbeat also fail.
            Assert.False(network.Validate("Port", "70000"));
            Assert.Equal("Server Port must be a positive number between 0 and 65535!", network.ValidationResult);
            Assert.False(network.Validate("Channel", "256"));
            Assert.False(network.Validate("Heartbeat", "x"));
            Assert.True(network.Validate("Port", "65535"));

            network.Server = "scanner.local";
            network.Channel = 3;
            // Server and port, 10001 by default, followed by the channel in brackets.
            Assert.Equal("scanner.local:10001 [Channel 3]", network.DeviceConfigDesc);
            // Loaded data carries the port after a colon in the server value, so
            // 'scanner.local:40000' sets Port to 40000.
            network.Load(new Dictionary<string, string> { { "server", "scanner.local:40000" } }, false);
            Assert.Equal(40000, network.Port);
        }

        [Fact]
        public void Hid_pos_shows_its_protocol_and_hardware_sets_vid_and_pid()
        {
            var hidPos = (DeviceConfigHidPos)DeviceConfigFactory.CreateDeviceConfig(HidPos);
            // The description shows the translator's display name, SITA for 'Sita'.
            Assert.Equal("Protocol: Default", hidPos.DeviceConfigDesc);
            hidPos.Translator = "Sita";
            Assert.Equal("Protocol: SITA", hidPos.DeviceConfigDesc);
            // 'Morse' is no translator the program knows, so the setter keeps 'Sita'.
            hidPos.Translator = "Morse";
            Assert.Equal("Sita", hidPos.Translator);
            Assert.False(hidPos.Validate("Translator", "Morse"));
            Assert.NotEmpty(hidPos.ValidationResult);

            // A hardware name fills in its vendor and product ids as hex without a prefix; an
            // unknown name is rejected and the previous hardware stays.
            hidPos.Hardware = "xenon_bg";
            Assert.Equal(new[] { "0C2E", "0BC7" }, new[] { hidPos.VendorId, hidPos.ProductId });
            hidPos.Hardware = "newland_bg";
            Assert.Equal(new[] { "1EAB", "0110" }, new[] { hidPos.VendorId, hidPos.ProductId });
            hidPos.Hardware = "unknown_bg";
            Assert.Equal("newland_bg", hidPos.Hardware);
        }

        [Fact]
        public void Saved_models_are_told_apart_by_the_template()
        {
            var hidPos = DeviceConfigFactory.CreateDeviceConfig(HidPos);
            hidPos.Save();
            Assert.Equal(HidPos, DeviceConfigFactory.GetDeviceTypeFromModel(hidPos.ModelData));
            var network = DeviceConfigFactory.CreateDeviceConfig(DeviceType.Network);
            network.Save();
            Assert.Equal(DeviceType.Network, DeviceConfigFactory.GetDeviceTypeFromModel(network.ModelData));
            // Without its settings key the network data matches no device type and gives Unknown.
            network.ModelData.Remove("settings");
            Assert.Equal(DeviceType.Unknown, DeviceConfigFactory.GetDeviceTypeFromModel(network.ModelData));
        }

        [Fact]
        public void Constraints_fail_with_their_message()
        {
            var config = new VcomConfig();
            VcomSection first = config.CreateVcomSection("COM3", HidPos);
            VcomSection second = config.CreateVcomSection("COM3", DeviceType.Network);
            config.VComSections.Add(first);
            config.VComSections.Add(second);
            string message;

            // Two enabled sections on COM3 fail, and the message quotes the port.
            Assert.False(config.Validate(out message));
            Assert.Contains("'COM3'", message);

            // A disabled section is left out of the port check.
            second.Enabled = false;
            Assert.True(config.Validate(out message));

            // A new feature reloads the section from its table, where it is still enabled.
            second.PluginType = PluginType.Splitter;
            // COM4 removes the port clash, so the failure is a splitter on a network device, a
            // feature that does suit HidPos.
            second.ComPort = "COM4";
            Assert.False(config.Validate(out message));
            Assert.Contains(second.PluginTypeDesc, message);
            Assert.Contains("Network Device", message);
            Assert.True(PluginConfigFactory.IsCompatibleDevice(PluginType.Splitter, HidPos));

            second.PluginType = PluginType.Concentrator;
            second.ComPort = "COM4";
            Assert.True(config.Validate(out message));
            // A constraint that has not run has an empty message.
            Assert.Equal("", new DeviceConstraintValidPlugin().ValidationMessage);
        }

        [Fact]
        public void Nfc_boarding_takes_a_three_letter_airport_only()
        {
            var nfc = (PluginConfigNfcBoarding)PluginConfigFactory.CreatePluginConfig(PluginType.NfcBoarding);
            nfc.Airport = "MUC";
            // 'MU' is rejected, so 'MUC' stays.
            nfc.Airport = "MU";
            Assert.Equal("MUC", nfc.Airport);
            Assert.False(nfc.Validate("Airport", "MU"));
            Assert.NotEmpty(nfc.ValidationResult);
            Assert.False(nfc.Validate("ReaderName", ""));
            Assert.True(nfc.Validate("Airport", "FRA"));
        }

        [Fact]
        public void Sections_validate_through_their_device_and_feature()
        {
            var section = new VcomSection("COM3", HidPos);
            section.PluginType = PluginType.NfcBoarding;
            // 'XY' fails in the feature configuration, and the section takes over its message.
            Assert.False(section.Validate("Airport", "XY"));
            Assert.Equal(section.PluginConfig.ValidationResult, section.ValidationResult);
            // 'Morse' already fails in the device configuration, so the feature configuration is
            // not asked.
            Assert.False(section.Validate("Translator", "Morse"));
            Assert.True(section.Validate());

            // Clone loads a new section from this one's data, so the feature configuration is a
            // separate object of the same type.
            var clone = (VcomSection)section.Clone();
            Assert.Equal(PluginType.NfcBoarding, clone.PluginType);
            Assert.Equal("COM3", clone.ComPort);
            Assert.NotSame(section.PluginConfig, clone.PluginConfig);

            var converter = new PluginConfigConverter();
            Assert.True(converter.Validate());
            converter.Protocol = "Arinc_AirCUS";
            // Loading with true and an empty dictionary sets Protocol back to 'None', dropping the
            // value set in code.
            converter.Load(new Dictionary<string, string>(), true);
            Assert.Equal("None", converter.Protocol);
        }
    }
}
