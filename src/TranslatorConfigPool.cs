using System.Collections.Generic;

namespace evbelor
{
    /// <summary>
    /// The translators the program knows, one for each protocol of
    /// PluginConfigFactory.SupportedProtocols. Each record carries a flag telling whether it may be
    /// used for serial devices.
    /// </summary>
    public class TranslatorConfigPool
    {
        private List<TranslatorConfig> _translatorConfigs = new List<TranslatorConfig>();
        private List<TranslatorConfig> _serialTranslatorConfigs = new List<TranslatorConfig>();

        public TranslatorConfigPool()
        {
            // A protocol only formats the data written to the virtual COM port, so every one of
            // them suits serial devices as well.
            Add(new TranslatorConfig("Default", "Default", "Default", ""), true);
            Add(new TranslatorConfig("Sita", "Sita", "SITA", ""), true);
            Add(new TranslatorConfig("Arinc", "Arinc", "ARINC", ""), true);
            Add(new TranslatorConfig("TravelSky", "TravelSky", "TravelSky", ""), true);
        }

        private void Add(TranslatorConfig translatorConfig, bool serial)
        {
            _translatorConfigs.Add(translatorConfig);
            if (serial)
            {
                _serialTranslatorConfigs.Add(translatorConfig);
            }
        }

        /// <summary>
        /// Names in the order the translators were added: all of them, or only those for serial
        /// devices.
        /// </summary>
        public string[] GetTranslatorNames(bool all)
        {
            List<string> names = new List<string>();
            foreach (TranslatorConfig translatorConfig in (all ? _translatorConfigs : _serialTranslatorConfigs))
            {
                names.Add(translatorConfig.TranslatorName);
            }
            return names.ToArray();
        }

        /// <summary>
        /// The translator of that name, compared case-sensitively, or null when there is none.
        /// </summary>
        public TranslatorConfig Find(string name)
        {
            foreach (TranslatorConfig translatorConfig in _translatorConfigs)
            {
                if (translatorConfig.TranslatorName == name)
                {
                    return translatorConfig;
                }
            }
            return null;
        }
    }
}
