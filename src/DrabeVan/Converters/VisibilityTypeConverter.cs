/*
 * Maps a bound VisibilityState to a WPF Visibility: only Not_visible gives Collapsed, while any
 * other value, null or an object of another type gives Visible.
 */
using System;
using System.Globalization;
using System.Windows;
using System.Windows.Data;
using Common.Enums;

namespace DrabeVan.Converters
{
    /// <summary>
    /// Shows an element unless its model object's VisibilityState is Not_visible.
    /// </summary>
    public class VisibilityTypeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is VisibilityState && (VisibilityState)value == VisibilityState.Not_visible
                ? Visibility.Collapsed
                : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            // A write back from the target leaves the source value unchanged.
            return Binding.DoNothing;
        }
    }
}
