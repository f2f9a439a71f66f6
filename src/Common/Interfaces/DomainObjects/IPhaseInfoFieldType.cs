using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Message field with reading-phase information.
    /// </summary>
    public interface IPhaseInfoFieldType : IReferencable
    {
    }
}
