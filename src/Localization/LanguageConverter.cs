using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using Managers;

namespace Localization
{
    /// <summary>
    /// Translates a uid for a binding on the language context's Dictionary: each time the
    /// dictionary changes, the bound text is translated again. In a multi binding, a second value
    /// that is a non-empty string is used as the uid instead of the one given here.
    /// </summary>
    public class LanguageConverter : IValueConverter, IMultiValueConverter
    {
        private readonly LanguagesManager _languagesManager;
        private readonly string _uid;
        private readonly string _property;
        private readonly string _defaultValue;

        public LanguageConverter(LanguagesManager languagesManager, string uid, string property = "Text", string defaultValue = null)
        {
            _languagesManager = languagesManager;
            _uid = uid;
            _property = property;
            _defaultValue = defaultValue;
        }

        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return _languagesManager.Translate(_uid, _property, _defaultValue);
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            return Binding.DoNothing;
        }

        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            var uid = values != null && values.Length > 1 ? values[1] as string : null;
            return _languagesManager.Translate(string.IsNullOrEmpty(uid) ? _uid : uid, _property, _defaultValue);
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            return targetTypes.Select(t => Binding.DoNothing).ToArray();
        }
    }
}
