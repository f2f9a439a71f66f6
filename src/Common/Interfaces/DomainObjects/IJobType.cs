using BaseInterfaces;
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Job: the tasks it runs.
    /// </summary>
    public interface IJobType : IJobBase
    {
        ISerializableObservableCollection<ITaskType> Tasks { get; }
        object UserProfile { get; set; }
    }
}
