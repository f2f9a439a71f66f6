/*
 * Raises ParamChangedEvent with the parameter name and its parent container.
 */
namespace Common.Interfaces.DomainObjects
{
    public interface IParamChangedNotificatorObject
    {
        event ParamChangedEventHandler ParamChangedEvent;
    }
}
