namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Images dispatcher of the job model.
    /// </summary>
    public interface IImagesDispatcherType
    {
    }
}
