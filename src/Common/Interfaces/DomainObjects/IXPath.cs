/*
 * Exposes the XPath string locating a node in the data model.
 */
using System;
using System.Xml.XPath;

namespace Common.Interfaces.DomainObjects
{
    public interface IXPath
    {
        String XPath { get; }
    }
}
