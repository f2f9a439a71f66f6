/*
 * Decides whether an internal trigger control is enabled from two bound values, an integer key and
 * a collection of parameter sets, reading their Item, Key and State members by reflection. The
 * result is the inverse of the matching set's State, or true when nothing matches.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Data;
using System.Globalization;

namespace IVS_UI.Converters.PropertyViewConverters
{
    public class InternalTriggerEnabledConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // If either input has an unexpected type the control stays enabled.
            if (values[0] is Int32 && values[1] is ICollection)
            {
                foreach (object paramSet in values[1] as ICollection)
                {
                    Type[] itemInterfaceTypes = paramSet.GetType().GetInterfaces();

                    if (itemInterfaceTypes.Any((s => s.Name.ToString(culture) == "IParamSetItem")))
                    {
                        object _item = paramSet.GetType().GetProperty("Item").GetValue(paramSet, null);
                        object _key = _item.GetType().GetProperty("Key").GetValue(_item, null);

                        // Example: key 3 and a set whose Item.Key is 3 with State true gives
                        // false. The first matching set decides, and later sets are not examined.
                        if (_key is Int32 && (Int32)_key == (Int32)values[0])
                        {
                            return (bool)paramSet.GetType().GetProperty("State").GetValue(paramSet, null) ? false : true;
                        }
                    }
                }
            }

            return true;
        }

        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
