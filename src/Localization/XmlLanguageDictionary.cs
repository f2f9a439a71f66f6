using System;
using System.Collections.Generic;
using System.IO;
using System.Xml;
using Common.Interfaces;

namespace Localization
{
    /// <summary>
    /// Language dictionary read from an XML file or stream of the form
    /// <c>&lt;Dictionary Culture="en-US"&gt;&lt;Value Id="MainMenu.File" Text="File" /&gt;&lt;/Dictionary&gt;</c>:
    /// each Value element is one entry, its Id attribute the uid and every other attribute a named
    /// value (Text, ToolTip ...). The file is read on first use.
    /// </summary>
    public class XmlLanguageDictionary : ILanguageDictionary
    {
        private const string VALUE_ELEMENT = "Value";
        private const string ID_ATTRIBUTE = "Id";

        private readonly string _path;
        private Stream _stream;
        private Dictionary<string, Dictionary<string, string>> _entries;

        public XmlLanguageDictionary(string path)
        {
            _path = path;
        }

        public XmlLanguageDictionary(Stream stream)
        {
            _stream = stream;
        }

        public bool TryGetValue(string uid, string property, out string value)
        {
            value = null;
            Dictionary<string, string> entry;
            if (uid == null || !Entries.TryGetValue(uid, out entry))
            {
                return false;
            }
            return entry.TryGetValue(property ?? "Text", out value);
        }

        private Dictionary<string, Dictionary<string, string>> Entries
        {
            get
            {
                if (_entries == null)
                {
                    _entries = load();
                }
                return _entries;
            }
        }

        /// <summary>
        /// A file that does not exist gives an empty dictionary, so a culture without its file
        /// falls back to the default culture's texts.
        /// </summary>
        private Dictionary<string, Dictionary<string, string>> load()
        {
            var entries = new Dictionary<string, Dictionary<string, string>>(StringComparer.Ordinal);
            var document = new XmlDocument { XmlResolver = null };
            if (_stream != null)
            {
                document.Load(_stream);
                _stream = null;
            }
            else if (_path != null && File.Exists(_path))
            {
                document.Load(_path);
            }
            else
            {
                return entries;
            }

            foreach (XmlElement valueElement in document.GetElementsByTagName(VALUE_ELEMENT))
            {
                string id = valueElement.GetAttribute(ID_ATTRIBUTE);
                if (string.IsNullOrEmpty(id))
                {
                    continue;
                }
                var values = new Dictionary<string, string>(StringComparer.Ordinal);
                foreach (XmlAttribute attribute in valueElement.Attributes)
                {
                    if (attribute.Name != ID_ATTRIBUTE)
                    {
                        values[attribute.Name] = attribute.Value;
                    }
                }
                entries[id] = values;
            }
            return entries;
        }
    }
}
