namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Image acquisition sequence of the job model.
    /// </summary>
    public interface IImageAcquisitionSequence
    {
    }
}
