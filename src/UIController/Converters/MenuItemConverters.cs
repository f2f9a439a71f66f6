using System;
using System.Globalization;
using System.Windows.Data;
using BaseInterfaces;

namespace UIController.Converters
{
    /// <summary>
    /// Checks the user menu item whose user type (the parameter) is the current user's.
    /// </summary>
    public class MenuItemUserToBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var user = value as IUser;
            return user != null && parameter != null && user.Type.Equals(parameter);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }

    /// <summary>
    /// Checks the log level menu item whose level name (the parameter) is the current level.
    /// </summary>
    public class MenuItemLoggerLeavelToBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return value != null && parameter != null && value.ToString() == parameter.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }

    /// <summary>
    /// Checks the language menu item whose culture name (the parameter) is the current culture.
    /// </summary>
    public class MenuItemCultureToBool : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            var currentCulture = value as CultureInfo;
            return currentCulture != null && parameter != null && currentCulture.Name == parameter.ToString();
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }
    }
}
