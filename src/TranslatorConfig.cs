/*
 * Read-only holder of a translator's name, alias, description and custom format, set once in the
 * constructor and exposed through ITranslatorConfig. Clone builds a new object through the copy
 * constructor, which copies the four string references.
 */
using System;

namespace evbelor
{
    public interface ITranslatorConfig
    {
        string TranslatorName { get; }
        string TranslatorAlias { get; }
        string TranslatorDesc { get; }
        string CustomFormat { get; }
    }

    public class TranslatorConfig : ITranslatorConfig, ICloneable
    {
        private string _translatorDesc;
        private string _translatorName;
        private string _translatorAlias;
        private string _customFormat;

        public TranslatorConfig(string translatorName, string translatorAlias, string translatorDesc, string customFormat)
        {
            _translatorName = translatorName;
            _translatorAlias = translatorAlias;
            _translatorDesc = translatorDesc;
            _customFormat = customFormat;
        }
        /// <summary>
        /// Copies the fields directly from the source; a null argument throws
        /// NullReferenceException.
        /// </summary>
        public TranslatorConfig(TranslatorConfig translatorConfig)
        {
            _translatorName = translatorConfig._translatorName;
            _translatorAlias = translatorConfig._translatorAlias;
            _translatorDesc = translatorConfig._translatorDesc;
            _customFormat = translatorConfig._customFormat;
        }

        #region ITranslatorConfig Members

        public string TranslatorDesc
        {
            get { return _translatorDesc; }
        }

        public string TranslatorName
        {
            get { return _translatorName; }
        }

        public string TranslatorAlias
        {
            get { return _translatorAlias; }
        }

        public string CustomFormat
        {
            get { return _customFormat; }
        }
        #endregion

        #region ICloneable Members

        /// <summary>
        /// Being virtual, it may be overridden by a subclass; this version returns a plain
        /// TranslatorConfig even when called on a subclass instance.
        /// </summary>
        public virtual object Clone()
        {
            return new TranslatorConfig(this);
        }
        #endregion
    }
}
