namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Image acquisition sequence item of the job model.
    /// </summary>
    public interface IImageAcquisitionSequenceItem
    {
    }
}
