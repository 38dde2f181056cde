/*
 * Holds a plugin's settings as a flat string dictionary and converts between that in-memory form
 * and a stored form in which every key outside the managed set is packed into one plugin_args
 * string. Load expands stored data and merges it into the dictionary, then Reload copies
 * plugin_desc into PluginTypeDesc. Save writes the description back, and ModelData repacks the
 * dictionary on each read. Derived configurations override the virtual members and read or write
 * their own keys through GetModelValue and SetModelValue, which share the one dictionary.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Text;
using System.Windows.Forms;

namespace evbelor {
    public class PluginConfig : IPluginConfig, IModel, ICloneable, INotifyPropertyChanged {
        /// <summary>
        /// Builds a new array on each read, so callers may change the result. These keys stay
        /// top-level in stored data, while all other keys go into plugin_args.
        /// </summary>
        protected static string[] ManagedSectionKeys {
            get { return new string[] { "plugin_type", "plugin", "plugin_desc", "dev_dtr_state", "dev_rts_state" }; }
        }
        protected void FirePropertyChanged(string propertyName) {
            // In this class the PluginType setter is the only caller, and the null check skips
            // raising the event when nothing has subscribed.
            if (PropertyChanged != null) {
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        #region helper methods
        public static string GetPluginTypeDescription(PluginType pluginType) {
            switch (pluginType) {
                case PluginType.Splitter:
					return "Splitter - Outputs bar code, mag-stripe and OCR data to separate VCOM ports";
                case PluginType.Concentrator:
					return "Concentrator - Redirects output to another VCOM port";
                case PluginType.NfcBoarding:
                    return "NFC Boarding - Transmits NFC Boarding Pass from PC/SC to Device Management";
                case PluginType.Converter:
                    return "Converter";
                case PluginType.HKMacaoFilter:
                    return "Hong Kong - Macao Conversion Filter";
                // Any other value, including one that is not a named member of the enum, gets the
                // text No.
                default:
                    return "No";
            }
        }

        public static string PluginConfigDescription {
            get { return "Feature Configuration"; }
        }

        /// <summary>
        /// Reverses NormalizeModelData: it copies the managed keys, then splits plugin_args on
        /// semicolons and each entry on the equals sign, so port=COM3;baud=9600 yields port=COM3
        /// and baud=9600. An entry without exactly one equals sign is dropped, including an empty
        /// entry or a value containing an equals sign. A key that repeats, or that matches a
        /// managed key, makes Add throw ArgumentException.
        /// </summary>
        public static Dictionary<string, string> ExpandModelData(Dictionary<string, string> modelData) {
            Dictionary<string, string> expandedModelData = new Dictionary<string, string>();
            foreach (string key in ManagedSectionKeys) {
                if (modelData.ContainsKey(key)) {
                    expandedModelData.Add(key, modelData[key]);
                }
            }

            if (modelData.ContainsKey("plugin_args")) {
                string[] entries = modelData["plugin_args"].Split(';');
                foreach (string entry in entries) {
                    string[] keyvalue = entry.Split('=');
                    if (keyvalue.Length == 2) {
                        expandedModelData.Add(keyvalue[0], keyvalue[1]);
                    }
                }
            }
            return expandedModelData;
        }
        /// <summary>
        /// Keeps the managed keys and joins every other pair as key=value, separated by semicolons,
        /// in the dictionary's enumeration order. For example, plugin_type=Splitter plus port=COM3
        /// gives plugin_type=Splitter and plugin_args=port=COM3.
        /// </summary>
        public static Dictionary<string, string> NormalizeModelData(Dictionary<string, string> modelData) {
            Dictionary<string, string> normalizedModelData = new Dictionary<string, string>();
            foreach (string key in ManagedSectionKeys) {
                if (modelData.ContainsKey(key)) {
                    normalizedModelData.Add(key, modelData[key]);
                }
            }

            StringBuilder sb = new StringBuilder();

            List <string> checkList = new List<string>(ManagedSectionKeys);
            foreach (KeyValuePair<string, string> kvp in modelData) {
                if (!checkList.Contains(kvp.Key)) {
                    sb.Append(kvp.Key);
                    sb.Append("=");
                    sb.Append(kvp.Value);
                    sb.Append(";");
                }
            }

            // Removes the trailing semicolon. With no unmanaged keys, plugin_args is still added
            // as an empty string.
            if (sb.Length > 0) {
                sb.Remove(sb.Length - 1, 1);
            }

            normalizedModelData.Add("plugin_args", sb.ToString());
            return normalizedModelData;
        }
        #endregion

        #region protected and internal instance vars and methods
        protected string GetModelValue(string key, string defValue) {
            string ret = defValue;
            if (_modelData.ContainsKey(key)) {
                ret = _modelData[key];
            }
            return ret;
        }
        protected int GetModelValue(string key, int defValue) {
            int val = defValue;
            // TryParse writes 0 into val when parsing fails, so the default is restored. A missing
            // key, or text such as abc, yields defValue.
            if (_modelData.ContainsKey(key) && !Int32.TryParse(_modelData[key], out val)) {
                val = defValue;
            }
            return val;
        }
        protected void SetModelValue(string key, string val) {
            _modelData[key] = val;
        }
        protected void SetModelValue(string key, int val) {
            _modelData[key] = val.ToString();
        }
		#endregion

        #region private instance vars and methods
        private PluginType _pluginType;
        private string _pluginTypeDesc;
        private bool _isDirty;
        private Dictionary<string, string> _modelData = new Dictionary<string, string>();
        #endregion

        #region implementation of IPluginConfig
        public PluginConfig(PluginType pluginType, string pluginTypeDesc) {
            _pluginType = pluginType;
            _pluginTypeDesc = pluginTypeDesc;
        }

        public PluginConfig(PluginType pluginType) {
            _pluginType = pluginType;
            _pluginTypeDesc = GetPluginTypeDescription(pluginType);
        }

        /// <summary>
        /// Copies the type, the description and every dictionary entry into this instance's own
        /// dictionary, so later edits to either object do not change the other's entries.
        /// PropertyChanged subscribers are not carried over.
        /// </summary>
        public PluginConfig(PluginConfig pluginConfig) {
            _pluginType = pluginConfig._pluginType;
            _pluginTypeDesc = pluginConfig._pluginTypeDesc;

            _modelData.Clear();
            foreach (KeyValuePair<string, string> kvp in pluginConfig._modelData) {
                _modelData.Add(kvp.Key, kvp.Value);
            }
        }

        public PluginType PluginType {
            get { return _pluginType; }
            set {
                if (_pluginType != value) {
                    _pluginType = value;
                    FirePropertyChanged("PluginType");
                }
            }
        }

        public string PluginTypeDesc {
            get { return _pluginTypeDesc; }
            protected set { _pluginTypeDesc = value; }
        }

        public virtual string PluginConfigDesc {
            get { return ""; }
        }

        public virtual Control[] ConfigControls {
            get { return new Control[0]; }
        }

        public virtual string[] SlavePorts {
            get { return new string[0]; }
        }

        public virtual bool Validate(string propertyName, string value) {
            return true;
        }

        public virtual bool Validate() {
            return true;
        }

        public virtual string ValidationResult { get; protected set; }

        public virtual bool IsDirty {
            get {             
				return _isDirty; 
			}
            set {
                _isDirty = value;
            }
        }

        /// <summary>
        /// With clear set to false, incoming values merge over existing ones, and keys absent from
        /// modelData keep their old values. Remove followed by Add overwrites a key without
        /// throwing on a duplicate. Reload then runs so the description matches the new data.
        /// </summary>
        public virtual void Load(Dictionary<string, string> modelData, bool clear) {
			if (clear)
			{
				_modelData.Clear();
			}
			Dictionary<string, string> expandedModelData = ExpandModelData(modelData);

            foreach (KeyValuePair<string, string> kvp in expandedModelData) {
                _modelData.Remove(kvp.Key);
                _modelData.Add(kvp.Key, kvp.Value);
            }
			Reload();
		}

        public virtual void Reload() {
			if (_modelData.ContainsKey("plugin_desc")) {
				PluginTypeDesc = _modelData["plugin_desc"];
			}
		}

        public virtual void Save() {
			_modelData["plugin_desc"] = PluginTypeDesc;
		}

        /// <summary>
        /// Empties all settings and restores the default description for the current PluginType, as
        /// the PluginType-only constructor does.
        /// </summary>
        public virtual void Clear() {
            _modelData.Clear();
            PluginTypeDesc = GetPluginTypeDescription(this.PluginType);
        }

        public virtual bool IsCompatibleModel(Dictionary<string, string> modelData) {

            // Compares case-insensitively against the enum member name, so a plugin_type of
            // splitter matches PluginType.Splitter. Data without plugin_type never matches.
            if (modelData.ContainsKey("plugin_type") && modelData["plugin_type"].ToLower() == _pluginType.ToString().ToLower())
            {
                return true;
            }
            return false;
        }

        public virtual Dictionary<string, string> ModelData {
            // Builds a new stored-form dictionary on each read, so changing the returned
            // dictionary does not alter this configuration.
            get { return NormalizeModelData(_modelData); }
        }

        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        #region IModel and ICloneable
        public virtual object Clone() {
            return new PluginConfig(this);
        }
		#endregion

	}
}
