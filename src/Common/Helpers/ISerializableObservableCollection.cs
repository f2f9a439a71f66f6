/*
 * Contract for repeatable schema nodes: the non-generic part carries node metadata such as
 * occurrence limits, value range, defaults, reset, image and result needs, and the generic part
 * adds list access and collection change events.
 */
using System.Collections.Generic;
using System.Collections.Specialized;
using BaseInterfaces.Enums;
using Common.Enums;
namespace Common.Helpers
{
    public interface ISerializableObservableCollection : IUserVisibilityItem, System.Collections.IEnumerable
    {
        /// <summary>
        /// Compares through the non-generic interface, so the caller need not know the element
        /// type.
        /// </summary>
        bool EqualsSerializableObservableCollection(ISerializableObservableCollection other);
        decimal MinOccurs { get; }
        decimal MaxOccurs { get; }
        string TranslationId { get; }
        VisibilityState DefaultVisibility { get; }
        List<int> StepButtonNumber { get; }
        double MinValue { get; }
        double MaxValue { get; }
        int VisualTemplate { get; }
        NeedResetEnum NeedReset { get; }
        string DefaultValue { get;}
        NeedAcquireImageEnum NeedAcquireImage { get; }
        NeedGetResultEnum NeedGetResult { get; }
        /// <summary>
        /// Takes no argument, so the implementation must create the new item itself.
        /// </summary>
        void AddNewInstance();
    }

    /// <summary>
    /// Repeatable schema node holding items of one type.
    /// </summary>
    public interface ISerializableObservableCollection<T> : ISerializableObservableCollection, IList<T>, INotifyCollectionChanged
    {
    }
}
