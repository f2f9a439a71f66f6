namespace DrabeVan.Controls.AbstractTaskTreeControl
{
	using System;
	using System.Linq;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Data;

	using BaseInterfaces;

	using Common.Interfaces.DomainObjects;
	using Common.Interfaces.Plugin;

	using UIController.Helpers;

	/// <summary>
	/// Properties view for any domain object: one row per public property of the DataContext that
	/// holds a parameter (IParam, edited through its Value) or a plain value (text, number, enum,
	/// flag). Read-only properties are shown read-only.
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
			if (DataContext == null)
			{
				return;
			}
			var properties = DataContext.GetType().GetProperties(BindingFlags.Public | BindingFlags.Instance)
				.Where(p => p.CanRead && p.GetIndexParameters().Length == 0);
			foreach (var property in properties)
			{
				var editor = createEditor(property);
				if (editor == null)
				{
					continue;
				}
				var row = _grid.RowDefinitions.Count;
				_grid.RowDefinitions.Add(new RowDefinition { Height = GridLength.Auto });
				var label = new TextBlock { Text = property.Name, Margin = new Thickness(2, 2, 8, 2), VerticalAlignment = VerticalAlignment.Center };
				Grid.SetRow(label, row);
				Grid.SetRow(editor, row);
				Grid.SetColumn(editor, 1);
				_grid.Children.Add(label);
				_grid.Children.Add(editor);
			}
		}

		private FrameworkElement createEditor(PropertyInfo property)
		{
			var valueType = property.PropertyType;
			var path = property.Name;
			var writable = property.CanWrite && property.GetSetMethod() != null;

			var paramType = valueType.GetInterfaces().Concat(new[] { valueType })
				.FirstOrDefault(t => t.IsGenericType && t.GetGenericTypeDefinition() == typeof(IParam<>));
			if (paramType != null)
			{
				valueType = paramType.GetGenericArguments()[0];
				path += ".Value";
				writable = true;
			}
			else if (!isPlain(valueType))
			{
				return null;
			}

			var binding = new Binding(path) { Mode = writable ? BindingMode.TwoWay : BindingMode.OneWay };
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
			else
			{
				editor = new TextBox { IsReadOnly = !writable };
				editor.SetBinding(TextBox.TextProperty, binding);
			}
			editor.Margin = new Thickness(2);
			return editor;
		}

		private static bool isPlain(Type type)
		{
			type = Nullable.GetUnderlyingType(type) ?? type;
			return type.IsPrimitive || type.IsEnum || type == typeof(string) || type == typeof(decimal) || type == typeof(DateTime);
		}
	}
}
