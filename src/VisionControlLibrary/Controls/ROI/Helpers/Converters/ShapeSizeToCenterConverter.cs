/*
 * Halves a size so a binding can get the centre offset of a shape along one axis; unset or null
 * input gives 0.
 */
using System;
using System.Windows;
using System.Windows.Data;

namespace VisionControlLibrary.Controls.ROI.Helpers.Converters
{
    internal class ShapeSizeToCenterConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType,
            object parameter, System.Globalization.CultureInfo culture)
        {
            // Unset or null input returns 0 instead of failing the binding.
            if (value == DependencyProperty.UnsetValue || value == null)
                return 0d;
            // The value must be a boxed double; for example, 120 gives 60.
            return (double)value / 2;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
