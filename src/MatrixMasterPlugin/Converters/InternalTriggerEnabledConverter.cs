using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace MatrixMasterPlugin.Converters
{
    /// <summary>
    /// Returns the inverse of the State of the parameter-set item whose key equals values[0], so a
    /// set item disables the control bound here.
    /// </summary>
    public class InternalTriggerEnabledConverter : IMultiValueConverter
    {
        /// <summary>
        /// Converts source values to a value for the binding target. The data binding engine calls this method when it propagates the values from source bindings to the binding target.
        /// </summary>
        /// <param name="values">The array of values that the source bindings in the <see cref="T:System.Windows.Data.MultiBinding"/> produces. The value <see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the source binding has no value to provide for conversion.</param>
        /// <param name="targetType">The type of the binding target property.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// A converted value.If the method returns null, the valid null value is used.A return value of <see cref="T:System.Windows.DependencyProperty"/>.<see cref="F:System.Windows.DependencyProperty.UnsetValue"/> indicates that the converter did not produce a value, and that the binding will use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> if it is available, or else will use the default value.A return value of <see cref="T:System.Windows.Data.Binding"/>.<see cref="F:System.Windows.Data.Binding.DoNothing"/> indicates that the binding does not transfer the value or use the <see cref="P:System.Windows.Data.BindingBase.FallbackValue"/> or the default value.
        /// </returns>
        public object Convert(object[] values, Type targetType, object parameter, CultureInfo culture)
        {
            // Unset or unexpected inputs default to enabled.
            if (values[0] is int && values[1] is ICollection)
            {
                foreach (var obj in values[1] as ICollection)
                {
                    var interfaces = obj.GetType().GetInterfaces();
                    // Reflection by member name: the item needs State and Item, and Item needs
                    // Key; a missing member throws instead of being skipped.
                    if (interfaces.Any(s => s.Name.ToString(culture) == "IParamSetItem"))
                    {
                        var entry = obj.GetType().GetProperty("Item").GetValue(obj, null);

                        object key = entry.GetType().GetProperty("Key").GetValue(entry, null);
                        // Only the first item with a matching int key counts; later duplicates of
                        // that key are never read.
                        if (key is int && (int)key == (int)values[0])
                        {
                            // Example: with key 4 and item 4 in State true, this returns false and
                            // the control is disabled.
                            return !(bool)obj.GetType().GetProperty("State").GetValue(obj, null);
                        }
                    }
                }
            }
            // Without a matching item the control stays enabled.
            return true;
        }

        /// <summary>
        /// Converts a binding target value to the source binding values.
        /// </summary>
        /// <param name="value">The value that the binding target produces.</param>
        /// <param name="targetTypes">The array of types to convert to. The array length indicates the number and types of values that are suggested for the method to return.</param>
        /// <param name="parameter">The converter parameter to use.</param>
        /// <param name="culture">The culture to use in the converter.</param>
        /// <returns>
        /// An array of values that have been converted from the target value back to the source values.
        /// </returns>
        /// <exception cref="System.NotImplementedException"></exception>
        public object[] ConvertBack(object value, Type[] targetTypes, object parameter, CultureInfo culture)
        {
            throw new NotImplementedException();
        }
    }
}
