using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Windows.Media;
using BaseInterfaces.Enums;
using Common.Enums;

namespace UIController.Converters
{
    /// <summary>
    /// Menu item text colour from [IsEnabled, IsHighlighted, Background]: grey when disabled,
    /// white when highlighted, else the menu's dark blue.
    /// </summary>
    public class BoolToForeground : IMultiValueConverter
    {
        private static readonly Brush NormalBrush = new SolidColorBrush(Color.FromRgb(36, 60, 92));

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values.Length > 0 && values[0] is bool && !(bool)values[0])
            {
                return Brushes.Gray;
            }
            if (values.Length > 1 && values[1] is bool && (bool)values[1])
            {
                return Brushes.White;
            }
            return NormalBrush;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Picks the image of a selectable toolbar button: SelectedSource when the bound value equals
    /// the parameter, UnselectedSource when it differs, DisabledSource when there is no value. The
    /// sources are image resource keys.
    /// </summary>
    public class SelestedResultIconToolBarConver : IMultiValueConverter
    {
        public string SelectedSource { get; set; }
        public string UnselectedSource { get; set; }
        public string DisabledSource { get; set; }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            string key;
            if (values.Length == 0 || values[0] == null || values[0] == DependencyProperty.UnsetValue)
            {
                key = DisabledSource;
            }
            else
            {
                key = parameter != null && values[0].ToString() == parameter.ToString() ? SelectedSource : UnselectedSource;
            }
            return Application.Current != null ? Application.Current.TryFindResource(key) : null;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Shows an operating mode button only when the mode (the parameter) is among the values the
    /// job's operating mode parameter offers.
    /// </summary>
    public class EnumSourceButtonVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var enumSource = value as IDictionary<int, string>;
            return enumSource != null && parameter != null && enumSource.Values.Contains(parameter.ToString())
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// From [user type, device family]: visible for an expert user, collapsed for the others.
    /// The family only makes the binding re-evaluate when the selected device changes.
    /// </summary>
    public class ExpertUserOrModelToVisibilityConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            return values.Length > 0 && values[0] is UserClassTypesEnum && (UserClassTypesEnum)values[0] == UserClassTypesEnum.InstallerExpert
                ? Visibility.Visible
                : Visibility.Collapsed;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A hidden (Not_visible) domain object or collection is collapsed; the others are visible.
    /// </summary>
    public class VisibilityStateToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is VisibilityState && (VisibilityState)value == VisibilityState.Not_visible ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Visible for true, collapsed for false.
    /// </summary>
    public class BoolToVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? Visibility.Visible : Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Visibility && (Visibility)value == Visibility.Visible;
        }
    }

    /// <summary>
    /// A selected result is drawn above the others.
    /// </summary>
    public class IsSelectedToTopCanvas : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? 1 : 0;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// A good result of the selected tool takes the "SelectedSuccessBrush" resource, the others
    /// "SuccessBrush" (green without an application).
    /// </summary>
    public class IsSelectedToSuccessBrush : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            string key = value is bool && (bool)value ? "SelectedSuccessBrush" : "SuccessBrush";
            var brush = Application.Current != null ? Application.Current.TryFindResource(key) as Brush : null;
            return brush ?? Brushes.Green;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }

    /// <summary>
    /// Collapsed for true, visible for false.
    /// </summary>
    public class BoolToVisibilityOppositeConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is bool && (bool)value ? Visibility.Collapsed : Visibility.Visible;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value is Visibility && (Visibility)value != Visibility.Visible;
        }
    }
}
