using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Diagnostic entry of the diagnostics table.
    /// </summary>
    public interface IDiagnosticEntryType
    {
        int AlarmCode { get; }
        ISerializableObservableCollection<ISlaveDiagnosticInfoType> SlaveDiagnosticInfo { get; }
    }
}
