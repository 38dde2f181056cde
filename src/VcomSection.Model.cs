using System;
using System.Collections.Generic;

namespace evbelor {
    /// <summary>
    /// The IModel and ICloneable members of a section, passed on to its device and plugin
    /// configurations.
    /// </summary>
    public partial class VcomSection {
        /// <summary>
        /// The message of the last failed validation.
        /// </summary>
        private string _validationResult;

        /// <summary>
        /// Validates one property value with the device configuration, then the plugin configuration.
        /// </summary>
        public bool Validate(string propertyName, string value) {
            return Validated(_deviceConfig, _deviceConfig.Validate(propertyName, value))
                && Validated(_pluginConfig, _pluginConfig.Validate(propertyName, value));
        }

        /// <summary>
        /// Validates the device configuration, then the plugin configuration.
        /// </summary>
        public bool Validate() {
            return Validated(_deviceConfig, _deviceConfig.Validate()) && Validated(_pluginConfig, _pluginConfig.Validate());
        }

        /// <summary>
        /// Keeps the message of the configuration that failed.
        /// </summary>
        private bool Validated(IModel model, bool valid) {
            _validationResult = valid ? null : model.ValidationResult;
            return valid;
        }

        /// <summary>
        /// The message of the last failed validation.
        /// </summary>
        public string ValidationResult {
            get { return _validationResult; }
        }

        /// <summary>
        /// True if both the device and the plugin configuration accept the model data.
        /// </summary>
        public bool IsCompatibleModel(Dictionary<string, string> modelData) {
            return _deviceConfig.IsCompatibleModel(modelData) && _pluginConfig.IsCompatibleModel(modelData);
        }

        /// <summary>
        /// A section of the same device and plugin type, loaded from a copy of this section's data.
        /// </summary>
        public object Clone() {
            VcomSection clone = new VcomSection(DeviceType, PluginType);
            clone.Load(ModelData, true);
            clone.Enabled = Enabled;
            clone.ComPort = ComPort;
            return clone;
        }
    }
}
