/*
 * Shows one of two key selectors for an output message field element. The XML child's name decides
 * whether the "collection" or the "parcel" selector, named by the parameter, is visible. Every
 * other case, including unset or null values, collapses it.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Xml;
using System.Globalization;

namespace IVS_UI.Converters.PropertyViewConverters
{
    class ItemToolRefKeySelectorVisibilityConverter : IValueConverter
    {
        public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
        {
            if (value == DependencyProperty.UnsetValue || value == null)
            {
                return Visibility.Collapsed;
            }

            Type[] itemInterfaceTypes = value.GetType().GetInterfaces();

            // The value must implement an interface with this simple name and also be an
            // XmlElement.
            if (itemInterfaceTypes.Any((s => s.Name.ToString(culture) == "IOutputMessageFieldElementType")) && value is XmlElement)
            {
                // The "*" path selects the first child element, and its local name identifies the
                // field type.
                XmlElement _value = (value as XmlElement).SelectSingleNode("*") as XmlElement;

                if (_value == null)
                {
                    return Visibility.Collapsed;
                }

                if (_value.LocalName == "collectionIdtoolfieldtype" || _value.LocalName == "collectionqindextoolfieldtype")
                {
                    // Example: a child named collectionqindextoolfieldtype is visible for
                    // "collection" and collapsed for "parcel". The expression names work the other
                    // way round.
                    return (string)parameter == "collection" ? Visibility.Visible : Visibility.Collapsed;
                }

                if (_value.LocalName == "expressionIdtoolfieldtype" || _value.LocalName == "expressionqindextoolfieldtype")
                {
                    return (string)parameter == "parcel" ? Visibility.Visible : Visibility.Collapsed;
                }
            }

            return Visibility.Collapsed;
        }

        public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
        {
            throw new NotSupportedException();
        }
    }
}
