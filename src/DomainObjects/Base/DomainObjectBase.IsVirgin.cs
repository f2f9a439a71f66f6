using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Enums;

using BaseInterfaces;

using Localization;

namespace DomainObjects.Base
{    
    /// <summary>
    /// Base for domain objects; only carries the IsVirgin flag that a repository reads to decide
    /// whether an object needs saving again.
    /// </summary>
    public partial class DomainObjectBase : IDomainObjectBase
    {
        #region IObjectBase

        /// <summary>
        /// True, if any property (esp. the id property) has been changed since IsVirgin was set to false. If false, the IRepository knows that the object need not be resaved
        /// </summary>
        public bool IsVirgin { get; set; }
        #endregion
    }
}
