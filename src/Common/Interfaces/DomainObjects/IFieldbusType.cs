/*
 * Declares the fieldbus channels of a task, listed through AllFieldbuses and changed with
 * bool-returning add and remove calls. A collection-changed event lets listeners follow changes,
 * and a separate bool check takes an untyped selected item.
 */
using System;
using System.Collections.Generic;
using System.Collections.Specialized;
using Common.Enums;

namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Fieldbus channels of a task.
    /// </summary>
    public interface IFieldbusType
    {
        IEnumerable<IFieldbus> AllFieldbuses { get; }
        event EventHandler<NotifyCollectionChangedEventArgs> CollectionChanged;
        bool AddFieldbus(IFieldbus channelType);
        bool IsPossibleToRemove(object selectedItem);
        bool RemoveFieldbus(IFieldbus channelType);
        void SetVisibilityState(VisibilityState visibilityState);
    }
}
