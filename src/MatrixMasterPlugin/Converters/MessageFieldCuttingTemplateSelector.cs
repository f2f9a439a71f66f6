/*
 * Picks the cutting DataTemplate for an XML message-field element by the local name of the first
 * child under fieldtype, and looks that key up in the container's resources.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace MatrixMasterPlugin.Converters
{
	public class MessageFieldCuttingTemplateSelector : DataTemplateSelector
	{
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (!(item is XmlElement))
			{
				return null;
			}
			Type[] interfaces = item.GetType().GetInterfaces();
			
			string source;
			if (interfaces.Any(s => s.Name.ToString(CultureInfo.InvariantCulture) == "IOutputMessageFieldType"))
			{
				var node = (((XmlElement)item).SelectSingleNode("fieldtype/*") as XmlElement);

				if (node == null)
				{
					// A missing fieldtype child still yields the empty template, while an item
					// that is not a matching XmlElement yields null.
					return (DataTemplate)((FrameworkElement)container).FindResource("emptyTemplate");
				}
				
				switch (node.LocalName)
				{
					case "expressionIdtoolfieldtype":
					// Expression and collection id field types share one template; the qindex
					// variants fall through to the default case.
					case "collectionIdtoolfieldtype":     
						source = "collectionCuttingTemplate";
						break;
					case "globalinfofieldtype":
					case "phaseinfofieldtype":
					case "diagnosticfieldtype":
						source = "genericCuttingTemplate";
						break;
					default:
						source = "emptyTemplate";
						break;
				}
			}
			else
			{
				return null;
			}

			return (DataTemplate)((FrameworkElement)container).FindResource(source);
		}
	}
}
