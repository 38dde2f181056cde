/*
 * Builds, once per process in the static constructor, a registry of device types from an XML
 * template. It reads h2sdev.xml from the current directory, or the embedded resource if that
 * fails, and fills per-type tables of default properties, match codes and captions. Each device
 * element may name a class in this assembly, which is instantiated with the type and registered as
 * that type's prototype config. CreateDeviceConfig hands out clones of these prototypes preloaded
 * with the type's defaults, and GetDeviceTypeFromModel picks a registered type by asking each
 * prototype whether a model matches. Registration succeeds only for types that already have
 * defaults, so loading must come before registering.
 */
using System;
using System.Windows.Forms;
using System.Xml;
using System.Collections.Generic;
using System.Reflection;
using evbelor.Properties;

namespace evbelor
{
    public class DeviceConfigFactory
    {
        #region Private Members

        /// <summary>
        /// Caption per type, taken from the "caption" property or else the type attribute text;
        /// read by GetDeviceTypeDescription.
        /// </summary>
        private static Dictionary<DeviceType, string> _deviceDescriptions = new Dictionary<DeviceType, string>();
        /// <summary>
        /// Registered prototype configs, at most one per type; CreateDeviceConfig clones these
        /// instead of handing them out.
        /// </summary>
        private static Dictionary<DeviceType, IDeviceConfig> _deviceConfigs = new Dictionary<DeviceType, IDeviceConfig>();
        /// <summary>
        /// Default property key/value pairs per type, loaded into each new config created for that
        /// type.
        /// </summary>
        private static Dictionary<DeviceType, Dictionary<string,string>> _deviceTypeDefaults = new Dictionary<DeviceType, Dictionary<string, string>>();
        /// <summary>
        /// Per type, the property keys that carry a matchcode attribute, mapped to that attribute's
        /// text.
        /// </summary>
        private static Dictionary<DeviceType, Dictionary<string, string>> _deviceTypeMatchCodes = new Dictionary<DeviceType, Dictionary<string, string>>();
        /// <summary>
        /// Translator name lists fetched once in the static constructor and returned as the same
        /// arrays by SupportedTranslator and SupportedSerialTranslator.
        /// </summary>
        private static string[] _translatorNamesAll = null;
        private static string[] _translatorNamesSerial = null;

        #endregion

        /// <summary>
        /// Order matters: defaults must exist, including the Unknown entry added at the end of
        /// GenerateDeviceTypeDefaults, before RegisterDeviceConfig will accept the Unknown config.
        /// If the template already registered a class for Unknown, this second registration is
        /// skipped.
        /// </summary>
        static DeviceConfigFactory()
        {
            TranslatorConfigPool translatorConfigPool = new TranslatorConfigPool();
            _translatorNamesAll = translatorConfigPool.GetTranslatorNames(true);
            _translatorNamesSerial = translatorConfigPool.GetTranslatorNames(false);

            GenerateDeviceTypeDefaults();
            RegisterDeviceConfig(new DeviceConfig(evbelor.DeviceType.Unknown));
        }

        #region

        /// <summary>
        /// Clears only the defaults table; descriptions, match codes and registered configs from an
        /// earlier call stay, and entries with the same key are overwritten by the next load.
        /// </summary>
        protected static void GenerateDeviceTypeDefaults()
        {
            _deviceTypeDefaults.Clear();

            // Try to load the device config from file
            if (!LoadDeviceTypeDefaults("h2sdev.xml"))
            {
                // On error load the internal default h2sdev.xml (may be we support not all devices)
                LoadDeviceTypeDefaults(null);
            }

            // Add mandatory UNKNOWN device
            Dictionary<string, string> deviceProperties = new Dictionary<string, string>();
            // An Unknown entry from the template wins; otherwise Unknown gets an empty com_port
            // and a caption, so Unknown has defaults after this method in either case.
            if (!_deviceTypeDefaults.ContainsKey(evbelor.DeviceType.Unknown))
            {
                deviceProperties["com_port"] = String.Empty;
                deviceProperties["caption"] = DeviceConfig.GetDeviceTypeDescription(evbelor.DeviceType.Unknown);
                _deviceTypeDefaults[evbelor.DeviceType.Unknown] = deviceProperties;
            }
        }


