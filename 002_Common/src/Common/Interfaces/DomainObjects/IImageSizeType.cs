namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Image size of the job model.
    /// </summary>
    public interface IImageSizeType
    {
    }
}
