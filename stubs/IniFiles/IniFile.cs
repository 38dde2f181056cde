// Replacement for the library Gajatko.IniFiles: only the members evbelor calls. Reading and
// writing is handed on to the ini-parser package (IniParser).
using System;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using IniParser.Model;
using IniParser.Parser;

namespace Gajatko.IniFiles
{
    public static class IniFileSettings
    {
        /// <summary>
        /// When true, text after ';' in a value line is a comment; when false only lines starting
        /// with ';' are comments and a ';' inside a value is part of the value.
        /// </summary>
        public static bool AllowInlineComments = true;
    }

    /// <summary>
    /// An INI file: a header (comment lines at the very top) and sections, kept in order.
    /// </summary>
    public class IniFile
    {
        private readonly IniData _data;
        private string _spacer = "";

        public IniFile()
            : this(new IniDataCaseInsensitive())
        {
        }

        private IniFile(IniData data)
        {
            _data = data;
        }

        public string Header { get; set; }

        public IniFileSection this[string sectionName]
        {
            get
            {
                if (!_data.Sections.ContainsSection(sectionName))
                    _data.Sections.AddSection(sectionName);
                return new IniFileSection(_data.Sections.GetSectionData(sectionName));
            }
        }

        public static IniFile FromFile(string path)
        {
            IniDataParser parser = new IniDataParser();
            parser.Configuration.CaseInsensitive = true;
            parser.Configuration.SkipInvalidLines = true;
            parser.Configuration.AllowDuplicateKeys = true;
            parser.Configuration.OverrideDuplicateKeys = true;
            parser.Configuration.AllowDuplicateSections = true;
            // The default pattern only matches lines starting with ';'.
            if (IniFileSettings.AllowInlineComments)
                parser.Configuration.CommentRegex = new Regex(";(.*)");

            IniFile file = new IniFile(parser.Parse(File.ReadAllText(path)));
            // The parser gives the comments above the first section to that section: they are the header.
            SectionData first = file._data.Sections.FirstOrDefault();
            if (first != null && first.Comments.Count > 0)
            {
                file.Header = String.Join("\r\n", first.Comments);
                first.Comments.Clear();
            }
            return file;
        }

        public string[] GetSectionNames()
        {
            return _data.Sections.Select(s => s.SectionName).ToArray();
        }

        /// <summary>
        /// Sets the layout of key lines for Save: "key = value" when spaced, otherwise "key=value".
        /// </summary>
        public void Format(bool spaced)
        {
            _spacer = spaced ? " " : "";
        }

        public void Save(string path)
        {
            _data.Configuration.AssigmentSpacer = _spacer;
            _data.Configuration.NewLineStr = "\r\n";
            string header = "";
            if (!String.IsNullOrEmpty(Header))
                header = String.Concat(IniFileSection.SplitLines(Header).Select(l => ";" + l + "\r\n")) + "\r\n";
            File.WriteAllText(path, header + _data.ToString());
        }
    }

    /// <summary>
    /// A section of an IniFile: its keys in order and the comment written above its name.
    /// </summary>
    public class IniFileSection
    {
        private readonly SectionData _section;

        internal IniFileSection(SectionData section)
        {
            _section = section;
        }

        internal static string[] SplitLines(string text)
        {
            return text.Replace("\r\n", "\n").Split('\n');
        }

        public string this[string key]
        {
            get { return _section.Keys.ContainsKey(key) ? _section.Keys[key] : null; }
            set { _section.Keys[key] = value; }
        }

        public string Comment
        {
            get { return String.Join("\r\n", _section.Comments); }
            set
            {
                _section.Comments.Clear();
                if (!String.IsNullOrEmpty(value))
                    _section.Comments.AddRange(SplitLines(value));
            }
        }

        public string[] GetKeys()
        {
            return _section.Keys.Select(k => k.KeyName).ToArray();
        }

        public void DeleteKey(string key)
        {
            _section.Keys.RemoveKey(key);
        }
    }
}
