using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Item of an image acquisition sequence.
    /// </summary>
    public interface IImageAcquisitionSequenceItem : IReferencable
    {
    }
}
