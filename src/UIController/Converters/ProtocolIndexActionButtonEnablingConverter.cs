using Common.Interfaces.DomainObjects;
using System;
using System.Windows;
using System.Windows.Data;

namespace UIController.Converters
{
    internal class ProtocolIndexActionButtonEnablingConverter : IMultiValueConverter
    {
        /// <summary>
        /// Expected values: [0] selected index, [1] index, [2] number of protocols per circle, [3]
        /// the protocol collection, [4] count. Values [0], [1], [2] and [4] are cast to Int32
        /// unchecked once they are known to be set.
        /// </summary>
        public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Disabled when an input is missing, when the selected index is 0, or when index +
            // per-circle <= count. For example, index 0, per-circle 4, count 10 gives 4 <= 10, so
            // the button is disabled.
            if (values[0] == DependencyProperty.UnsetValue || values[0] == null
                || values[1] == DependencyProperty.UnsetValue || values[1] == null
                || values[2] == DependencyProperty.UnsetValue || values[2] == null
                || values[3] == DependencyProperty.UnsetValue || values[3] == null || !(values[3] is Common.Helpers.ISerializableObservableCollection<IProtocolIndexType>)
                || values[4] == DependencyProperty.UnsetValue || values[4] == null
                || (Int32)values[0] == 0  // zero the selected index
                || (Int32)values[1] + (Int32)values[2] <= (Int32)values[4]) //se index + NbProtocolsPercircle <= count
            {
                return false; // Ability to disable the button
            }

            return true; // Enable the button
        }

        /// <summary>
        /// One-way binding only.
        /// </summary>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
