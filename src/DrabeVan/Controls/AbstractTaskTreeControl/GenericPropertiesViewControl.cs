namespace DrabeVan.Controls.AbstractTaskTreeControl
{
	using System;
	using System.Collections.Generic;
	using System.Linq;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;
	using System.Xml;

	using BaseInterfaces;

	using Common.Enums;
	using Common.Helpers.Converters;
	using Common.Interfaces.DomainObjects;
	using Common.Interfaces.Plugin;

	using DrabeVan.Converters;

	using UIController.Helpers;

	/// <summary>
	/// Properties view for any object: one row per parameter it holds. A domain object (it holds its
	/// parameters under their keys) shows each IParam of its indexer under its key, then the IParam
	/// values of its own typed properties not held there; its XML and bookkeeping members are no rows.
	/// Any other object shows its public parameters (IParam) and plain values (text, number, enum,
	/// flag). A parameter is edited through its Value, from its schema's names where it has some;
	/// read-only properties are shown read-only. Members of System.Xml are never rows. A parameter's
	/// row follows its visibility state as the rules set it (hidden while Not_visible), and its editor
	/// is disabled while the parameter may not be changed (isEditable).
	/// </summary>
	public class GenericPropertiesViewControl : UserControl, IGeneralAttSettingsPropertiesView
	{
		private readonly Grid _grid = new Grid();

		public GenericPropertiesViewControl()
		{
			_grid.ColumnDefinitions.Add(new ColumnDefinition { Width = GridLength.Auto });
			_grid.ColumnDefinitions.Add(new ColumnDefinition { Width = new GridLength(1, GridUnitType.Star) });
			Content = new ScrollViewer { VerticalScrollBarVisibility = ScrollBarVisibility.Auto, Content = _grid };
			DataContextChanged += (s, e) => buildRows();
			// The configuration mode tells no change: it is read again at the user's action.
			PreviewMouseDown += (s, e) => e.Handled |= !refreshEditable(e);
			PreviewKeyDown += (s, e) => e.Handled |= !refreshEditable(e);
		}

		/// <summary>
		/// The form the main window and the plug-in create property views with.
		/// </summary>
		public GenericPropertiesViewControl(IJobType job, IEnvironmentBase environment, IHardwareInfo hardwareInfo,
			IKernelCommands kernelCommands, object propertyViewDataContext)
			: this()
		{
			DataContext = propertyViewDataContext;
		}

		private void buildRows()
		{
			_grid.Children.Clear();
			_grid.RowDefinitions.Clear();
			foreach (var row in GetRows(DataContext))
			{
				var editor = createEditor(row.Value);
				var index = _grid.RowDefinitions.Count;
				_grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				var label = new TextBlock { Text = row.Key, Margin = new Thickness(2, 2, 8, 2), VerticalAlignment = VerticalAlignment.Center };
				Grid.SetRow(label, index);
				Grid.SetRow(editor, index);
				Grid.SetColumn(editor, 1);
				_grid.Children.Add(label);
				_grid.Children.Add(editor);
				var param = row.Value as IParam;
				if (param != null)
				{
					var shown = new Binding("VisibilityState") { Source = param, Converter = new VisibilityTypeConverter() };
					label.SetBinding(VisibilityProperty, shown);
					editor.SetBinding(VisibilityProperty, shown);
					var editable = new MultiBinding { Converter = new EditableConverter(), ConverterParameter = param };
					editable.Bindings.Add(new Binding("VisibilityState") { Source = param });
					editable.Bindings.Add(new Binding("Adjustability") { Source = param });
					editor.SetBinding(IsEnabledProperty, editable);
				}
			}
		}

		/// <summary>
		/// Whether a parameter may be changed now: not while the rules disable it, and while the
		/// device runs (AdjustabilityConverter.Current.Mode false) only if it is adjustable.
		/// </summary>
		private static bool isEditable(IParam param)
		{
			return param.VisibilityState != VisibilityState.Disabled
				&& (AdjustabilityConverter.Current.Mode || param.Adjustability == AdjustabilityTypes.Adjustable);
		}

		/// <summary>
		/// Decides the parameters' editors again; false when the input's element is disabled now.
		/// </summary>
		private bool refreshEditable(RoutedEventArgs e)
		{
			foreach (UIElement child in _grid.Children)
			{
				var editable = BindingOperations.GetMultiBindingExpression(child, IsEnabledProperty);
				if (editable != null)
				{
					editable.UpdateTarget();
				}
			}
			var source = e.OriginalSource as UIElement;
			return source == null || source.IsEnabled;
		}

		private class EditableConverter : IMultiValueConverter
		{
			public object Convert(object[] values, Type targetType, object parameter, System.Globalization.CultureInfo culture)
			{
				return isEditable((IParam)parameter);
			}

			public object[] ConvertBack(object value, Type[] targetTypes, object parameter, System.Globalization.CultureInfo culture)
			{
				return null;
			}
		}

		/// <summary>
		/// The rows shown for an object, in order: each row's name and what its editor edits, a
		/// parameter (IParam, through its Value) or a plain property of the object (PropertyInfo).
		/// </summary>
		public static IList<KeyValuePair<string, object>> GetRows(object item)
		{
			var rows = new List<KeyValuePair<string, object>>();
			if (item == null)
			{
				return rows;
			}
			var parameters = item as IParamTool<string, object>;
			if (parameters != null)
			{
				foreach (var key in parameters.Keys)
				{
					if (isPlain(paramValueType(parameters[key])))
					{
						rows.Add(new KeyValuePair<string, object>(key, parameters[key]));
					}
				}
			}
			var properties = item.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(p => p.CanRead && p.GetIndexParameters().Length == 0 && p.DeclaringType.Assembly != typeof(XmlNode).Assembly);
			foreach (var property in properties)
			{
				if (typeof(IParam).IsAssignableFrom(property.PropertyType))
				{
					object param;
					try
					{
						param = property.GetValue(item, null);
					}
					catch (TargetInvocationException)
					{
						// A typed property over a key the object's schema lacks has nothing to show.
						continue;
					}
					if (isPlain(paramValueType(param)) && !rows.Any(row => row.Value == param))
					{
						rows.Add(new KeyValuePair<string, object>(property.Name, param));
					}
				}
				else if (parameters == null && isPlain(property.PropertyType))
				{
					rows.Add(new KeyValuePair<string, object>(property.Name, property));
				}
			}
			return rows;
		}

		private static FrameworkElement createEditor(object edited)
		{
			var param = edited as IParam;
			Type valueType;
			Binding binding;
			var writable = true;
			if (param != null)
			{
				valueType = paramValueType(param);
				binding = new Binding("Value") { Source = param };
			}
			else
			{
				var property = (PropertyInfo)edited;
				valueType = property.PropertyType;
				writable = property.CanWrite && property.GetSetMethod() != null;
				binding = new Binding(property.Name);
			}
			binding.Mode = writable ? BindingMode.TwoWay : BindingMode.OneWay;

			FrameworkElement editor;
			if (valueType == typeof(bool))
			{
				editor = new CheckBox { IsEnabled = writable };
				editor.SetBinding(CheckBox.IsCheckedProperty, binding);
			}
			else if (valueType.IsEnum)
			{
				editor = new ComboBox { ItemsSource = Enum.GetValues(valueType), IsEnabled = writable };
				editor.SetBinding(ComboBox.SelectedItemProperty, binding);
			}
			else if (param != null && param.EnumName != null)
			{
				// The names the schema gives the values, as far as the rules leave them (ItemsSource).
				editor = new ComboBox { SelectedValuePath = "Key", DisplayMemberPath = "Value" };
				editor.SetBinding(ComboBox.ItemsSourceProperty, new Binding("ItemsSource") { Source = param });
				editor.SetBinding(ComboBox.SelectedValueProperty, binding);
			}
			else
			{
				editor = new TextBox { IsReadOnly = !writable };
				editor.SetBinding(TextBox.TextProperty, binding);
			}
			editor.Margin = new Thickness(2);
			return editor;
		}

		/// <summary>
		/// The type of a parameter's Value (T of IParam&lt;T&gt;); null for anything else.
		/// </summary>
		private static Type paramValueType(object param)
		{
			var paramType = param == null ? null : param.GetType().GetInterfaces()
				.FirstOrDefault(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IParam<>));
			return paramType == null ? null : paramType.GetGenericArguments()[0];
		}

		private static bool isPlain(Type type)
		{
			if (type == null)
			{
				return false;
			}
			type = Nullable.GetUnderlyingType(type) ?? type;
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
		}
	}
}
