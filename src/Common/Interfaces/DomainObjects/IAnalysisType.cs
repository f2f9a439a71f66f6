using System;
using System.Collections.Generic;
using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Analysis of a result analysis element and the events it raises.
    /// </summary>
    public interface IAnalysisType : IDomainObject, IChoiceItem
    {
        string AnalysisElementName { get; }
        IEnumerable<IResultCollectionEvent> EventsSet { get; }
        event EventHandler AntypeChanged;
        event EventHandler MatchCodeAcquisitionChanged;
        void ChangeType(Type type);
        void SetMessageKey(int key);
    }
}
