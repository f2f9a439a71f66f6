/*
 * This control keeps a bound list of code and text pairs in ItemsCollection and lets the user add
 * a pair, with its code picked from CodesDictionary, or remove one. OnApplyTemplate copies
 * CodesDictionary into AllCodesDictionary and builds CodesCollection from the codes that no pair
 * in ItemsCollection uses yet. It then selects the first remaining code and hooks the template
 * part "newDelay" so that pressing Enter there runs AddItem. AddItem puts the new pair at the top
 * and takes its code out of CodesCollection. DeleteItem removes a pair and rebuilds
 * CodesCollection, so the freed code can be picked again.
 */
using System;
using System.Linq;
using GalaSoft.MvvmLight.CommandWpf;
using DrabeVan.Controls.NonterminalSymbol;
using System.Windows;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;

namespace DrabeVan.Controls.EditableListControl
{
    /// <summary>
    /// The class raises its own PropertyChanged because NewKey, NewValue, SelectedCode and
    /// CodesCollection are plain fields, not dependency properties, so bindings in the style only
    /// see their changes through this event.
    /// </summary>
    public class EditableListAimControl : SolverelControl, INotifyPropertyChanged
    {
        #region Dependency Properties

        #region MinNumChar

        /// <summary>
        /// Dependency Property for MinNumChar
        /// </summary>
        public static readonly DependencyProperty MinNumCharProperty = DependencyProperty.Register("MinNumChar", typeof(int), typeof(EditableListAimControl), 
            new UIPropertyMetadata(1));
        #endregion

        #region MaxNumChar

        /// <summary>
        /// Dependency Property for MaxNumChar 
        /// </summary>
        public static readonly DependencyProperty MaxNumCharProperty = DependencyProperty.Register("MaxNumChar", typeof(int), typeof(EditableListAimControl), 
            new UIPropertyMetadata(1024));        

        #endregion

        #region MinOccurs

        /// <summary>
        /// Dependency Property for MinOccurs
        /// </summary>
        public static readonly DependencyProperty MinOccursProperty = DependencyProperty.Register("MinOccurs", typeof(int), typeof(EditableListAimControl), 
            new UIPropertyMetadata(0));       
 
        #endregion

        #region MaxOccurs

        /// <summary>
        /// Dependency Property for MaxOccurs
        /// </summary>
        public static readonly DependencyProperty MaxOccursProperty = DependencyProperty.Register("MaxOccurs", typeof(int), typeof(EditableListAimControl), 
            new UIPropertyMetadata(50));
        #endregion

        #region ItemsCollection

        /// <summary>
        /// Dependency Property for ItemsCollection
        /// </summary>
        public static readonly DependencyProperty ItemsCollectionProperty = DependencyProperty.Register("ItemsCollection", typeof(ObservableCollection<KeyValuePair<int, string>>),
                                                                                     typeof(EditableListAimControl), new UIPropertyMetadata(null));

        #endregion

        #region CodesDictionary

        /// <summary>
        /// Dependency Property for CodesDictionary
        /// </summary>
        public static readonly DependencyProperty CodesDictionaryProperty = DependencyProperty.Register("CodesDictionary", typeof(IDictionary<int, string>),
                                                                                  typeof(EditableListAimControl), new UIPropertyMetadata(null));
        #endregion
        
        #endregion

        #region Properties

        /// <summary>
        /// Constructor
        /// </summary>
        public EditableListAimControl()
        {
            // The look comes from the application resource "EditableListAimControlStyle", and the
            // as-cast leaves Style null if that entry is not a Style.
            Style = Application.Current.Resources["EditableListAimControlStyle"] as Style;
        }


