/*
 * Keeps a translator name beside the base device settings and guards it at every entry point. The
 * Translator setter accepts only names listed by DeviceConfigFactory.SupportedTranslator. Reload
 * copies the name from ModelData into the property, and Save writes it back. Both Validate
 * overrides add the same check to whatever the base checks.
 */
using System.Collections.Generic;

namespace evbelor
{
    /// <summary>
    /// Base of the external devices: adds the translator (shown as "Protocol") that formats the
    /// device data, stored under the model key "translator".
    /// </summary>
    public class DeviceConfigExternals : DeviceConfig
    {
        private static TranslatorConfigPool _transCfgPool = new TranslatorConfigPool();

        public DeviceConfigExternals(DeviceType deviceType) : base(deviceType)
        {
            Clear();
        }

        public DeviceConfigExternals(DeviceConfigExternals deviceConfig)
            : base(deviceConfig)
        {
            // Goes through the setter, so the copied name is checked again against the list
            // offered now.
            Translator = deviceConfig.Translator;
        }

        #region Properties

        private string _translator;

        public string Translator
        {
            get { return _translator; }
            set
            {
                // A translator that is not offered is dropped, leaving the old value and the
                // reason in ValidationResult.
                if (_translator != value && ValidateTranslator(value))
                {
                    _translator = value;
                    // Setting the same name again raises no events; the description is announced
                    // too so views showing it re-read it.
                    FirePropertyChanged("Translator");
                    FirePropertyChanged("DeviceConfigDesc");
                }
            }
        }

        public string[] SupportedTranslator
        {
            get { return DeviceConfigFactory.SupportedTranslator; }
        }

        protected static TranslatorConfigPool TransCfgPool
        {
            get { return _transCfgPool; }
        }

        #endregion
        #region Validation

        protected bool ValidateTranslator(string translator)
        {
            // Copies the offered names on every call and matches exactly, so a name differing only
            // in case fails. On failure ValidationResult is set; on success it is left as it was.
            List<string> translators = new List<string>(SupportedTranslator);
            if (!translators.Contains(translator))
            {
                ValidationResult = "Unknown protocol '" + translator + "'. Please choose a valid protocol!";
                return false;
            }
            return true;
        }

        #endregion
        #region DeviceConfigBase Implementation

        public override object Clone()
        {
            return new DeviceConfigExternals(this);
        }

        public override void Reload()
        {
            base.Reload();
            // Without the key the current translator stays. A stored name that is no longer
            // offered is refused by the setter, which also keeps the current one.
            if (ModelData.ContainsKey("translator"))
            {
                this.Translator = ModelData["translator"];
            }
        }

        public override void Save()
        {
            base.Save();
            ModelData["translator"] = this.Translator;
        }

        /// <summary>
        /// The translator is set before base.Clear runs, as DeviceConfigNetwork does.
        /// </summary>
        public override void Clear()
        {
            Translator = "Default";
            base.Clear();
        }

        public override bool Validate(string propertyName, string value)
        {
            switch (propertyName)
            {
                case "Translator":
                    // Only Translator is answered here; every other property name goes to the base
                    // check.
                    return ValidateTranslator(value);
            }
            return base.Validate(propertyName, value);
        }

        public override bool Validate()
        {
            bool valid = base.Validate();
            // The &= operator runs the translator check even when the base already failed, so an
            // unknown translator leaves its own message in ValidationResult last.
            valid &= ValidateTranslator(_translator);
            return valid;
        }

        #endregion
    }
}
