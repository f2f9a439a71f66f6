using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Reference to an output channel.
    /// </summary>
    public interface IOutputChannelReferenceType : IDomainObject, IReferencable
    {
    }
}
