/*
 * Displays statistic entries in a template DataGrid and replaces the grid's arrow-key handling;
 * the other members are dependency properties for bindings. Left and Right are swallowed. Up and
 * Down move the selection one row at a time through RealizeRow and skip rows that are not visible.
 */
namespace DrabeVan.Controls
{
	using System;
	using System.Collections.Generic;
	using System.Collections.ObjectModel;
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Input;

	using Common.Interfaces.Device;
	using Common.Interfaces.DomainObjects;
	using Common.Interfaces.Statistics;

	public class MonitorStatisticsControl : SolverelControl
	{
		public static readonly DependencyProperty StatisticsProperty =
			DependencyProperty.Register("Statistics", typeof(ObservableCollection<IStatisticEntryType>), typeof(MonitorStatisticsControl), new PropertyMetadata());

		public static readonly DependencyProperty ViewTypeProperty =
			DependencyProperty.Register("ViewType", typeof(int), typeof(MonitorStatisticsControl), new PropertyMetadata());

		public static readonly DependencyProperty ItemSourceProperty =
			DependencyProperty.Register(
				"ItemSource", typeof(ObservableCollection<IStatisticSettings>), typeof(MonitorStatisticsControl), new PropertyMetadata());

		public static readonly DependencyProperty IsMasterProperty =
			DependencyProperty.Register("IsMaster", typeof(bool), typeof(MonitorStatisticsControl), new PropertyMetadata(false));

		public static readonly DependencyProperty SlaveDevicesProperty =
			DependencyProperty.Register("SlaveDevices", typeof(IList<IIVSSlave>), typeof(MonitorStatisticsControl), new UIPropertyMetadata(OnSlavesChanged));

		/// <summary>
		/// Found in OnApplyTemplate; stays null when the template has no StatisticsGrid, and the
		/// arrow keys then keep the grid's default behaviour.
		/// </summary>
		private DataGrid _dataGrid;

		public IList<IIVSSlave> SlaveDevices
		{
			get { return (IList<IIVSSlave>)this.GetValue(SlaveDevicesProperty); }
			set { SetValue(SlaveDevicesProperty, value); }
		}

		private static void OnSlavesChanged(System.Windows.DependencyObject d, System.Windows.DependencyPropertyChangedEventArgs e)
		{
		}

		public bool IsMaster
		{
			get { return (bool)GetValue(IsMasterProperty); }
			set { SetValue(IsMasterProperty, value); }
		}

		public ObservableCollection<IStatisticSettings> ItemSource
		{
			get
			{
				return (ObservableCollection<IStatisticSettings>)this.GetValue(ItemSourceProperty);
			}

			set
			{
				this.SetValue(ItemSourceProperty, value);
			}
		}

		public ObservableCollection<IStatisticEntryType> Statistics
		{
			get
			{
				return (ObservableCollection<IStatisticEntryType>)this.GetValue(StatisticsProperty);
			}

			set
			{
				this.SetValue(StatisticsProperty, value);
			}
		}

		public int ViewType
		{
			get { return (int)GetValue(ViewTypeProperty); }
			set { SetValue(ViewTypeProperty, value); }
		}

		public override void OnApplyTemplate()
		{
			base.OnApplyTemplate();

			this._dataGrid = GetTemplateChild("StatisticsGrid") as DataGrid;
			if (this._dataGrid != null)
			{
				this._dataGrid.PreviewKeyDown += dataGrid_PreviewKeyDown;
			}
		}

		/// <summary>
		/// Static handler, so it reaches the grid only through sender. For example, with row 2
		/// selected, row 3 collapsed and row 4 visible, Down selects 3, finds it not visible and
		/// moves on to select 4.
		/// </summary>
		private static void dataGrid_PreviewKeyDown(object sender, KeyEventArgs e)
		{
			var datagrid = sender as DataGrid;

			if (datagrid != null)
			{
				if (e.Key == Key.Left || e.Key == Key.Right)
				{
					e.Handled = true;

					return;
				}

				if (e.Key == Key.Down || e.Key == Key.Up)
				{
					if (e.Key == Key.Down)
					{
						var old = datagrid.SelectedIndex;
						// Rows with no generated container are scrolled into view first. Stepping past
						// the first or last row throws. The catch then restores the previous selection.
						try
						{
							DataGridRow row;
							while (
                                (row = RealizeRow(datagrid, datagrid.SelectedIndex + 1)).Visibility != Visibility.Visible)
							{
								// The body is empty because RealizeRow in the loop condition does
								// the stepping, moving the selection on each time the row it
								// reaches is not visible.
								;
							}
						}
						catch (Exception)
						{
							datagrid.SelectedIndex = old;
						}
					}

					if (e.Key == Key.Up)
					{
						var old = datagrid.SelectedIndex;
						try
						{
							DataGridRow row;
							while (
								(row = RealizeRow(datagrid, datagrid.SelectedIndex - 1)).Visibility != Visibility.Visible)
							{
								;
							}
						}
						catch (Exception)
						{
							datagrid.SelectedIndex = old;
						}
					}

					// Set for both keys, even when the step failed, so the grid's own row
					// navigation never runs.
					e.Handled = true;
				}
			}
		}

		/// <summary>
		/// The selection is set before the lookup, so ScrollIntoView can use SelectedItem for the
		/// row being reached. UpdateLayout lets a container be generated before the second
		/// ContainerFromIndex, which may still return null.
		/// </summary>
		private static DataGridRow RealizeRow(DataGrid datagrid, int index)
		{
			datagrid.SelectedIndex = index;
			var row = datagrid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
			if (row == null)
			{
				datagrid.ScrollIntoView(datagrid.SelectedItem);
				datagrid.UpdateLayout();
				row = datagrid.ItemContainerGenerator.ContainerFromIndex(index) as DataGridRow;
			}

			return row;
		}
	}
}
