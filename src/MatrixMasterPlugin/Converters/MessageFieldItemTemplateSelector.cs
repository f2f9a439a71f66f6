/*
 * Chooses a DataTemplate for an XML message-field element whose type implements
 * IOutputMessageFieldType or IDiagnosticMessageFieldType, mapping the local name of the first
 * child under fieldtype to one of eight resource keys.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Xml;

namespace MatrixMasterPlugin.Converters
{
	/// <summary>
	/// Converts the selection for the correct datatemplate
	/// </summary>
	public class MessageFieldItemTemplateSelector : DataTemplateSelector
	{
		//Returns the resource.
		public override DataTemplate SelectTemplate(object item, DependencyObject container)
		{
			if (!(item is XmlElement))
			{
				return null;
			}
			Type[] interfaces = item.GetType().GetInterfaces();
			
			string source;
			if (interfaces.Any(s => s.Name.ToString(CultureInfo.InvariantCulture) == "IOutputMessageFieldType") || interfaces.Any(s => s.Name.ToString(CultureInfo.InvariantCulture) == "IDiagnosticMessageFieldType"))
			{
				var node = (((XmlElement)item).SelectSingleNode("fieldtype/*") as XmlElement);

				if (node == null)
				{
					return  null;
				}
				
				switch (node.LocalName)
				{
					case "expressionIdtoolfieldtype":
						source = "expressionidtoolfieldTemplate";
						break;
					case "collectionIdtoolfieldtype":
						source = "collectionidtoolfieldTemplate";
						break;
					case "globalinfofieldtype":
						source = "globalinfofieldTemplate";
						break;
					case "phaseinfofieldtype":
						source = "phaseinfofieldTemplate";
						break;
					case "customfieldtype":
						source = "customfieldTemplate";
						break;
					case "diagnosticfieldtype":
						source = "diagnosticfieldTemplate";
						break;
					case "expressionqindextoolfieldtype":
						source = "expressionqindextoolfieldTemplate";
						break;
					case "collectionqindextoolfieldtype":
						source = "collectionqindextoolfieldTemplate";
						break;
					// Unknown field types get no template rather than a fallback resource.
					default:
						return null;
				}
			}
			else
			{
				return null;
			}

			// FindResource throws if the key is not found, so each key above must be defined where
			// the container can reach it.
			return (DataTemplate)((FrameworkElement)container).FindResource(source);
		}
	}
}
