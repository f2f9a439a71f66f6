using System.Xml.Schema;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;

namespace Managers
{
    /// <summary>
    /// Information needed to edit a domain object.
    /// </summary>
    public class DomainObjectEditingInfo<T> : IDomainObjectEditingInfo<T>
    {
        /// <summary>
        /// Edited domain object.
        /// </summary>
        public T DomainObject { get; internal set; }

        /// <summary>
        /// General rules manager.
        /// </summary>
        internal IGeneralRulesManager GeneralRulesManager { get; set; }

        /// <summary>
        /// Schema of the domain object.
        /// </summary>
        public XmlSchema Schema { get; set; }
    }
}
