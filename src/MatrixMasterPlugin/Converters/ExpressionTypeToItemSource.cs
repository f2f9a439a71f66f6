using System;
using System.Globalization;
using System.Linq;
using System.Windows.Data;

namespace MatrixMasterPlugin.Converters
{
	/// <summary>
	/// interprets the modes for the expression converter - it's either the collection type or the combination type.
	/// </summary>
	public class ExpressionTypeToItemSource : IValueConverter
	{
		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value produced by the binding source.</param>
		/// <param name="targetType">The type of the binding target property.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		public object Convert(object value, Type targetType, object parameter, CultureInfo culture)
		{
			// Assumes a non-null value; a null binding source throws here.
			if (value.GetType().GetInterfaces().Any(s => s.Name.ToString(culture) == "IExpressionType"))
			{
				// The converter parameter selects which list to return: "collection" gives
				// ResultElementTypes and "combination" gives Labels.
				if ((string)parameter == "collection")
				{
					// The property is read by reflection, so an IExpressionType implementation
					// without it throws.
					return value.GetType().GetProperty("ResultElementTypes").GetValue(value, null);
				}

				if ((string)parameter == "combination")
				{
					return value.GetType().GetProperty("Labels").GetValue(value, null);
				}
			}


			// Any other parameter, including null, or any other value type gives null and so an
			// empty item source.
			return null;
		}

		/// <summary>
		/// Converts a value.
		/// </summary>
		/// <param name="value">The value that is produced by the binding target.</param>
		/// <param name="targetType">The type to convert to.</param>
		/// <param name="parameter">The converter parameter to use.</param>
		/// <param name="culture">The culture to use in the converter.</param>
		/// <returns>
		/// A converted value. If the method returns null, the valid null value is used.
		/// </returns>
		/// <exception cref="System.NotImplementedException"></exception>
		public object ConvertBack(object value, Type targetType, object parameter, CultureInfo culture)
		{
			throw new NotImplementedException();
		}
	}
}
