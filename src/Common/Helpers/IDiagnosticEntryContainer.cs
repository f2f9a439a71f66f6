using System.Collections.Generic;
using Common.Interfaces.DomainObjects;

namespace Common.Helpers
{
    /// <summary>
    /// A known diagnostic with the entry the device last reported for it and one row per slave.
    /// </summary>
    public interface IDiagnosticEntryContainer
    {
        IDiagnosticEntryType Item { get; set; }
        IList<object> SlavesInfo { get; }
    }
}
