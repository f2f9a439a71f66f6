using System.Collections.ObjectModel;
using Common.Interfaces.DomainObjects;

namespace Common.Interfaces.Job.Base
{
    /// <summary>
    /// Operating-mode element that owns events of the items linked to it.
    /// </summary>
    public interface IParamountChild
    {
        event EventEventHandler EventAdded;
        event EventEventHandler EventRemoved;
        bool AddEvent(object child);
        void AddEvent(IEvent eventItem);
        ObservableCollection<ObservableCollection<IEvent>> GetEventsCollections();
        void RemoveEvent(object child);
        void RemoveEvent(IEvent eventItem);
    }
}
