/*
 * Chooses a square task-button size so that a given number of buttons fits the available width.
 * The size steps down from 80 in steps of 2 and stops at 40.
 */
using System;
using System.Windows.Data;

namespace IVS_UI.Converters
{
    public class TaskButtonSizeConverter : IMultiValueConverter
    {
        #region IMultiValueConverter Members

        private const double MIN = 40;
        private const double MAX = 80;
        private const int MARGIN = 16;

        public object Convert(object[] values, Type targetType, object parameter,
                              System.Globalization.CultureInfo culture)
        {
            var availableWidth = (double)values[0];
            var currentSize = MAX;
            // Each button takes its size plus the 16 margin. For width 500 and 6 buttons: size 68
            // needs 504, which is too wide; 66 needs 492, so 66 is returned. Since 80 − 40 is
            // even, the loop lands exactly on MIN.
            while ((MARGIN + currentSize) * (int)values[1] > availableWidth && currentSize != MIN)
            {
                currentSize -= 2;
            }

            return currentSize;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter,
                                    System.Globalization.CultureInfo culture)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
