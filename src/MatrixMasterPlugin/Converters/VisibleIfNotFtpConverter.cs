using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;

namespace MatrixMasterPlugin.Converters
{
    internal class VisibleIfNotFtpConverter : IValueConverter
    {
        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value produced by the binding source.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A null value counts as not FTP: visible normally and collapsed for "opposite".
            if (value == null)
            {
                return (String) parameter == "opposite" ? Visibility.Collapsed : Visibility.Visible;
            }
            Type[] interfaces = value.GetType().GetInterfaces();
            // The parameter "opposite" inverts the result and shows the element only for FTP
            // client channels.
            if (parameter != null && (String)parameter == "opposite")
            {
                return interfaces.Any(s => s.Name.ToString() == "IFtpClientChannelType") ? Visibility.Visible : Visibility.Collapsed;
            }
            // Any other parameter, including null, hides the element for FTP client channels and
            // shows it otherwise.
            return interfaces.Any(s => s.Name.ToString() == "IFtpClientChannelType") ? Visibility.Collapsed : Visibility.Visible;
        }

        /// <summary>
        /// Converts a value.
        /// </summary>
        /// <param name="value">The value that is produced by the binding target.</param>
        /// <param name="targetType">The type to convert to.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value. If the method returns null, the valid null value is used.
        /// </returns>
        /// <exception cref="System.NotSupportedException"></exception>
        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
