/*
 * Declares the output format of a task as output messages and diagnostic messages, both in
 * collections without setters. Only diagnostic messages get add and remove methods in this
 * interface.
 */
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output data format of a task.
    /// </summary>
    public interface IOutputDataFormatType
    {
        ISerializableObservableCollection<IDiagnosticMessageType> DiagnosticMessages { get; }
        ISerializableObservableCollection<IOutputMessageType> OutputMessages { get; }
        void AddDiagnosticMessage(IDiagnosticMessageType message);
        void RemoveDiagnosticMessage(IDiagnosticMessageType message);
    }
}
