/*
 * Maps a shape value to Visible for Polygon and Collapsed for everything else, for one-way XAML
 * bindings.
 */
namespace VisionControlLibrary.Controls.ROI.Helpers.Converters
{
    using System;
    using System.Windows;
    using System.Windows.Data;
    using Common.Enums;

    public class PolygonShapeTypeToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // A null or non-Shapes value is treated as the enum's zero value.
            Shapes shape = value is Shapes ? (Shapes)value : default(Shapes);
            return shape == Shapes.Polygon ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way bindings are supported.
            throw new NotSupportedException();
        }
    }
}