        #region Public properties
        /// <summary>
        /// ItemsCollection
        /// </summary>
        public ObservableCollection<KeyValuePair<int, string>> ItemsCollection
        {
            get { return (ObservableCollection<KeyValuePair<int, string>>)GetValue(ItemsCollectionProperty); }
            set { SetValue(ItemsCollectionProperty, value); }
        }
        /// <summary>
        /// Codes Dictionary
        /// </summary>
        public IDictionary<int, string> CodesDictionary
        {
            get { return (IDictionary<int, string>)GetValue(CodesDictionaryProperty); }
            set { SetValue(CodesDictionaryProperty, value); }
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

        /// <summary>
        /// New key
        /// </summary>
        private int _newKey;
        /// <summary>
        /// This is the code used by the next pair that AddItem creates, and the SelectedCode setter
        /// keeps it in step.
        /// </summary>
        public int NewKey
        {
            get { return _newKey; }
            set
            {
                _newKey = value;
                RaisePropertyChanged("NewKey");
            }
        }

        /// <summary>
        /// New value
        /// </summary>
        private string _newValue = string.Empty;
        public string NewValue
        {
            get { return _newValue; }
            set
            {
                _newValue = value;
                RaisePropertyChanged("NewValue");
            }
        }

        /// <summary>
        /// Selected code-value
        /// </summary>
        private KeyValuePair<int, string> _selectedCode;
        public KeyValuePair<int, string> SelectedCode
        {
            get { return _selectedCode; }
            set
            {
                _selectedCode = value;
                // Selecting a code copies its key into NewKey, so a default pair (key 0, null
                // text) sets NewKey to 0.
                NewKey = value.Key;
                RaisePropertyChanged("SelectedCode");
            }
        }

        /// <summary>
        /// All codes dictionary
        /// </summary>
        private IDictionary<int, string> _allCodesDictionary;
        /// <summary>
        /// This snapshot is taken once in OnApplyTemplate, and DeleteItem only rebuilds the choices
        /// when the deleted key is in it.
        /// </summary>
        public IDictionary<int, string> AllCodesDictionary
        {
            get { return _allCodesDictionary; }
        }

        /// <summary>
        /// Codes collection
        /// </summary>
        private ObservableCollection<KeyValuePair<int, string>> _codesCollection;

        /// <summary>
        /// These are the codes still free to be added, which are the CodesDictionary entries whose
        /// key is not used by any pair in ItemsCollection.
        /// </summary>
        public ObservableCollection<KeyValuePair<int, string>> CodesCollection 
        {
            get { return _codesCollection; }
            set 
            {
                _codesCollection = value;
                RaisePropertyChanged("CodesCollection");
            }
        }
        #endregion

        #region Commands

        /// <summary>
        /// Command for Delete button
        /// </summary>
        private RelayCommand<KeyValuePair<int, string>> _deleteItemCommand;

        public RelayCommand<KeyValuePair<int, string>> DeleteItemCommand
        {
            // The command is created on first access and reused after that, and its parameter is
            // the pair to remove.
            get {return _deleteItemCommand ?? (_deleteItemCommand = new RelayCommand<KeyValuePair<int, string>>(DeleteItem)); }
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
        private void DeleteItem(KeyValuePair<int, string> item)
        {
            ItemsCollection.Remove(item);
            // A deleted pair whose key is not in the snapshot leaves the choices as they are.
            if (_allCodesDictionary.Any(pair => pair.Key == item.Key))
            {
                // Rebuilding from CodesDictionary, rather than re-inserting one code, keeps the
                // choices in the dictionary's enumeration order.
                CodesCollection = new ObservableCollection<KeyValuePair<int, string>>(CodesDictionary);

                // For example, with codes {1, 2, 3} and remaining pairs using 1 and 3, this loop
                // leaves CodesCollection holding only 2.
                foreach (var code in ItemsCollection)
                {
                    if(CodesCollection.Any(it => it.Key == code.Key))
                        CodesCollection.Remove(CodesCollection.First(it => it.Key == code.Key));
                }

                if (CodesCollection.Any())
                {
                    // Selecting the first free code also resets NewKey to it.
                    SelectedCode = CodesCollection.First();
                }
            }
            RaisePropertyChanged("ItemsCollection");
            RaisePropertyChanged("CodesCollection");
        }

        /// <summary>
        /// Command for add item
        /// </summary>
        private void AddItem()
        {
            // A pair is added only when the list holds fewer than MaxOccurs pairs, the text has at
            // least MinNumChar characters and is not empty, and NewKey is still a free code. With
            // the defaults (MaxOccurs 50, MinNumChar 1), a 51st pair or an empty text returns
            // without change.
            if (ItemsCollection.Count < MaxOccurs && NewValue.Length >= MinNumChar && NewValue != string.Empty &&
                CodesCollection.Any(item => item.Key == NewKey))
            {
                var newItem = new KeyValuePair<int, string>(NewKey, NewValue);
                // Inserting at index 0 puts the newest pair first in the list.
                ItemsCollection.Insert(0, newItem);
                if (CodesCollection.Any(code => code.Key == NewKey))
                {
                    // Removing the used code stops the same code from being added twice.
                    CodesCollection.Remove(CodesCollection.First(code => code.Key == NewKey));
                }
            }
            else
                return;

            RaisePropertyChanged("ItemsCollection");
            RaisePropertyChanged("CodesCollection");
            // When no codes remain, SelectedCode and NewKey keep the code just used, so the key
            // check in the guard turns down every later add.
            if (CodesCollection.Any())
            {
                SelectedCode = CodesCollection.First();
            }
            // The text is cleared only after a successful add, so a rejected entry stays in place
            // for the user to correct it.
            NewValue = string.Empty;
            // This call needs the "newDelay" part, which only OnApplyTemplate assigns, so AddItem
            // depends on the template having been applied.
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
            // The event is raised only when at least one listener is attached.
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }
        #endregion

        /// <summary>
        /// This is the template part "newDelay". Its EnterKayDown event runs AddItem, and AddItem
        /// clears it after each add.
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
                // Pressing Enter in the part adds the pair the same way the Add command does.
                _newDelay.EnterKayDown += AddItem;
            }
            // CodesDictionary and ItemsCollection must be set before the template is applied,
            // because both are read here. A null dictionary makes the Dictionary constructor
            // throw.
            _allCodesDictionary = new Dictionary<int, string>(CodesDictionary);
            CodesCollection = new ObservableCollection<KeyValuePair<int, string>>(CodesDictionary);

            // This filter removes each code that an existing pair already uses, the same way
            // DeleteItem does.
            foreach (var item in ItemsCollection)
            {
                if (CodesCollection.Any(it => it.Key == item.Key))
                {
                    CodesCollection.Remove(CodesCollection.First(it => it.Key == item.Key));
                }
            }
                
            if (CodesCollection.Any())
            {
                // The first free code becomes the initial selection, which also sets NewKey.
                SelectedCode = CodesCollection.First();
            }
        }
        #endregion

    }
}
