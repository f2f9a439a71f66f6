using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Reference to an image processing tool by id.
    /// </summary>
    public interface IIdToolReference : IReferencable
    {
    }
}
