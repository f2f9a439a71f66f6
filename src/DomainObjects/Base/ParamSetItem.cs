/*
 * Wraps a key/value pair as a checkable, showable list entry for data binding. Setting State
 * reports the pair's string value through the checked or unchecked event, then raises a change
 * notification. ItemVisiblity only raises its own notification.
 */
using System.Collections.Generic;
using System.Windows;
using Common.Interfaces.DomainObjects;
using DomainObjects.Helpers;
using UIController.Helpers;

namespace DomainObjects.Base
{
    internal class ParamSetItem : NotifyPropertyChangedBase, IParamSetItem
    {
        #region Properties

        private bool _state;
        private Visibility _itemVisiblity;

        #endregion Properties

        #region Constructors and Destructors

        public ParamSetItem(bool state, KeyValuePair<int, string> item)
        {
            // No handler can be attached yet, so this assignment raises no checked or unchecked
            // event, and Item is still default here.
            State = state;
            Item = item;
            ItemVisiblity = Visibility.Visible;
        }

        #endregion Constructors and Destructors

        #region Public Events

        public event StringArgEventHandler SetItemChecked;

        public event StringArgEventHandler SetItemUnchecked;

        #endregion Public Events

        #region Public Properties

        public bool State
        {
            get { return _state; }

            set
            {
                _state = value;
                // Runs on every assignment, even an unchanged one, so setting true twice fires
                // SetItemChecked twice; handlers already see the new value in _state.
                if (value && SetItemChecked != null) SetItemChecked(Item.Value);
                if (!value && SetItemUnchecked != null) SetItemUnchecked(Item.Value);
                RaisePropertyChanged("State");
            }
        }

        public Visibility ItemVisiblity
        {
            get { return _itemVisiblity; }
            set
            {
                _itemVisiblity = value;
                RaisePropertyChanged("ItemVisiblity");
            }
        }

        public KeyValuePair<int, string> Item { get; set; } 
        #endregion Public Properties
    }
}
