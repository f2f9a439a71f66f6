/*
 * Change callback stating whether a new image or result is needed.
 */
namespace Common.Interfaces.DomainObjects
{
    public delegate void ObjectChangedEventHandler(bool needAcquireImage, bool needGetResult);
}
