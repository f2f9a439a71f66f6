/*
 * Pass-through converter for one-way bindings: Convert returns its input unchanged and ConvertBack
 * is not supported.
 */
namespace VisionControlLibrary.Controls.ROI.Helpers.Converters
{
    using System;
    using System.Windows.Data;

    class TestConverter : IValueConverter
    {
        #region IValueConverter Members

        public object Convert(object value, Type targetType,
          object parameter, System.Globalization.CultureInfo culture)
        {
            // Returns the bound value as is, so the binding behaves as if no converter were set.
            return value;
        }

        public object ConvertBack(object value, Type targetType, object parameter,
            System.Globalization.CultureInfo culture)
        {
            throw new NotSupportedException();
        }

        #endregion
    }
}
