using System;

namespace Common.Attributes
{
    /// <summary>
    /// Gives the XPath, relative to the owning element, of the XML node a property stands for.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property, AllowMultiple = false)]
    public sealed class XPathAttribute : Attribute
    {
        public XPathAttribute(string xPath)
        {
            XPath = xPath;
        }

        public string XPath { get; private set; }
    }
}
