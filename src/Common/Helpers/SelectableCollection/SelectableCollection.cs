/*
 * Keeps a list of selectable items in step with a separate SelectedItems list and raises events
 * when the selection changes. Each inserted item is subscribed to its own SelectionChanged event.
 * The handler calls selectItem or deselectItem, which set IsSelected flags, keep SelectedItems
 * with the newest selection first, and raise PropertyChanged and the collection's
 * SelectionChanged. SelectedItems is watched as well: adding to it selects the added item, and
 * removing from it deselects. selectItem detaches that watcher while it inserts, so the two paths
 * don't keep calling each other. Event handlers live in non-serialized fields that the overridden
 * On… methods raise, and an optional capacity limits how many items the collection holds.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace Common.Helpers.SelectableCollection
{
    /// <summary>
    /// Contract for items held by SelectableCollection: each item exposes its flag and raises
    /// SelectionChanged, which the collection subscribes to on insert and handles to keep
    /// SelectedItems in step.
    /// </summary>
    public interface ISelectable
    {
        /// <summary>
        /// When the args carry AddToSelection, the collection adds the sender to the selection
        /// without clearing the others.
        /// </summary>
        event EventHandler<SelectionChangedEventArgs> SelectionChanged;
        bool IsSelected { get; set; }
    }

    // This one is required for the SelectedItem property
    [Serializable]
    public class SelectableCollection<T> : ObservableCollection<T>, INotifyPropertyChanged
        where T : class, ISelectable
    {
        #region Events

        /// <summary>
        /// Handlers live in NonSerialized fields, so subscribers are left out when the collection
        /// is serialized and the field holds null afterwards.
        /// </summary>
        [NonSerialized]
        private EventHandler _selectionChangedHandler;

        /// <summary>
        /// Raised at the end of every selectItem call, after PropertyChanged for SelectedItem;
        /// deselection alone does not raise it.
        /// </summary>
        public event EventHandler SelectionChanged
        {
            // Lock-free add: it reads the field, builds the combined delegate and swaps it in only
            // if the field still holds the value it read. If another thread changed the field
            // meanwhile, CompareExchange returns that newer value and the loop retries with it.
            add
            {
                EventHandler handler2;
                EventHandler comparand = _selectionChangedHandler;
                do
                {
                    handler2 = comparand;
                    EventHandler handler3 = (EventHandler)Delegate.Combine(handler2, value);
                    comparand = System.Threading.Interlocked.CompareExchange(ref _selectionChangedHandler, handler3, handler2);
                } while ((object)comparand != handler2);
            }
            // Same retry loop as add, but using Delegate.Remove; removing a handler that isn't
            // attached leaves the list unchanged.
            remove 
            {
                EventHandler handler2;
                EventHandler comparand = _selectionChangedHandler;
                do
                {
                    handler2 = comparand;
                    EventHandler handler3 = (EventHandler)Delegate.Remove(handler2, value);
                    comparand = System.Threading.Interlocked.CompareExchange(ref _selectionChangedHandler, handler3, handler2);
                } while ((object)comparand != handler2);
            }
        }
        
        [NonSerialized]
        private NotifyCollectionChangedEventHandler _collectionChangedEventHandler;
        /// <summary>
        /// Overrides the base event so subscribers are kept in _collectionChangedEventHandler,
        /// which the OnCollectionChanged override invokes; the accessors use the same retry loop as
        /// SelectionChanged.
        /// </summary>
        public override event NotifyCollectionChangedEventHandler CollectionChanged 
        { 
            add
            {
                NotifyCollectionChangedEventHandler handler2;
                NotifyCollectionChangedEventHandler comparand = _collectionChangedEventHandler;
                do
                {
                    handler2 = comparand;
                    NotifyCollectionChangedEventHandler handler3 = (NotifyCollectionChangedEventHandler)Delegate.Combine(handler2, value);
                    comparand = System.Threading.Interlocked.CompareExchange(ref _collectionChangedEventHandler, handler3, handler2);
                } while ((object)comparand != handler2);
            }
            remove 
            {
                NotifyCollectionChangedEventHandler handler2;
                NotifyCollectionChangedEventHandler comparand = _collectionChangedEventHandler;
                do
                {
                    handler2 = comparand;
                    NotifyCollectionChangedEventHandler handler3 = (NotifyCollectionChangedEventHandler)Delegate.Remove(handler2, value);
                    comparand = System.Threading.Interlocked.CompareExchange(ref _collectionChangedEventHandler, handler3, handler2);
                } while ((object)comparand != handler2);
            }
        }

        [NonSerialized]
        private PropertyChangedEventHandler _propertyChangedEventHandler;
        /// <summary>
        /// Re-implementing the interface event sends INotifyPropertyChanged subscribers to
        /// _propertyChangedEventHandler. The OnPropertyChanged override raises that field, so base
        /// notifications such as Count also reach these subscribers.
        /// </summary>
        event PropertyChangedEventHandler INotifyPropertyChanged.PropertyChanged 
        { 
            add { _propertyChangedEventHandler = Delegate.Combine(_propertyChangedEventHandler, value) as PropertyChangedEventHandler; }
            remove { _propertyChangedEventHandler = Delegate.Remove(_propertyChangedEventHandler, value) as PropertyChangedEventHandler; }
        }

        [NonSerialized]
        private EventHandler<EventArgs> _clearingItemsHandler;
        /// <summary>
        /// Raised by ClearItems before any item is removed, so handlers can still read the items.
        /// </summary>
        public event EventHandler<EventArgs> Clearing
        {
            add 
            {
                EventHandler<EventArgs> handler2;
                EventHandler<EventArgs> comparand = _clearingItemsHandler;
                do
                {
                    handler2 = comparand;
                    EventHandler<EventArgs> handler3 = (EventHandler<EventArgs>)System.Delegate.Combine(handler2, value);
                    comparand = System.Threading.Interlocked.CompareExchange(ref _clearingItemsHandler, handler3, handler2);
                } while ((object)comparand != handler2);
            }
            remove 
            {
                EventHandler<EventArgs> handler2;
                EventHandler<EventArgs> comparand = _clearingItemsHandler;
                do
                {
                    handler2 = comparand;
                    EventHandler<EventArgs> handler3 = (EventHandler<EventArgs>)System.Delegate.Remove(handler2, value);
                    comparand = System.Threading.Interlocked.CompareExchange(ref _clearingItemsHandler, handler3, handler2);
                } while ((object)comparand != handler2);
            }
        }

        #endregion Events

        #region Fields

        /// <summary>
        /// Largest Count that InsertItem allows; UInt32.MaxValue is above any int Count, so the
        /// default never blocks an insert.
        /// </summary>
        private readonly uint _capacity;
        private IEnumerator<ISelectable> _enumerator;

        #endregion Fields

        #region Constructors

        public SelectableCollection()
        {
            _capacity = UInt32.MaxValue;
        }

        public SelectableCollection(uint capacity = UInt32.MaxValue)
        {
            _capacity = capacity;
        }

        /// <summary>
        /// Capacity is set before copying, so the limit applies to the copied items: with capacity
        /// 2 and three non-null items, the third Add throws IndexOutOfRangeException. Null elements
        /// are skipped by InsertItem.
        /// </summary>
        public SelectableCollection(IEnumerable<T> enumerable, uint capacity = UInt32.MaxValue)
        {
            if (enumerable == null)
                throw new ArgumentNullException("enumerable");
            _capacity = capacity;
            foreach (var x in enumerable)
            {
                Add(x);
            }
        }

        #endregion Constructors

        #region Properties

        /// <summary>
        /// Read-only indexer that hides the base one: an index at or above Count returns null
        /// instead of throwing, while a negative index reaches the base indexer.
        /// </summary>
        public T this[int index]
        {
            get
            {
                if (index < Count)
                {
                    return base[index];
                }
                return null;
            }
        }

        private T _selectedItem;

        public T SelectedItem
        {
            // Scans the items and returns the first one with IsSelected set, in collection order,
            // or null; the getter never reads _selectedItem.
            get { return (from i in this where i.IsSelected == true select i).FirstOrDefault(); }
            set
            {
                // Compares against the backing field, which only this setter and deselectItem
                // change, not against the getter's result.
                if (_selectedItem == value)
                {
                    return;
                }
                if (value == null)
                {
                    // Null clears the selection by deselecting the item stored before.
                    deselectItem(_selectedItem);
                }
                else
                {
                    selectItem(value);
                }
                _selectedItem = value;
                OnPropertyChanged(new PropertyChangedEventArgs("SelectedItem"));
            }
        }

        private ObservableCollection<T> _selectedItems;

        public ObservableCollection<T> SelectedItems
        {
            get { return _selectedItems; }
            set
            {
                if (_selectedItems == value)
                {
                    return;
                }
                _selectedItems = value;
                if (_selectedItems != null)
                {
                    // Watching the new collection makes later adds to it select items and removes
                    // from it deselect them.
                    _selectedItems.CollectionChanged += onSelectedItemsCollectionChanged;
                    // Copies to a list first, because selectItem clears and inserts into this same
                    // collection during the loop, which would break a live enumeration.
                    selectItems(_selectedItems.ToList());
                }
                OnPropertyChanged(new PropertyChangedEventArgs("SelectedItems"));
            }
        }

        #endregion

        #region Methods

        protected virtual void OnClearing(EventArgs e)
        {
            if (_clearingItemsHandler != null)
                _clearingItemsHandler(this, e);
        }


        protected override void ClearItems()
        {
            // Clearing fires first; then each item is unsubscribed and SelectedItems is emptied,
            // before the base clear raises Reset. The items' IsSelected flags are left as they
            // are.
            OnClearing(EventArgs.Empty);
            foreach (var item in Items)
                item.SelectionChanged -= onRoiControlSelectionChanged;
            if (SelectedItems != null)
                SelectedItems.Clear();
            base.ClearItems();
        }

        public void SelectNext()
        {

        }

        protected override void InsertItem(int index, T item)
        {
            if (item == null)
                return;
            // Count is widened to long for the comparison with the uint cap: with capacity 3 a
            // fourth insert throws, and with capacity 0 the first one does.
            if (Count == (long) _capacity)
            {
                throw new IndexOutOfRangeException("Collection is Full.");
            }
            // The item is subscribed only after the base insert, so CollectionChanged fires before
            // its selection events are watched; a null item is ignored without any event.
            base.InsertItem(index, item);
            item.SelectionChanged += onRoiControlSelectionChanged;
        }

        protected override void RemoveItem(int index)
        {
            // Dropping the item from SelectedItems first triggers
            // onSelectedItemsCollectionChanged, which deselects it while the item is still
            // subscribed; only then is the handler detached and the item removed.
            var removed = this[index];
            if (SelectedItems != null)
                SelectedItems.Remove(removed);
            removed.SelectionChanged -= onRoiControlSelectionChanged;
            base.RemoveItem(index);
        }

        public void RemoveSelectedItem()
        {
            // Removes the first selected item found by the SelectedItem getter.
            Remove(SelectedItem);
        }

        public void RemoveSelectedItems()
        {
            if (SelectedItems == null || SelectedItems.Count == 0)
            {
                return;
            }
            // Each pass takes the first entry of a fresh enumerator, since every removal changes
            // SelectedItems. Remove on this collection also drops the item from SelectedItems
            // through RemoveItem, and items not in this collection are dropped directly. Example:
            // with SelectedItems [A, B] and only A here, pass one removes A, pass two drops B and
            // pass three finds nothing.
            var selectedItemsenumerator = SelectedItems.GetEnumerator();
            while (selectedItemsenumerator.MoveNext())
            {
                var current = selectedItemsenumerator.Current;
                if (!Remove(current))
                    SelectedItems.Remove(current);
                selectedItemsenumerator = SelectedItems.GetEnumerator();
            }
        }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Raises only the stored handlers; the base implementation is not called.
            NotifyCollectionChangedEventHandler colChanged = _collectionChangedEventHandler;
            if (colChanged != null)
            {
                colChanged(this, e);
            }
        }
        protected override void OnPropertyChanged(PropertyChangedEventArgs e)
        {
            PropertyChangedEventHandler eh = _propertyChangedEventHandler;
            if (eh != null)
            {
                eh(this, e);
            }
        }

        private void onSelectedItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            switch (e.Action)
            {
                // Only the last added item is selected. Because deselectOther is on, selectItem
                // then clears SelectedItems and reinserts that item at the front. Replace, Move
                // and Reset are ignored.
                case NotifyCollectionChangedAction.Add:
                    selectItem((T)e.NewItems[e.NewItems.Count - 1]);
                    break;
                case NotifyCollectionChangedAction.Remove:
                    deselectItems(e.OldItems);
                    break;
            }
            _enumerator = GetEnumerator();
        }

        private void selectItems(IList<T> items)
        {
            foreach (var item in items)
            {
                selectItem(item);
            }
        }

        /// <summary>
        /// deselectOther clears IsSelected on every other item and empties SelectedItems.
        /// addToCollection moves the item to index 0 of SelectedItems and creates that collection
        /// if needed. The item need not be in this collection.
        /// </summary>
        private void selectItem(T item, bool deselectOther = true, bool addToCollection = true)
        {
            item.IsSelected = true;

            if (deselectOther)
            {
                foreach (T tool in Items)
                {
                    var roi = (ISelectable)tool;
                    if (roi == item)
                    {
                        continue;
                    }

                    roi.IsSelected = false;
                }
                if (SelectedItems != null)
                {
                    SelectedItems.Clear();
                }
            }

            if (addToCollection)
            {
                if (SelectedItems == null)
                {
                    SelectedItems = new ObservableCollection<T>();
                }
                // The watcher is detached while inserting; otherwise the Add would call selectItem
                // again for the same item and recurse without end.
                SelectedItems.CollectionChanged -= onSelectedItemsCollectionChanged;
                // Removing an existing entry first keeps the item listed once: when others are
                // kept (deselectOther false), selecting B in [A, B] gives [B, A].
                if (SelectedItems.Contains(item))
                {
                    SelectedItems.Remove(item);
                }
                SelectedItems.Insert(0, item);
                SelectedItems.CollectionChanged += onSelectedItemsCollectionChanged;
            }

            OnPropertyChanged(new PropertyChangedEventArgs("SelectedItem"));
            if (_selectionChangedHandler != null)
                _selectionChangedHandler(this, EventArgs.Empty);
        }

        private void deselectItems(System.Collections.IList items)
        {
            foreach (var item in items)
            {
                deselectItem((T)item);
            }
        }

        /// <summary>
        /// Works in two steps: if the flag is set, it is only cleared. The bookkeeping runs when
        /// the flag is already false, as when an item has turned itself off and reports it.
        /// </summary>
        private void deselectItem(T item)
        {
            if (item.IsSelected)
            {
                item.IsSelected = false;
            }
            else
            {
                if (_selectedItem == item)
                {
                    _selectedItem = default(T);
                    OnPropertyChanged(new PropertyChangedEventArgs("SelectedItem"));
                }
                if (SelectedItems != null && SelectedItems.Contains(item))
                {
                    // This Remove re-enters through onSelectedItemsCollectionChanged into
                    // deselectItem for the same item, which then finds nothing left to change and
                    // stops.
                    SelectedItems.Remove(item);
                }
            }
        }

        /// <summary>
        /// Routes an item's own event. AddToSelection adds the sender without clearing others, so
        /// [A] plus B gives [B, A]. Otherwise a selected sender becomes the only selection and an
        /// unselected one is deselected. Senders that aren't T are ignored.
        /// </summary>
        private void onRoiControlSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            var sel = sender as T;

            if (sel == null) return;
            if (e.AddToSelection)
            {
                selectItem(sel, false);
            }
            else
            {
                if (!sel.IsSelected)
                {
                    deselectItem(sel);
                }
                else
                {
                    selectItem(sel);
                }
            }
        }
        #endregion Methods
    }

    /// <summary>
    /// Carries whether the sender should join the current selection; the default false makes a
    /// selected sender the only selection.
    /// </summary>
    public class SelectionChangedEventArgs : EventArgs
    {
        public SelectionChangedEventArgs(bool addToSelection = false)
        {
            AddToSelection = addToSelection;
        }
        public bool AddToSelection { get; set; }
    }
}
