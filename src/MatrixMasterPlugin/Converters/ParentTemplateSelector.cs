/*
 * Selects the tree-item DataTemplate by which marker interface, matched by simple name, the item's
 * type implements, and returns null for null items or for items implementing neither.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;

namespace MatrixMasterPlugin.Converters
{
    /// <summary>
    /// Converter that resolves the DataTemplate for
    /// parent tree items ImageProcessingToolTreeItem.
    /// </summary>
    public class ParentTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (item == null)
            {
                return null;
            }

            Type[] interfaces = item.GetType().GetInterfaces();
            string computedsource;
            // The image-processing check runs first, so a type implementing both interfaces gets
            // filterItemTempl.
            if (interfaces.Any(s => s.Name.ToString(CultureInfo.InvariantCulture) == "IImageProcessingToolTreeItemType"))
            {
                computedsource = "filterItemTempl";
            }
            else if (interfaces.Any(s => s.Name.ToString(CultureInfo.InvariantCulture) == "IIarTreeItemType"))
            {
                computedsource = "IarItemTempl";
            }
            else
            {
                return null;
            }

            // Both keys must resolve from the container, since FindResource throws when a key is
            // not found.
            return (DataTemplate)((FrameworkElement)container).FindResource(computedsource);
        }
    }
}
