/*
 * Holds a chart option with staged editing: ChartOption writes go to a pending copy, and the
 * settings popup's close request either commits or reverts that copy. The getter returns the
 * pending copy, so bound views see uncommitted edits. Item is stored directly and announced at
 * once.
 */
using System;
using System.ComponentModel;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Statistics;

namespace UIController.ViewModels.Popups.UiSettingsViewModel
{
    public class StatisticSettings : IStatisticSettings, IStatisticsDiagnosticsItem, INotifyPropertyChanged
    {
        public StatisticSettings()
        {
            // Subscribing here dereferences the shared settings view model, so it must already
            // exist when this object is built.
            UiSettingsViewModel.Current.RequestClose += CurrentOnRequestClose;
        }

        private void CurrentOnRequestClose(bool isCansel)
        {
            // Cancel with edits restores the pending copy from the committed value; any other
            // close with edits commits it and notifies listeners.
            if (isCansel && _isChanged)
            {
                _copyChartOption = _chartOption;
            }
            else
                if(_isChanged)
                {
                    _chartOption = _copyChartOption;
                    OnPropertyChanged("ChartOption");
                }

            // Cleared so the next close does nothing until another differing value is set.
            _isChanged = false;
        }

        #region Implementation of IStatisticsDiagnosticsItem

        public BaseInterfaces.IStatistic Statistic { get; set; }
        private int _chartOption;
        private int _copyChartOption;
        private IStatisticEntryType _item;
        private bool _isChanged;

        public int ChartOption
        {
            get { return _copyChartOption; }
            set
            {
                // Compared with the committed value, not the previous pending one: committed 2,
                // set 5 then 2 leaves the flag false.
                _isChanged = !_chartOption.Equals(value);
                _copyChartOption = value;
            }
        }

        /// <summary>
        /// Selected statistic type
        /// </summary>
        public IStatisticEntryType Item
        {
            get { return _item; }
            set
            {
                _item = value;
                OnPropertyChanged("Item");
            }
        }
        #endregion

        #region Implementation of INotifyPropertyChanged

        /// <summary>
        /// Occurs when a property value changes.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged;
        #endregion

        /// <summary>
        /// Raises the <see cref="E:PropertyChanged" /> event.
        /// </summary>
        /// <param name="propertyName">Name of the property.</param>
        protected virtual void OnPropertyChanged(string propertyName)
        {
            // Copied to a local so an unsubscribe between check and call cannot leave a null.
            PropertyChangedEventHandler handler = PropertyChanged;
            if (handler != null) handler(this, new PropertyChangedEventArgs(propertyName));
        }
    }
}
