/*
 * Holds absolute and percentage statistic values twice, once overall and once for a window;
 * percentages are plain double parameters, while absolute values have their own type.
 */
using Common.Helpers;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Values of a statistic entry.
    /// </summary>
    public interface IStatisticValuesType
    {
        ISerializableObservableCollection<IAbsoluteValueType> AbsoluteValues { get; }
        ISerializableObservableCollection<IParam<double>> PercentageValues { get; }
        ISerializableObservableCollection<IAbsoluteValueType> WindowAbsoluteValues { get; }
        ISerializableObservableCollection<IParam<double>> WindowPercentageValues { get; }
    }
}
