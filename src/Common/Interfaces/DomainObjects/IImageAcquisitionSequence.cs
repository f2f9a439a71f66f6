namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Sequence of image acquisitions.
    /// </summary>
    public interface IImageAcquisitionSequence
    {
    }
}
