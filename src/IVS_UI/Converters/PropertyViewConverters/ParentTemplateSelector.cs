/*
 * Selects a tree item template by interface. Image processing tool items get "filterItemTempl",
 * items implementing IIarTreeItemType get "IarItemTempl", and null or unmatched items get no
 * template.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace IVS_UI.Converters.PropertyViewConverters
{
    public class ParentTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
            {
                return null;
            }

            string leafName;
            Type[] itemInterfaceTypes = item.GetType().GetInterfaces();

            // An item that implements both interfaces gets the filter template because it is
            // tested first.
            if (itemInterfaceTypes.Any((s => s.Name.ToString(CultureInfo.InvariantCulture) == "IImageProcessingToolTreeItemType")))
            {
                leafName = "filterItemTempl";
            }
            else if (itemInterfaceTypes.Any((s => s.Name.ToString(CultureInfo.InvariantCulture) == "IIarTreeItemType")))
            {
                leafName = "IarItemTempl";
            }
            else
            {
                return null;
            }

            return (container as FrameworkElement).FindResource(leafName) as DataTemplate;
        }
    }
}
