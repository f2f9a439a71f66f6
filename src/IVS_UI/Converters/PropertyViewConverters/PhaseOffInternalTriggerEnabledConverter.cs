/*
 * Enables a trigger control only when no other parameter set is active. Given an integer key and a
 * collection of parameter sets, it returns false as soon as a set with a different Item.Key has
 * State true. Matching keys, non-integer keys and inputs of the wrong type leave it enabled.
 */
using System;
using System.Collections;
using System.Linq;
using System.Windows.Data;
using System.Globalization;


namespace IVS_UI.Converters.PropertyViewConverters
{
     public class PhaseOffInternalTriggerEnabledConverter : IMultiValueConverter
    {
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            if (values[0] is Int32 && values[1] is ICollection)
            {
                foreach (var paramSet in values[1] as ICollection)
                {
                    Type[] itemInterfaceTypes = paramSet.GetType().GetInterfaces();

                    if (itemInterfaceTypes.Any((s => s.Name.ToString(culture) == "IParamSetItem")))
                    {
                        // State is read from every matching set before the key test, so each such
                        // set needs a boolean State property.
                        var state = (bool) paramSet.GetType().GetProperty("State").GetValue(paramSet, null);
                        var _item = paramSet.GetType().GetProperty("Item").GetValue(paramSet, null);
                        var _key = _item.GetType().GetProperty("Key").GetValue(_item, null);

                        // Example: key 2 with sets keyed 1 (State false) and 3 (State true) gives
                        // false. If only the set keyed 2 is active, the result is true.
                        if(_key is Int32 && (Int32)_key != (Int32)values[0])
                        {
                            if(state)
                                return false;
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
