using System;
using System.Collections;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace MatrixMasterPlugin.Converters
{
    /// <summary>
    /// Enables an internal trigger option only while no other active item holds it: values[0] is
    /// the option's own key and values[1] the collection of parameter-set items.
    /// </summary>
    public class PhaseOffInternalTriggerEnabledConverter : IMultiValueConverter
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
            // Any other input shape, including DependencyProperty.UnsetValue during binding setup,
            // leaves the option enabled.
            if (values[0] is int && values[1] is ICollection)
            {
                foreach (var obj in values[1] as ICollection)
                {
                    var interfaces = obj.GetType().GetInterfaces();
                    // Members are read by reflection and by name, so each IParamSetItem must
                    // expose a bool State and an Item that has a Key property, or the call throws.
                    if (interfaces.Any(s => s.Name.ToString(culture) == "IParamSetItem"))
                    {
                        bool state = (bool)obj.GetType().GetProperty("State").GetValue(obj, null);

                        var entry = obj.GetType().GetProperty("Item").GetValue(obj, null);

                        // Keys that are not int are skipped rather than compared.
                        object key = entry.GetType().GetProperty("Key").GetValue(entry, null);
                        // Example: with own key 3 and items {3: on, 5: on}, item 5 is a different
                        // active item, so the result is false; with {3: on, 5: off} it stays true.
                        if (key is int && (int)key != (int)values[0])
                        {
                            if (state) return false;
                        }
                    }
                }
            }
            // An empty collection or no other active item keeps the option enabled.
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
