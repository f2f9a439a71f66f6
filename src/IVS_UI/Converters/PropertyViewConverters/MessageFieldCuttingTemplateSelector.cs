/*
 * Chooses the cutting template for an output message field held as an XmlElement, using the local
 * name of the first element under its fieldtype child. Templates are found with FindResource on
 * the container, so a missing key throws instead of returning null. Non-XML items and items
 * without the interface get no template.
 */
using System;
using System.Linq;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Globalization;

namespace IVS_UI.Converters.PropertyViewConverters
{
    public class MessageFieldCuttingTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if ( !(item is XmlElement) ) 
            {
                return null;
            }

            Type[] itemInterfaceTypes = item.GetType().GetInterfaces();
            XmlElement fieldTypeElement;
            string template;

            if (itemInterfaceTypes.Any(s => s.Name.ToString(CultureInfo.InvariantCulture) == ("IOutputMessageFieldType")) ) {

                fieldTypeElement = (item as XmlElement).SelectSingleNode("fieldtype/*") as XmlElement;

                if (fieldTypeElement == null) {
                    return (container as FrameworkElement).FindResource("emptyTemplate") as DataTemplate;
                }

                // Expression id, collection id and protocol index fields share the collection
                // template. Global info, phase info and diagnostic fields share the generic one,
                // and anything else falls back to "emptyTemplate".
                if (fieldTypeElement.LocalName == "expressionIdtoolfieldtype" || 
                    fieldTypeElement.LocalName == "collectionIdtoolfieldtype" ||
                    fieldTypeElement.LocalName == "protocolindexfieldtype")
                {
                    template = "collectionCuttingTemplate";
                } 
                else if (fieldTypeElement.LocalName == "globalinfofieldtype" || 
                         fieldTypeElement.LocalName == "phaseinfofieldtype" ||
                         fieldTypeElement.LocalName == "diagnosticfieldtype") 
                {
                    template = "genericCuttingTemplate"; 
                } 
                else {
                    template = "emptyTemplate";
                }
            }
            else {
                return null;
            }

            return (container as FrameworkElement).FindResource(template) as DataTemplate;
        }
    }
}
