using System;
using System.Collections;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using GalaSoft.MvvmLight.CommandWpf;
using DrabeVan.Controls.UpDownControl;

namespace DrabeVan.Controls.EditableListControl
{

    /// <summary>
    /// Editor for a list of IParam&lt;double&gt; entries. NewItem is a plain property, not a
    /// dependency property, so the control raises PropertyChanged itself to keep the input box
    /// bound to it.
    /// </summary>
    public class EditableDoubleListControl : SolverelControl, INotifyPropertyChanged
    {
        #region Fields

        private double _newItem;

        #endregion

        #region double? MinNumChar / MaxNumChar

        /// <summary>
        /// Definition der MinNumChar.
        /// Abhängigkeitseigenschaft, um mit WPF für das Anbinden von ViewModels verwendbar zu sein.
        /// </summary>
        public static readonly DependencyProperty MinNumCharProperty = DependencyProperty.Register(
            "MinNumChar", typeof(double?), typeof(EditableDoubleListControl), new UIPropertyMetadata(0.0));

        public static readonly DependencyProperty MaxNumCharProperty = DependencyProperty.Register(
    "MaxNumChar", typeof(double?), typeof(EditableDoubleListControl), new UIPropertyMetadata(1024.0));

        /// <summary>
        /// Property der MinNumChar
        /// </summary>
        public double? MinNumChar
        {
            get { return (double?)GetValue(MinNumCharProperty); }
            set { SetValue(MinNumCharProperty, value); }
        }

        /// <summary>
        /// Property der MaxNumChar
        /// </summary>
        public double? MaxNumChar
        {
            get { return (double?)GetValue(MaxNumCharProperty); }
            set { SetValue(MaxNumCharProperty, value); }
        }

        #endregion

        #region minOccurs

        /// <summary>
        /// Definition der MinOccurs.
        /// Abhängigkeitseigenschaft, um mit WPF für das Anbinden von ViewModels verwendbar zu sein.
        /// </summary>
        public static readonly DependencyProperty MinOccursProperty = DependencyProperty.Register(
            "MinOccurs", typeof(int), typeof(EditableDoubleListControl), new UIPropertyMetadata(0));

        /// <summary>
        /// Property der maxOccurs
        /// </summary>
        public int MaxOccurs
        {
            get { return (int)GetValue(MaxOccursProperty); }
            set { SetValue(MaxOccursProperty, value); }
        }

        #endregion

        #region maxOccurs

        /// <summary>
        /// Definition der MaxOccurs.
        /// Abhängigkeitseigenschaft, um mit WPF für das Anbinden von ViewModels verwendbar zu sein.
        /// </summary>
        public static readonly DependencyProperty MaxOccursProperty = DependencyProperty.Register(
            "MaxOccurs", typeof(int), typeof(EditableDoubleListControl), new UIPropertyMetadata(50));

        /// <summary>
        /// Property der minOccurs
        /// </summary>
        public int MinOccurs
        {
            get { return (int)GetValue(MinOccursProperty); }
            set { SetValue(MinOccursProperty, value); }
        }

        #endregion

        #region ICommand MessageCommand

        /// <summary>
        /// Definition der MessageCommand.
        /// Abhängigkeitseigenschaft, um mit WPF für das Anbinden von ViewModels verwendbar zu sein.
        /// </summary>
        public static readonly DependencyProperty MessageCommandProperty = DependencyProperty.Register(
            "MessageCommand", typeof(ICommand), typeof(EditableDoubleListControl), new UIPropertyMetadata(null));

        /// <summary>
        /// Property der MessageCommand
        /// </summary>
        public ICommand MessageCommand
        {
            get { return (ICommand)GetValue(MessageCommandProperty); }
            set { SetValue(MessageCommandProperty, value); }
        }

        #endregion

        #region IList ItemsCollection

        /// <summary>
        /// Definition der ItemsCollection.
        /// Abhängigkeitseigenschaft, um mit WPF für das Anbinden von ViewModels verwendbar zu sein.
        /// </summary>
        public static readonly DependencyProperty ItemsCollectionProperty = DependencyProperty.Register(
            "ItemsCollection", typeof(IList), typeof(EditableDoubleListControl), new UIPropertyMetadata());

        /// <summary>
        /// Property der ItemsCollection
        /// </summary>
        public IList ItemsCollection
        {
            get { return (IList)GetValue(ItemsCollectionProperty); }
            set { SetValue(ItemsCollectionProperty, value); }
        }