        /// <summary>
        /// Returns true when the whole template was read, and false after showing an error box. Any
        /// failure (missing file, bad XML, wrong root, a class without a fitting constructor)
        /// aborts the rest of the loop, but types processed before it keep their table entries and
        /// registrations. A null file name loads the embedded resource instead.
        /// </summary>
        protected static bool LoadDeviceTypeDefaults(string fileName)
        {
            XmlDocument xmlDoc = new XmlDocument();
            try
            {
                if (fileName == null)
                {
                    // Load default configs
                    xmlDoc.LoadXml(Resources.h2sdev);
                }
                else
                {
                    // Load from file
                    xmlDoc.Load(fileName);
                }

                if (xmlDoc.DocumentElement.Name != "h2sdev")
                {
                    throw new Exception("Unexpected root element '" + xmlDoc.DocumentElement.Name + "'.");
                }

                // Absolute path, so only device elements under h2sdev/devices are read; other
                // elements are ignored.
                XmlNodeList deviceNodes = xmlDoc.SelectNodes("/h2sdev/devices/device");
                foreach (XmlElement deviceNode in deviceNodes)
                {
                    string deviceType = deviceNode.GetAttribute("type");
                    // The type attribute doubles as the description until a caption property
                    // replaces it; a device with no type attribute gets an empty type string.
                    string deviceDesc = deviceType;
                    DeviceType key = new DeviceType(deviceType);

                    // Load all properties
                    Dictionary<string, string> deviceProperties = new Dictionary<string, string>();
                    Dictionary<string, string> deviceMatchCodes = new Dictionary<string, string>();
                    XmlNodeList propertyNodes = deviceNode.SelectNodes("property");
                    foreach (XmlElement propertyNode in propertyNodes)
                    {
                        string node_key = propertyNode.GetAttribute("key");
                        string node_value = propertyNode.GetAttribute("value");

                        // Duplicate keys within one device overwrite; the last property wins, and
                        // for "caption" the last one also sets the description.
                        deviceProperties[node_key] = node_value;
                        if (propertyNode.HasAttribute("matchcode"))
                            deviceMatchCodes[node_key] = propertyNode.GetAttribute("matchcode");
                        if (node_key == "caption")
                            deviceDesc = node_value;
                    }
                    // A later device element with the same type replaces all three entries for
                    // that type.
                    _deviceTypeDefaults[key] = deviceProperties;
                    _deviceDescriptions[key] = deviceDesc;
                    _deviceTypeMatchCodes[key] = deviceMatchCodes;

                    // Create the IDeviceConfig obj and register it
                    string className = "evbelor." + deviceNode.GetAttribute("class");
                    // The class is looked up only in this assembly, in namespace evbelor. If it is
                    // not found, the type keeps its defaults but is never registered, so
                    // CreateDeviceConfig returns an Unknown config for it.
                    Type type = Assembly.GetExecutingAssembly().GetType(className);
                    if (type != null)
                    {
                        // Needs a public constructor taking the DeviceType key; otherwise
                        // CreateInstance throws and the catch below ends the load. A class that
                        // does not implement IDeviceConfig fails the cast and ends it the same
                        // way.
                        IDeviceConfig deviceConfig = (IDeviceConfig) Activator.CreateInstance(type, new Object[] {key});
                        if (deviceConfig != null)
                            RegisterDeviceConfig(deviceConfig);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                // Show error an return
                MessageBox.Show("Error loading device type template. Using default device type template:\n\n" + ex.Message, null, MessageBoxButtons.OK, MessageBoxIcon.Error);            
            }
            return false;
        }

        /// <summary>
        /// Returns the live table, not a copy, so changes by callers affect every later
        /// CreateDeviceConfig.
        /// </summary>
        public static Dictionary<DeviceType, Dictionary<string, string>> DeviceTypeDefaults
        {
            get { return _deviceTypeDefaults; }
        }

        /// <summary>
        /// Also the live table, keyed by type and then by property key.
        /// </summary>
        public static Dictionary<DeviceType, Dictionary<string, string>> DeviceTypeMatchCodes
        {
            get { return _deviceTypeMatchCodes; }
        }

        #endregion


        #region Public Methods

        /// <summary>
        /// Ignores configs whose type has no defaults and keeps the first config registered per
        /// type; later ones for the same type are dropped silently.
        /// </summary>
        public static void RegisterDeviceConfig(IDeviceConfig deviceConfig)
        {
            if (_deviceTypeDefaults.ContainsKey(deviceConfig.DeviceType))
            {
                if (!_deviceConfigs.ContainsKey(deviceConfig.DeviceType))
                    _deviceConfigs.Add(deviceConfig.DeviceType, deviceConfig);
            }
        }

        #endregion


        #region Properties

        /// <summary>
        /// A new array on each call, copied from the registry keys in dictionary enumeration order.
        /// </summary>
        public static DeviceType[] RegisteredDeviceTypes
        {
            get
            {
                List<DeviceType> l = new List<DeviceType>(_deviceConfigs.Keys);
                return l.ToArray();
            }
        }

        public static IDeviceConfig[] RegisteredDeviceConfigs
        {
            get
            {
                List<IDeviceConfig> l = new List<IDeviceConfig>(_deviceConfigs.Values);
                return l.ToArray();
            }
        }

        /// <summary>
        /// Empty string first for no port, then COM1 to COM98 because the loop stops before 99,
        /// giving 99 entries.
        /// </summary>
        public static string[] SupportedComPorts
        {
            get
            {
                List<string> list = new List<string>();

                list.Add(String.Empty);
                for (int i = 1; i < 99; i++)
                {
                    list.Add("COM" + i);
                }

                return list.ToArray();
            }
        }

        public static string[] SupportedLogLevels
        {
            get
            {
                return new string[] { "0", "1", "2", "3", "4" };
            }
        }

        public static string[] SupportedHidPosHardware
        {
            get
            {
                return new string[] { "newland_bg", "xenon_bg" };
            }
        }

        /// <summary>
        /// Returns the shared array built in the static constructor; a caller writing into it
        /// changes it for all callers.
        /// </summary>
        public static string[] SupportedTranslator
        {
            get
            {
                return _translatorNamesAll;
            }
        }

        public static string[] SupportedSerialTranslator
        {
            get
            {
                return _translatorNamesSerial;
            }
        }

        /// <summary>
        /// Get the default settings for the supported devices.
        /// </summary>
        public static IDeviceConfig CreateDeviceConfig(DeviceType deviceType)
        {
            // Unregistered types, including any type whose class was not found, get a plain
            // Unknown config with no defaults loaded.
            if (_deviceConfigs.ContainsKey(deviceType))
            {
                // The prototype is cloned so callers never modify the registered instance; the
                // clone is then loaded from the type's defaults with clear set to true.
                IDeviceConfig deviceConfig = (IDeviceConfig)_deviceConfigs[deviceType].Clone();

                if (_deviceTypeDefaults.ContainsKey(deviceType))
                {
                    Dictionary<string, string> deviceProperties = _deviceTypeDefaults[deviceType];
                    deviceConfig.Load(deviceProperties, true);
                }

                return deviceConfig;
            }

            return new DeviceConfig(evbelor.DeviceType.Unknown);
        }

        /// <summary>
        /// Returns the first registered config whose IsCompatibleModel accepts the data, in
        /// dictionary enumeration order, so when several types match, which one wins depends on
        /// that order; Unknown is returned if none match.
        /// </summary>
        public static DeviceType GetDeviceTypeFromModel(Dictionary<string, string> modelData)
        {
            DeviceType deviceType = evbelor.DeviceType.Unknown;
            foreach (KeyValuePair<evbelor.DeviceType, IDeviceConfig> kvp in _deviceConfigs)
            {
                if (kvp.Value.IsCompatibleModel(modelData))
                {
                    deviceType = kvp.Value.DeviceType;
                    break;
                }
            }

            return deviceType;
        }

        /// <summary>
        /// Only types described by the template have an entry; any other type, Unknown included
        /// unless the template lists it, falls back to "Unknown Device".
        /// </summary>
        public static string GetDeviceTypeDescription(DeviceType deviceType)
        {
            if (_deviceDescriptions.ContainsKey(deviceType))
                return _deviceDescriptions[deviceType];

            return "Unknown Device";
        }

        #endregion

    }
}
