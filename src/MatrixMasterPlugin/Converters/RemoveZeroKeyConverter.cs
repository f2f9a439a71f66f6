using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;
using BaseInterfaces;

namespace MatrixMasterPlugin.Converters
{
    public class RemoveZeroKeyConverter : IMultiValueConverter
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
            // values[1] is the owning object and values[0] its int key; without an owner no key is
            // shown.
            if (values[1] == null)
            {
                return string.Empty;
            }
            var idobj = values[1] as IDomainObjectBase;
            if (idobj != null)
            {
                // Remote input and output always show their key, including 0, and skip the type
                // check below.
                if (idobj.TranslationId == "remoteoutput" || idobj.TranslationId == "remoteinput")
                {
                    return values[0].ToString();
                }
            }
            // Interfaces are matched by simple name, the same way as elsewhere in these
            // converters.
            Type[] interfaces = values[1].GetType().GetInterfaces();

            // && binds tighter than ||, so only the IChannel test excludes serial channels; the
            // other interfaces qualify whether or not they also implement ISerialChannelType.
            if (interfaces.Any(s => s.Name.ToString(culture) == "IChannel") && interfaces.All(s => s.Name.ToString(culture) != "ISerialChannelType") 
                || interfaces.Any(s => s.Name.ToString(culture) == "ISetupParameter")
                || interfaces.Any(s => s.Name.ToString(culture) == "IImageAcquisitionRecipeType")
                || interfaces.Any(s => s.Name.ToString(culture) == "IFieldbus")
                || interfaces.Any(s => s.Name.ToString(culture) == "IImagesDestinationType")
                || interfaces.Any(s => s.Name.ToString(culture) == "IAttGroupsType"))
            {
                // values[0] is unboxed as int, so a key of any other type throws here; a key of 0
                // is blanked, for example 0 gives "" and 7 gives "7".
                if((int)values[0] != 0) return values[0].ToString();
                return string.Empty;
                
            }
            // Other owner types never show their key.
            return string.Empty;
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
