namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Size of a result image.
    /// </summary>
    public interface IImageSizeType
    {
    }
}
