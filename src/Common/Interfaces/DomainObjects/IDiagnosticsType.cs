using BaseInterfaces;
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Diagnostics table read from the device.
    /// </summary>
    public interface IDiagnosticsType : IDiagnosticsTableBase
    {
        ISerializableObservableCollection<IDiagnosticEntryType> DiagnosticsEntry { get; }
    }
}
