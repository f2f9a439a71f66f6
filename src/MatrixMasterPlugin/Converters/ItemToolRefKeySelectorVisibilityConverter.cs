/*
 * Maps an XML field-type element to a Visibility so that, of two selectors sharing this converter,
 * only the one named by the converter parameter shows: "collection" for collection field types and
 * "parcel" for expression field types.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Windows;
using System.Windows.Data;
using System.Xml;

namespace MatrixMasterPlugin.Converters
{
	/// <summary>
	/// Decides which parameterselector will be visible depending on ExpressionType/CollectionType
	/// </summary>
	internal class ItemToolRefKeySelectorVisibilityConverter : IValueConverter
	{
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			Type[] interfaces = value.GetType().GetInterfaces();
			if (interfaces.Any(s => s.Name.ToString(culture) == "IOutputMessageFieldElementType") && value is XmlElement)
			{
				// The first child element names the field type; e.g. a
				// collectionqindextoolfieldtype child with parameter "parcel" gives Collapsed.
				var node = ((XmlElement) value).SelectSingleNode("*") as XmlElement;

				if (node == null)
				{
					return Visibility.Collapsed;
				}

				if (node.LocalName == "collectionIdtoolfieldtype" || node.LocalName == "collectionqindextoolfieldtype")
				{
					return (string)parameter == "collection" ? Visibility.Visible : Visibility.Collapsed;
				}

				if (node.LocalName == "expressionIdtoolfieldtype" || node.LocalName == "expressionqindextoolfieldtype")
				{
					return (string)parameter == "parcel" ? Visibility.Visible : Visibility.Collapsed;
				}
			}
			// Any other child name or value type hides both selectors.
			return Visibility.Collapsed;
		}

		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotSupportedException();
		}
	}
}
