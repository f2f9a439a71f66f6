/*
 * Adds an object-level change event on top of parameter change notifications.
 */
namespace Common.Interfaces.DomainObjects
{
    public interface IAtomicChangeNotificatorObject : IParamChangedNotificatorObject
    {
        event ObjectChangedEventHandler ObjectChangedEvent;
    }
}
