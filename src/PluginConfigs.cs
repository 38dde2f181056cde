/*
 * Holds a plugin's protocol, log file and log level. Each property setter validates the value,
 * stores it and raises change notifications for the property and for PluginConfigDesc. Reload
 * reads the stored model keys through those setters, with defaults for missing keys. Save writes
 * the keys before the base save, and Clear resets the fields directly. PluginConfigConverter
 * narrows the accepted protocols, defaults to "None", describes itself from the protocol, and
 * recognises its model data by the plugin_type key.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace evbelor
{
    public class PluginConfigDefault : PluginConfig
    {
        private string _logFile;
        private short _logLevel;
        private string _protocol;
        /// <summary>
        /// Clear reaches the virtual DefaultProtocol, so a converter constructed through here
        /// starts with "None" rather than "Default".
        /// </summary>
        public PluginConfigDefault(PluginType pluginType) : base(pluginType)
        {
            Clear();
        }

        /// <summary>
        /// Copying goes through the setters, so each value is revalidated and raises change
        /// notifications. A value the validators reject is not copied.
        /// </summary>
        public PluginConfigDefault(PluginConfigDefault pluginConfig) : base(pluginConfig)
        {
            LogFile = pluginConfig.LogFile;
            LogLevel = pluginConfig.LogLevel;
            Protocol = pluginConfig.Protocol;
        }

        public string LogFile
        {
            get { return _logFile; }
            // Assigning the current value does nothing. A rejected value is dropped without an
            // exception, and the old value stays.
            set
            {
                if (_logFile != value)
                {
                    if (ValidateFile(value))
                    {
                        _logFile = value;
                        FirePropertyChanged("LogFile");
                        FirePropertyChanged("PluginConfigDesc");
                    }
                }
            }
        }
        public short LogLevel
        {
            get { return _logLevel; }
            // The short widens to the int overload of ValidateLogLevel. A value such as 7 fails
            // the range check, is ignored, and leaves the message in ValidationResult.
            set
            {
                if (_logLevel != value)
                {
                    if (ValidateLogLevel(value))
                    {
                        _logLevel = value;
                        FirePropertyChanged("LogLevel");
                        FirePropertyChanged("PluginConfigDesc");
                    }
                }
            }
        }
        public string Protocol
        {
            get { return _protocol; }
            // Validation goes through the virtual ValidateProtocol, so in a converter only the
            // converter names are accepted here.
            set
            {
                if (_protocol != value)
                {
                    if (ValidateProtocol(value))
                    {
                        _protocol = value;
                        FirePropertyChanged("Protocol");
                        FirePropertyChanged("PluginConfigDesc");
                    }
                }
            }
        }
        /// <summary>
        /// The protocol set by Clear and used by Reload when none is stored; PluginConfigConverter
        /// swaps in one of its own.
        /// </summary>
        protected virtual string DefaultProtocol
        {
            get { return "Default"; }
        }
        protected bool ValidateFile(string file)
        {
            // File always valid
            return true;
        }
        /// <summary>
        /// Both the string and int overloads wrap their input in a Validator and share the same
        /// range check. The string form serves raw text passed to Validate(propertyName, value).
        /// </summary>
        protected bool ValidateLogLevel(string logLevel)
        {
            Validator validator = new Validator(logLevel);
            return ValidateLogLevel(validator);
        }
        protected bool ValidateLogLevel(int logLevel)
        {
            Validator validator = new Validator(logLevel);
            return ValidateLogLevel(validator);
        }
        protected bool ValidateLogLevel(Validator validator)
        {
            // Reset first so that a message from an earlier failure does not outlive a later
            // successful check.
            ValidationResult = null;
            if (!validator.Validate(0, 4))
            {
                ValidationResult = "Log Level must be a positive number between 0 (error log only) and 4 (debug log)!";
                return false;
            }
            return true;
        }
        protected virtual bool ValidateProtocol(string protocol)
        {
            // List.Contains uses ordinal string equality, so a protocol name must match an entry
            // exactly, including case.
            List<string> supportedProtocols = new List<string>(PluginConfigFactory.SupportedProtocols);
            if (!supportedProtocols.Contains(protocol))
            {
                return false;
            }
            return true;
        }
        protected bool ValidatePort(string port)
        {
            // Exact match against the supported COM port names, in the same way as
            // ValidateProtocol.
            List<string> supportedPorts = new List<string>(DeviceConfigFactory.SupportedComPorts);
            if (!supportedPorts.Contains(port))
            {
                return false;
            }
            return true;
        }

        public override object Clone()
        {
            return new PluginConfigDefault(this);
        }
        public override bool Validate(string propertyName, string value)
        {
            // Property names must match exactly; any other name falls through to the base
            // validation.
            switch (propertyName)
            {
                case "LogFile":
                    return ValidateFile(value);
                case "LogLevel":
                    return ValidateLogLevel(value);
                case "Protocol":
                    return ValidateProtocol(value);
                default:
                    return base.Validate(propertyName, value);
            }
        }
        public override bool Validate()
        {
            // Uses &= rather than short-circuiting so that every check runs even after an earlier
            // one fails.
            bool ret = base.Validate();
            ret &= ValidateFile(_logFile);
            ret &= ValidateLogLevel(_logLevel);
            ret &= ValidateProtocol(_protocol);
            return ret;
        }
        public override void Reload()
        {
            // The base reload runs before these keys are read. Because the values pass through the
            // setters, an invalid stored value leaves the previous value in place.
            base.Reload();

            Protocol = GetModelValue("protocol", DefaultProtocol);
            LogFile = GetModelValue("log_file", "C:\\DataStreamSplitter.log");
            // GetModelValue is called with an int default, so the result is narrowed to short.
            LogLevel = (short)GetModelValue("log_level", 0);
        }
        public override void Save()
        {
            // The keys are written before base.Save so they are already set when the base save
            // runs.
            SetModelValue("protocol", Protocol);
            SetModelValue("log_file", LogFile);
            SetModelValue("log_level", LogLevel);
            base.Save();
        }
        public override void Clear()
        {
            // Writes the fields directly, which bypasses validation and raises no change
            // notifications.
            _logLevel = 0;
            _protocol = DefaultProtocol;
            _logFile = "C:\\DataStreamSplitter.log";
            base.Clear();
        }
    }
    public class PluginConfigConverter : PluginConfigDefault
    {
        public static string[] SupportedConverter
        {
            // Builds a new array on each access, so callers cannot alter the accepted list.
            get { return new string[] { "None", "Arinc_AirCUS" }; }
        }
        public PluginConfigConverter() : base(PluginType.Converter)
        {
            Clear();
        }

        public PluginConfigConverter(PluginConfigConverter pluginConfig) : base(pluginConfig)
        {
        }
        protected override string DefaultProtocol
        {
            // "None" is the protocol that PluginConfigDesc reports as "No conversion".
            get { return "None"; }
        }
        /// <summary>
        /// Only "None" and "Arinc_AirCUS" are accepted.
        /// </summary>
        protected override bool ValidateProtocol(string protocol)
        {
            List<string> supportedConverter = new List<string>(SupportedConverter);
            if (!supportedConverter.Contains(protocol))
            {
                return false;
            }
            return true;
        }
        public override string PluginConfigDesc
        {
            get
            {
                // Any protocol other than "Arinc_AirCUS" is described as no conversion.
                if (Protocol == "Arinc_AirCUS")
                {
                    return "Converter: Arinc to AirCUS";
                }
                else
                {
                    return "Converter: No conversion";
                }
            }
        }
        public override Control[] ConfigControls
        {
            get
            {
                // Each access creates a new control bound to this configuration.
                return new Control[] { new PluginConfigConverterControl(this) };
            }
        }
        public override object Clone()
        {
            return new PluginConfigConverter(this);
        }
        public override bool Validate(string propertyName, string value)
        {
            return base.Validate(propertyName, value);
        }
        public override bool Validate()
        {
            return base.Validate();
        }
        public override void Reload()
        {
            base.Reload();
        }
        public override void Save()
        {
            base.Save();
        }
        public override void Clear()
        {
            base.Clear();
        }
        public override bool IsCompatibleModel(Dictionary<string, string> modelData)
        {
            // Check, if plugin_type is set to our expected string
            if (modelData.ContainsKey("plugin_type") && modelData["plugin_type"].ToLower() == "datastreamconverter")
            {
                return true;
            }
            return false;
        }
    }
}