        #endregion

        public EditableDoubleListControl()
        {
            // If the application resources hold no "EditableDoubleListControlStyle", Style becomes
            // null.
            Style = Application.Current.Resources["EditableDoubleListControlStyle"] as Style;
        }

        #region AddItemCommand

        private RelayCommand _addItemCommand;

        public RelayCommand AddItemCommand
        {
            // Created once and then reused, so every binding gets the same command instance.
            get { return _addItemCommand ?? (_addItemCommand = new RelayCommand(AddItem)); }
        }

        #endregion

        #region DeleteItemCommand

        private RelayCommand<IParam<double>> _deleteItemCommand;

        public RelayCommand<IParam<double>> DeleteItemCommand
        {
            get { return _deleteItemCommand ?? (_deleteItemCommand = new RelayCommand<IParam<double>>(DeleteItemCommandExecute)); }
        }

        /// <summary>
        /// Handler für das Löschen von Items
        /// </summary>
        /// <param name="item"></param>
        private void DeleteItemCommandExecute(IParam<double> item)
        {
            // Removal only happens while more than MinOccurs entries remain. For example, with
            // MinOccurs 2 and 3 entries one can be removed; at 2 entries the message key is sent
            // instead.
            if (ItemsCollection.Count > MinOccurs)
            {
                ItemsCollection.Remove(item);
            }
            else
            {
                if (MessageCommand != null)
                {
                    MessageCommand.Execute("PopupMessage.MinOccurs");
                }
            }

        }

        #endregion

        #region NewItem

        public double NewItem
        {
            get { return _newItem; }
            set
            {
                _newItem = value;
                RaisePropertyChanged("NewItem");
            }
        }

        #endregion

        /// <summary>
        /// Handler für das Hinzufügen neuer Items zur IList
        /// </summary>
        private void AddItem()
        {
            // With the default MaxOccurs of 50, a 51st value is ignored and no message is sent.
            if (ItemsCollection.Count < MaxOccurs)
            {
                // A lifted comparison against a null MinNumChar yields false, so no value is
                // accepted while MinNumChar is null.
                if (NewItem >= MinNumChar && MinNumChar != null)
                {
                    // ItemsCollection must be both an ISerializableObservableCollection and an
                    // ObservableCollection<IParam<double>>, or one of these casts yields null and
                    // the next call throws.
                    // The collection creates the entry of its own element type. That entry is
                    // appended, then taken off the end and re-inserted below at its final
                    // position.
                    (ItemsCollection as ISerializableObservableCollection).AddNewInstance();
                    var item = (ItemsCollection as ObservableCollection<IParam<double>>).Last();
                    ItemsCollection.Remove(item);
                    item.Value = NewItem;
                    // A zero value goes to the front of the list, and only if the first entry is
                    // not already zero.
                    if (NewItem.Equals(0))
                    {
                        // On this return the new entry has already been removed, so nothing is
                        // added and NewItem keeps its value.
                        if (ItemsCollection.Count > 0 && ((ItemsCollection[0]) as IParam<double>).Value.Equals(0)) return;
                        ItemsCollection.Insert(0, item);
                    }
                    else
                    {
                        ItemsCollection.Add(item);
                    }
                    // Resets the input so the next value starts from zero.
                    NewItem = 0;
                }
            }
        }

        /// <summary>
        /// Eingabe eines Wertes per Return-Taste in die Textbox des Steuerelements.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void TextBoxEnterKey(object sender, KeyEventArgs e)
        {
            if (e.Key == Key.Return)
            {
                AddItem();
            }
        }

        #region INotifyPropertyChanged Members

        public event PropertyChangedEventHandler PropertyChanged;

        private void RaisePropertyChanged(string propertyName)
        {
            // Copying the handler keeps it from turning null between the check and the call.
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }
        #endregion

        #region overrided method

        public override void OnApplyTemplate()
        {
            const string newDelayName = "newDelay";
            // The template part "newDelay" is optional. Without it, pressing Enter does not add
            // values.
            var myDoubleUpDown = GetTemplateChild(newDelayName) as ExplicitUpdateDoubleUpDown;

            if (myDoubleUpDown != null)
            {
                // PreviewKeyDown tunnels, so Enter reaches AddItem before the up-down control
                // handles the key itself.
                myDoubleUpDown.PreviewKeyDown += TextBoxEnterKey;
            }
        }


        #endregion overrided method

    }
}
