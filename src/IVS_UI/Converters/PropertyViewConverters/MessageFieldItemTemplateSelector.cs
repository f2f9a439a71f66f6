/*
 * Chooses the editing template for a message field held as an XmlElement, using the local name of
 * the first element under its fieldtype child. Output, diagnostic and pass-through field items are
 * accepted. Each known field type name maps to its own template key, mostly the name with the
 * trailing "type" replaced by "Template". Unrecognised names, a missing fieldtype element and any
 * other items return null, so this selector supplies no template for them.
 */
using System;
using System.Xml;
using System.Windows;
using System.Windows.Controls;
using System.Linq;
using System.Globalization;

namespace IVS_UI.Converters.PropertyViewConverters
{
    public class MessageFieldItemTemplateSelector : DataTemplateSelector
    {
        public override DataTemplate SelectTemplate(object item, DependencyObject container)
        {
            if (!(item is XmlElement))
            {
                return null;
            }

            Type[] itemInterfaceTypes = item.GetType().GetInterfaces();
            string template;

            // An item passes if its type implements an interface with any of these three simple
            // names, whatever its namespace.
            if (itemInterfaceTypes.Any((s => s.Name.ToString(CultureInfo.InvariantCulture) == "IOutputMessageFieldType")) || 
                itemInterfaceTypes.Any((s => s.Name.ToString(CultureInfo.InvariantCulture) == "IDiagnosticMessageFieldType")) ||
                itemInterfaceTypes.Any((s => s.Name.ToString(CultureInfo.InvariantCulture) == "IPassThroughMessageFieldType"))) 
            {
                // Only the first element child of the first fieldtype child is considered, because
                // the "*" step matches elements only.
                XmlElement fieldTypeElement = (item as XmlElement).SelectSingleNode("fieldtype/*") as XmlElement;

                if (fieldTypeElement == null)
                {
                    return null;
                }

                // Names are compared case-sensitively. "expressionIdtoolfieldtype", with a capital
                // I, maps to "expressionidtoolfieldTemplate", with a lowercase i, and each key
                // must match its resource exactly.
                if (fieldTypeElement.LocalName == "expressionIdtoolfieldtype")
                {
                    template = "expressionidtoolfieldTemplate";
                }
                else if (fieldTypeElement.LocalName == "collectionIdtoolfieldtype")
                {
                    template = "collectionidtoolfieldTemplate";
                }
                else if (fieldTypeElement.LocalName == "globalinfofieldtype")
                {
                    template = "globalinfofieldTemplate";
                }
                else if (fieldTypeElement.LocalName == "phaseinfofieldtype")
                {
                    template = "phaseinfofieldTemplate";
                }
                else if (fieldTypeElement.LocalName == "customfieldtype")
                {
                    template = "customfieldTemplate";
                }
                else if (fieldTypeElement.LocalName == "diagnosticfieldtype")
                {
                    template = "diagnosticfieldTemplate";
                }
                else if (fieldTypeElement.LocalName == "expressionqindextoolfieldtype")
                {
                    template = "expressionqindextoolfieldTemplate";
                }
                else if (fieldTypeElement.LocalName == "collectionqindextoolfieldtype")
                {
                    template = "collectionqindextoolfieldTemplate";
                }
                else if (fieldTypeElement.LocalName == "passthroughdatafieldtype")
                {
                    template = "passthroughdatafieldTemplate";
                }
                else if (fieldTypeElement.LocalName == "protocolindexfieldtype")
                {
                    template = "protocolindexfieldTemplate";
                }
                else if (fieldTypeElement.LocalName == "passthroughaddressfieldtype")
                {
                    template = "passthroughaddressfieldTemplate";
                }
                else
                {
                    return null;
                }
            }
            else
            {
                return null;
            }
            
            // FindResource searches from the container up through its ancestors and the
            // application resources and throws if the key is absent. Every key chosen above
            // therefore needs a matching template.
            return (container as FrameworkElement).FindResource(template) as DataTemplate;
        }
    }
}
