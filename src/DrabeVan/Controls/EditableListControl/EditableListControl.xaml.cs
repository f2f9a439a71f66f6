using System;
using System.Linq;
using GalaSoft.MvvmLight.CommandWpf;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DrabeVan.Controls.NonterminalSymbol;
using System.Collections;
using System.Windows;
using System.ComponentModel;
using System.Collections.ObjectModel;

namespace DrabeVan.Controls.EditableListControl
{
    /// <summary>
    /// Edits a list of plain text entries held as IParam&lt;string&gt;. AddItem expects the bound
    /// list to be both an ObservableCollection&lt;IParam&lt;string&gt;&gt; and an
    /// ISerializableObservableCollection. For any other list type, the casts yield null.
    /// </summary>
    public class EditableListControl : SolverelControl, INotifyPropertyChanged
    {
        #region Dependency Properties

        #region MinNumChar

        /// <summary>
        /// Dependency Property for MinNumChar
        /// </summary>
        public static readonly DependencyProperty MinNumCharProperty = DependencyProperty.Register("MinNumChar", typeof(int), typeof(EditableListControl), 
            new UIPropertyMetadata(1));
        #endregion

        #region MaxNumChar

        /// <summary>
        /// Dependency Property for MaxNumChar 
        /// </summary>
        public static readonly DependencyProperty MaxNumCharProperty = DependencyProperty.Register("MaxNumChar", typeof(int), typeof(EditableListControl), 
            new UIPropertyMetadata(1024));        

        #endregion

        #region MinOccurs

        /// <summary>
        /// Dependency Property for MinOccurs
        /// </summary>
        public static readonly DependencyProperty MinOccursProperty = DependencyProperty.Register("MinOccurs", typeof(int), typeof(EditableListControl), 
            new UIPropertyMetadata(0));       
 
        #endregion

        #region MaxOccurs

        /// <summary>
        /// Dependency Property for MaxOccurs
        /// </summary>
        public static readonly DependencyProperty MaxOccursProperty = DependencyProperty.Register("MaxOccurs", typeof(int), typeof(EditableListControl), 
            new UIPropertyMetadata(50));
        #endregion

        #region ItemsCollection

        /// <summary>
        /// Dependency Property for ItemsCollection
        /// </summary>
        public static readonly DependencyProperty ItemsCollectionProperty = DependencyProperty.Register("ItemsCollection", typeof(IList),  
                                                                                     typeof(EditableListControl), new UIPropertyMetadata());

        #endregion
        
        #endregion

        #region Properties

        /// <summary>
        /// Constructor
        /// </summary>
        public EditableListControl()
        {
            // The style is looked up by key in the application resources. If the key is missing,
            // Style ends up null.
            Style = Application.Current.Resources["EditableListControlStyle"] as Style;
        }


        #region Public properties
        /// <summary>
        /// ItemsCollection
        /// </summary>
        public IList ItemsCollection
        {
            // The property is registered without a default, so the list is null until it is bound.
            get { return (IList)GetValue(ItemsCollectionProperty); }
            set { SetValue(ItemsCollectionProperty, value); }
        }

        /// <summary>
        /// Minimum number of characters in the string
        /// </summary>
        public int MinNumChar
        {
            get { return (int)GetValue(MinNumCharProperty); }
            set { SetValue(MinNumCharProperty, value); }
        }
        /// <summary>
        /// Maximum number of characters in the string
        /// </summary>
        public int MaxNumChar
        {
            get { return (int)GetValue(MaxNumCharProperty); }
            set { SetValue(MaxNumCharProperty, value); }
        }
        /// <summary>
        /// Maximum number of occurrences of the parameter in the list
        /// </summary>
        public int MaxOccurs
        {
            get { return (int)GetValue(MaxOccursProperty); }
            set { SetValue(MaxOccursProperty, value); }
        }
        /// <summary>
        /// Minimum number of occurrences of the parameter in the list
        /// </summary>
        public int MinOccurs
        {
            get { return (int)GetValue(MinOccursProperty); }
            set { SetValue(MinOccursProperty, value); }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Command for Delete button
        /// </summary>
        private RelayCommand<IParam<string>> _deleteItemCommand;

        public RelayCommand<IParam<string>> DeleteItemCommand
        {
            get {return _deleteItemCommand ?? (_deleteItemCommand = new RelayCommand<IParam<string>>(DeleteItem)); }
        }
       

        /// <summary>
        /// Command for Add button
        /// </summary>
        private RelayCommand _addItemCommand;

        public RelayCommand AddItemCommand
        {
            get { return _addItemCommand ?? (_addItemCommand = new RelayCommand(AddItem)); }
        }


        #endregion

        #region Methods

        /// <summary>
        /// Command for delete item
        /// </summary>
        /// <param name="item">parameter of the list</param>
        private void DeleteItem(IParam<string> item)
        {
            // Removes the first element equal to the argument. Nothing else about the control
            // changes.
            ItemsCollection.Remove(item);
        }

        /// <summary>
        /// A field for storing the text of the new item
        /// </summary>
        private string _newItem = string.Empty;

        /// <summary>
        /// Text of the new item
        /// </summary>
        public string NewItem
        {
            get { return _newItem; }
            set
            {
                _newItem = value;
                RaisePropertyChanged("NewItem");
            }
        }

        /// <summary>
        /// Command for add item
        /// </summary>
        private void AddItem()
        {
            // An empty first entry is filled in place instead of a new one being added. This
            // branch does not apply MaxOccurs or MinNumChar; it only requires NewItem to differ
            // from "".
            if (ItemsCollection.Count > 0 && ((ItemsCollection as ObservableCollection<IParam<string>>).First().Value == ""&&NewItem!=""))
            {
                (ItemsCollection as ObservableCollection<IParam<string>>).First().Value = NewItem;
            }
            else if (NewItem != null && ItemsCollection.Count < MaxOccurs && NewItem.Length >= MinNumChar && NewItem != string.Empty)
            {
                (ItemsCollection as ISerializableObservableCollection).AddNewInstance();               
                // AddNewInstance is taken to append its instance at the end. The instance is
                // removed, given its text, and reinserted at the top, so it appears once and
                // already holds the value. Example: [a, b] plus "c" becomes [a, b, new], then [a,
                // b], then [c, a, b].
                var newItem = (ItemsCollection as ObservableCollection<IParam<string>>).Last();
                ItemsCollection.Remove(newItem);
                newItem.Value = NewItem;
                ItemsCollection.Insert(0, newItem);
            }
            else
                return;

            // Reached only after one of the two branches has changed the list.
            NewItem = "";
            // Needs the "newDelay" template part, which is used here without a null check.
            _newDelay.RemoveData();
        }

        #endregion

        #endregion

        #region Implementation of the interface INotifyPropertyChanged

        /// <summary>
        /// Realization of the interface method
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Method to announce about changing properties
        /// </summary>
        /// <param name="propertyName">Property name</param>
        protected void RaisePropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// Template part named "newDelay". It is null before OnApplyTemplate runs or when the
        /// template has no such part.
        /// </summary>
        private AsciiTable _newDelay;

        #region Overrides of FrameworkElement

        /// <summary>
        /// Overrides standard method
        /// </summary>
        public override void OnApplyTemplate()
        {
            base.OnApplyTemplate();
            _newDelay = GetTemplateChild("newDelay") as AsciiTable;
            if (_newDelay != null)
            {
                // Subscribing AddItem to this event lets the text box add an entry, just as the
                // Add button does.
                _newDelay.EnterKayDown += AddItem;
            }

        }
        #endregion
    }
}
