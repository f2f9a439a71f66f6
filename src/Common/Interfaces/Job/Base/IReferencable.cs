using BaseInterfaces;
using Common.Interfaces.DomainObjects;

namespace Common.Interfaces.Job.Base
{
    /// <summary>
    /// Element that refers to another element by key.
    /// </summary>
    public interface IReferencable
    {
        int RefKey { get; set; }
        bool IsCompatible(IDomainObjectBase item);
        void SetReferencedItem(IDomainObject referencedItem);
    }
}
