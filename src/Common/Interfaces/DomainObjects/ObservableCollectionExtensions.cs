using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Turns a sequence of domain items into an observable collection for binding.
    /// </summary>
    public static class ObservableCollectionExtensions
    {
        /// <summary>
        /// Copies the items, in order, into a new observable collection.
        /// </summary>
        public static ObservableCollection<T> ToObservableCollection<T>(this IEnumerable<T> source)
        {
            return new ObservableCollection<T>(source);
        }
    }
}
