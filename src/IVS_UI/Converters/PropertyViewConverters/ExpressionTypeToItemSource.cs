/*
 * Turns an expression object into an items source by reading one of its properties through
 * reflection, and the converter parameter chooses which property. It works one way only, since
 * ConvertBack throws.
 */
using System;
using System.Linq;
using System.Windows.Data;
using System.Globalization;

namespace IVS_UI.Converters.PropertyViewConverters
{
    public class ExpressionTypeToItemSource : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            Type[] itemInterfaceTypes = value.GetType().GetInterfaces();

            if (itemInterfaceTypes.Any((s => s.Name.ToString(culture) == "IExpressionType")))
            {
                // The parameter "collection" yields the ResultElementTypes value and "combination"
                // yields the Labels value. Any other parameter, or an object without the
                // interface, yields null.
                if ((string)parameter == "collection")
                {
                    return value.GetType().GetProperty("ResultElementTypes").GetValue(value, null);
                }

                if ((string)parameter == "combination")
                {
                    return value.GetType().GetProperty("Labels").GetValue(value, null);
                }
            }

            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
