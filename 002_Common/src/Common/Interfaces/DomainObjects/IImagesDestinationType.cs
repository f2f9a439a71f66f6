namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Images destination of the job model.
    /// </summary>
    public interface IImagesDestinationType
    {
    }
}
