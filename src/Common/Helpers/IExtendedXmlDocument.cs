/*
 * Abstracts the XmlDocument members the domain objects use (loading, whitespace handling, inner
 * XML and element creation by type), plus an IsRuleDocument flag.
 */
using System;
using System.IO;
using System.Xml;

namespace Common.Helpers
{
    public interface IExtendedXmlDocument
    {
        XmlElement DocumentElement { get; }

        bool PreserveWhitespace { get; set; }

        string InnerXml { get; set; }

        void LoadXml(string getString);

        void Load(Stream environmentStream);

        XmlElement CreateElement(string name, Type type);

        bool IsRuleDocument { get; set; }
    }
}
