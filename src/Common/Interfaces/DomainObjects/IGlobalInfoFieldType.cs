using Common.Interfaces.Job.Base;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Message field with global information.
    /// </summary>
    public interface IGlobalInfoFieldType : IReferencable
    {
    }
}
