/*
 * Picks a DataTemplate for a bus item from the interfaces its runtime type implements, and looks
 * the key up with TryFindResource from the container upward. Input items get "input", output items
 * get "output", and null or unmatched items get "empty".
 */
using System;
using System.Linq;
using System.Globalization;
using System.Windows;
using System.Windows.Controls;

namespace IVS_UI.Converters.PropertyViewConverters
{
    public class BusContentSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
            {
                return (container as FrameworkElement).TryFindResource("empty") as DataTemplate;
            }

            string template;
            Type[] itemInterfaceTypes = item.GetType().GetInterfaces();

            // Only the simple interface name is compared. An item that implements both interfaces
            // gets "input" because that test runs first.
            if (itemInterfaceTypes.Any((s => s.Name.ToString(CultureInfo.InvariantCulture) == "IInputType")))
            {
                template = "input";
            }
            else if (itemInterfaceTypes.Any((s => s.Name.ToString(CultureInfo.InvariantCulture) == "IOutputType")))
            {
                template = "output";
            }
            else
            {
                template = "empty";
            }

            return (container as FrameworkElement).TryFindResource(template) as DataTemplate;
        }
    }
}
