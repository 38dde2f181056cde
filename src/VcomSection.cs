using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Windows.Forms;

namespace evbelor {
    /// <summary>
    /// A single configuration section. Supports the <code>IModel</code>
    /// interface.
    /// </summary>
    public partial class VcomSection : IModel, ICloneable, INotifyPropertyChanged {
        /// <summary>
        /// True if the virtual com port is always created.
        /// </summary>
        private bool _enabled;

        /// <summary>
        /// The com port.
        /// </summary>
        private string _comPort;

        /// <summary>
        /// The device configuration.
        /// </summary>
        private IDeviceConfig _deviceConfig;

        /// <summary>
        /// The plugin configuration.
        /// </summary>
        private IPluginConfig _pluginConfig;

        /// <summary>
        /// The device data as a set of Key/Value pairs.
        /// </summary>
        private Dictionary<string, string> _modelData = new Dictionary<string, string>();

        /// <summary>
        /// True if the data is dirty - not yet saved.
        /// </summary>.
        private bool _isDirty;

        /// <summary>
        /// Constructor.
        /// </summary>
        public VcomSection() {
            Enabled = false;
            ComPort = "COM1";
            // DeviceType must be set before PluginType. Its Load and Reload run while the plugin
            // configuration is still null, which is why Reload tests for null before loading it.
            DeviceType = DeviceType.Unknown;
            PluginType = PluginType.Unknown;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="deviceType">Type of the device.</param>
        public VcomSection(DeviceType deviceType) {
            Enabled = false;
            ComPort = "COM1";
            DeviceType = deviceType;
            PluginType = PluginType.Unknown;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="deviceType">Type of the device.</param>
        /// <param name="pluginType">Type of the plugin.</param>
        public VcomSection(DeviceType deviceType, PluginType pluginType) {
            Enabled = false;
            ComPort = "COM1";
            DeviceType = deviceType;
            PluginType = pluginType;
        }

        /// <summary>
        /// Constructor.
        /// </summary>
        /// <param name="comPort">com port</param>
        /// <param name="deviceType">Type of the device.</param>
        public VcomSection(string comPort, DeviceType deviceType) {
            Enabled = true;
            ComPort = comPort;
            DeviceType = deviceType;
            PluginType = PluginType.Unknown;
        }

        /// <summary>
        /// True if the configuration is enabled - it will be started
        /// when the service starts.
        /// </summary>
        public bool Enabled {
            get { return _enabled; }
            set {
                // Skipping equal values means a Reload with unchanged data neither fires events
                // nor marks the section dirty.
                if (_enabled != value) {
                    _enabled = value;
                    FirePropertyChanged("Enabled");
                }
            }
        }

        /// <summary>
        /// The com port to enhance or populate.
        /// </summary>
        public string ComPort {
            get { return _comPort; }
            set {
                if (_comPort != value) {
                    _comPort = value;
                    FirePropertyChanged("ComPort");
                }
            }
        }

        /// <summary>
        /// The associated device configuration
        /// </summary>
        public IDeviceConfig DeviceConfig {
            get { return _deviceConfig; }
        }

        /// <summary>
        /// The device scan source.
        /// </summary>
        public DeviceType DeviceType {
            get { return _deviceConfig.DeviceType; }
            set {
                // The null test covers the first assignment from a constructor, when the getter
                // would still fail on a null configuration. Any change of type builds a new device
                // configuration, so device settings always start from the factory's model data.
                if (_deviceConfig == null || _deviceConfig.DeviceType != value) {
                    _deviceConfig = DeviceConfigFactory.CreateDeviceConfig(value);
                    _deviceConfig.PropertyChanged += new PropertyChangedEventHandler(_deviceConfig_PropertyChanged);

                    // Clearing here wipes every key, including plugin and section keys, and
                    // refills the table from the new device configuration.
                    Load(_deviceConfig.ModelData, true);

                    FirePropertyChanged("DeviceType");
                    FirePropertyChanged("DeviceTypeDesc");
                    FirePropertyChanged("DeviceConfigDesc");
                }
            }
        }

        /// <summary>
        /// The device scan source description.
        /// </summary>
        public string DeviceTypeDesc {
            get { return _deviceConfig.DeviceTypeDesc; }
        }

        /// <summary>
        /// The device configuration description.
        /// </summary>
        public string DeviceConfigDesc {
            get { return _deviceConfig.DeviceConfigDesc; }
        }

        /// <summary>
        /// The associated plugin configuration
        /// </summary>
        public IPluginConfig PluginConfig {
            get { return _pluginConfig; }
        }

        /// <summary>
        /// The plugin application.
        /// </summary>
        public PluginType PluginType {
            get { return _pluginConfig.PluginType; }
            set {
                if (_pluginConfig == null || _pluginConfig.PluginType != value) {
                    _pluginConfig = PluginConfigFactory.CreatePluginConfig(value);
                    _pluginConfig.PropertyChanged += new PropertyChangedEventHandler(_pluginConfig_PropertyChanged);

                    // The table is not cleared, so plugin keys are laid over the device keys and
                    // replace any that share a name.
                    Load(_pluginConfig.ModelData, false);

                    FirePropertyChanged("PluginType");
                    FirePropertyChanged("PluginTypeDesc");
                    FirePropertyChanged("PluginConfigDesc");
                }
            }
        }

        /// <summary>
        /// The plugin application description.
        /// </summary>
        public string PluginTypeDesc {
            get { return _pluginConfig.PluginTypeDesc; }
        }

        /// <summary>
        /// The plugin configuration description.
        /// </summary>
        public string PluginConfigDesc {
            get { return _pluginConfig.PluginConfigDesc; }
        }

        /// <summary>
        /// The constituent configuration controls.
        /// </summary>
        public Control[] ConfigControls {
            get {
                List<Control> list = new List<Control>();
                // Device controls always come before plugin controls in the result.
                list.AddRange(_deviceConfig.ConfigControls);
                list.AddRange(_pluginConfig.ConfigControls);
                return list.ToArray();
            }
        }

        /// <summary>
        /// Fires a <code>PropertyChanged</code> event.
        /// </summary>
        public void FirePropertyChanged(string propertyName) {
            // Every notification marks the section dirty, including those raised by constructors
            // and forwarded from the sub-configurations. Save does not clear this flag.
            _isDirty = true;
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }


        /// <summary>
        /// Propogates the device config's own change event firing.
        /// </summary>
        void _deviceConfig_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            FirePropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Propogates the plugin config's own change event firing.
        /// </summary>
        void _pluginConfig_PropertyChanged(object sender, PropertyChangedEventArgs e) {
            FirePropertyChanged(e.PropertyName);
        }

        /// <summary>
        /// Event fired when the value of a property has been changed.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// True if the data has been changed but not yet saved.
        /// </summary>
        public virtual bool IsDirty {
            get { return _isDirty; }
            set { _isDirty = value; }
        }

        /// <summary>
        /// Load configuration parameter values from the database.
        /// </summary>
        /// <param name="modelData">Device settings</param>
        /// <param name="clear">true if bean is to be cleared before loading</param>
        public void Load(Dictionary<string, string> modelData, bool clear) {
            if (clear) ModelData.Clear();

            // Values are transferred individually because there may be extraneous ones in the table.
            // Keys are compared asymmetrically. Database keys may use either case. The model only uses lower case keys.
            foreach (KeyValuePair<string, string> item in modelData) {
                // Removing first lets a repeated key replace the old value instead of making Add
                // throw.
                ModelData.Remove(item.Key);
                string value = item.Value;

                // Handle '?' values, which mean use the default.
                if (value == "?") {
                    value = null;
                    if (DeviceConfigFactory.DeviceTypeDefaults[DeviceType].ContainsKey(item.Key))
                        value = DeviceConfigFactory.DeviceTypeDefaults[DeviceType][item.Key];
                }
                if (value != null)
                    ModelData.Add(item.Key, value);
            }

            Reload();
        }

        /// <summary>
        /// Reload the internal data from the model data.
        /// </summary>
        public void Reload() {
            // This starts from false, so a missing key or any value other than "true" in any case
            // disables the section.
            Enabled = false;
            if (ModelData.ContainsKey("create_always") && ModelData["create_always"].ToLower() == "true")
                Enabled = true;
            if (ModelData.ContainsKey("com_port"))
                ComPort = ModelData["com_port"].ToUpper();

            _deviceConfig.Load(ModelData, true);
            if (_pluginConfig != null) _pluginConfig.Load(ModelData, false);
        }

        /// <summary>
        /// Save configuration parameter values to the database.
        /// </summary>
        public void Save() {
            _deviceConfig.Save();
            foreach (KeyValuePair<string, string> item in _deviceConfig.ModelData) {
                ModelData[item.Key] = item.Value;
            }

            if (_pluginConfig != null) {
                _pluginConfig.Save();
                foreach (KeyValuePair<string, string> item in _pluginConfig.ModelData) {
                    // Plugin "?" values are skipped, so they never overwrite a value already in
                    // the table.
                    if (item.Value != "?")
                        ModelData[item.Key] = item.Value;
                }
            }

            // These are written last, so they win over any key of the same name from the device or
            // plugin data.
            ModelData["create_always"] = _enabled ? "true" : "false";
            ModelData["com_port"] = ComPort;
            ModelData["slave_com_ports"] = "";
        }

        /// <summary>
        /// Clears the internal data.
        /// </summary>
        public void Clear() {
            // Only the key/value table is emptied. Enabled, ComPort and the sub-configurations
            // keep their values until the next Load or Reload.
            ModelData.Clear();
        }

        /// <summary>
        /// Gets the device settains data.
        /// </summary>
        public Dictionary<string, string> ModelData {
            get {
                // The live dictionary is returned, so changes made by callers alter this section's
                // data directly.
                return _modelData;
            }
        }
    }
}
