using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Dispatcher of the images to their destinations.
    /// </summary>
    public interface IImagesDispatcherType
    {
        ISerializableObservableCollection< IImagesDestinationType> ImagesDestination { get; }
        bool IfInternalRAMBufferPresent();
    }
}
