using System.Collections.Generic;
using System.Xml;
using Common.Interfaces.DomainObjects;

namespace DomainObjectsInterfaces.CcrInterfaces
{
    /// <summary>
    /// Rule made of other rules; it reports the params its parts affect from a given node.
    /// </summary>
    public interface IComposedRule
    {
        IList<IParam> GetAffectedParams(XmlElement node);
    }
}
