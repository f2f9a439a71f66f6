using BaseInterfaces;
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Statistics table read from the device.
    /// </summary>
    public interface IStatisticsType : IStatisticsTableBase
    {
        ISerializableObservableCollection<IStatisticEntryType> StatisticsEntry { get; }
    }
}
