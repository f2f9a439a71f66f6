/*
 * Code-behind for the device and job selection screen. It builds its own
 * DeviceJobSelectionViewModel, uses it as the DataContext, and routes clicks, size changes and
 * tree selections to it. The grid has five columns: a left devices panel (LeftFirst/LeftSecond), a
 * central column and a right help panel (RightSecond/RightFirst). When either side panel is
 * dragged to 30 units or less it collapses to a 30-pixel strip, and its button later restores it
 * through LeftPanelMove or RightPanelMove. The accordion of online devices, serial port and
 * simulators has its item height caps reset or recomputed on layout and visibility changes.
 */
using System;
using System.Collections.Specialized;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using BaseInterfaces;
using HelpOnLine;
using DrabeVan.Controls;
using UIController;
using UIController.Helpers;
using UIController.ViewModels.CodeAutolearn;
using UIController.ViewModels.DeviceJobSelection;
using UIController.ViewModels.DeviceJobSelection.UserControls;
using UIController.WindowsInterfaces;
using Common.Interfaces;
using Common.Interfaces.Device;
using IIVSDevice = Common.Interfaces.Device.IIVSDevice;

namespace IVS_UI.Views.DeviceJobSelection {
	public partial class DeviceJobSelectionView : BaseViewControl, IDeviceJobSelectionView {

		#region Construction and fields

		/// <summary>
		/// Created in the constructor, so it exists before InitializeComponent wires the XAML
		/// handlers that call into it.
		/// </summary>
		readonly DeviceJobSelectionViewModel _viewModel;

		public DeviceJobSelectionView(bool isSimulatorListVisible, bool isMonitorModeSelected, IMainWindow mainWindow) {
			_viewModel = new DeviceJobSelectionViewModel(isSimulatorListVisible, isMonitorModeSelected, mainWindow);
			// View-model event subscriptions are tied to Loaded and Unloaded, so they exist only
			// while the view is in the visual tree.
			Unloaded += OnUnloaded;
			Loaded += OnLoaded;

			InitializeComponent();

			DataContext = _viewModel;
			// Sets the page on the shared HelpOnLineContext, not on a per-view object, so the
			// browser is bound to that shared context.
			HelpOnLineContext.Current.SourceUriFileName = OnlineHelpResourceHelper.Current.GetStringUriFromTheme("DeviceSelectionWindow.htm");
			webBrowser.DataContext = HelpOnLineContext.Current;

			// With no simulator list, the online device row takes all star height and the
			// simulator row is squeezed to zero pixels.
			if (!_viewModel.IsSimulatorListVisible) {
				onlineDeviceRow.Height = new GridLength(1, GridUnitType.Star);
				simulatorsRow.Height = new GridLength(0, GridUnitType.Pixel);
			}
			
			SizeChanged += MainWindow_SizeChanged;
			uxAccordion.SelectedItemsChanged += uxAccordion_SelectedItemsChanged;
						
			// Hooked on the serial-port item, so e.NewValue in the handler is the item's
			// visibility.
			SerialPortAccordionItem.IsVisibleChanged += SerialPortAccordionItem_OnIsVisibleChanged;
		}

		private void OnLoaded(object sender, RoutedEventArgs routedEventArgs) {
			_viewModel.SubscribeToEvents();
		}

		private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs) {
			_viewModel.UnsubscribeToEvents();
		}

		#endregion

		#region Left panel's states' setters
		/// <summary>
		/// Discovers souce width of the left panel to set it back after re-size
		/// </summary>
		private readonly GridLength LEFT_FIRST_COLUMN = new GridLength(1, GridUnitType.Auto);
		/// <summary>
		/// Star values are relative weights: 28.1, 55 and 28 split the star space of the left,
		/// central and right columns. RestoreUI puts these back.
		/// </summary>
		private readonly GridLength LEFT_SECOND_COLUMN = new GridLength(28.1, GridUnitType.Star);

		/// <summary>
		/// Discovers souce width of the central part to set it back after re-size
		/// </summary>
		private readonly GridLength CENTRAL_COLUMN = new GridLength(55, GridUnitType.Star);

		/// <summary>
		/// Discovers souce width of the right panel to set it back after re-size
		/// </summary>
		private readonly GridLength RIGHT_SECOND_COLUMN = new GridLength(28, GridUnitType.Star);

		private readonly GridLength RIGHT_FIRST_COLUMN = new GridLength(1, GridUnitType.Auto);

		/// <summary>
		/// The two Move calls run first because they reset each collapsed column's MaxWidth (30 or
		/// 0) to double.MaxValue. The fixed widths set afterwards then override whatever widths the
		/// Move calls computed.
		/// </summary>
		public void RestoreUI() {

			RightPanelMove();
			_viewModel.IsHelpTabItemHidden = false;
			_viewModel.IsHelpTabItemSelected = true;

			LeftPanelMove();
			_viewModel.IsOnlineDevicesPanelHidden = false;
			_viewModel.IsOnlineDevicesPanelSelected = true;

			CentralColumn.Width = CENTRAL_COLUMN;
			RightFirstColumn.Width = RIGHT_FIRST_COLUMN;
			RightSecondColumn.Width = RIGHT_SECOND_COLUMN;
			LeftFirstColumn.Width = LEFT_FIRST_COLUMN;
			LeftSecondColumn.Width = LEFT_SECOND_COLUMN;
			OnlineDevicesAccordionItem.IsSelected = true;
		}

		/// <summary>
		/// On size changed, hide Help if it is less than 30 units
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void HelpPanel_SizeChanged(object sender, SizeChangedEventArgs e) {
			// Collapses only once, when the help panel is 30 units or narrower and not already
			// hidden.
			if (e.NewSize.Width > 30 || _viewModel.IsHelpTabItemHidden)
				return;
			_viewModel.IsHelpTabItemHidden = true;

			double fullWidth = LayoutRoot.ActualWidth;
			RightFirstColumn.Width = new GridLength(30, GridUnitType.Pixel);
			RightFirstColumn.MaxWidth = 30;
			RightSecondColumn.Width = new GridLength(0, GridUnitType.Pixel);
			RightSecondColumn.MaxWidth = 0;
			// A GridLength built from a bare double is in pixels. This freezes the left panel at
			// its current width so it no longer shares star space, capped at fullWidth - 358 (for
			// example 1200 gives 842). The central star column takes the rest.
			LeftSecondColumn.Width = new GridLength(LeftSecondColumn.ActualWidth);
			LeftSecondColumn.MaxWidth = fullWidth - 320 - 38;
		}
		

		/// <summary>
		/// On clicking on Help button set predefined widths of the columns
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void HelpButton_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
			// ApplicationIdle queues the move behind input, layout and render work, so the
			// ActualWidth values read in RightPanelMove come from a finished layout.
			Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => {
				RightPanelMove();
				_viewModel.IsHelpTabItemHidden = false;
				_viewModel.IsHelpTabItemSelected = true;
			}));
		}

		private void DevicesButton_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
			Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => {
				LeftPanelMove();
				_viewModel.IsOnlineDevicesPanelHidden = false;
				_viewModel.IsOnlineDevicesPanelSelected = true;
			}));
		}

		/// <summary>
		/// Restores the left panel by picking one of three sizing cases from the current pixel
		/// widths. In the middle case, with fullWidth 1000, left is 0.25, central 0.32 and right
		/// 0.43. In the last case, with fullWidth 1200, central 700 and right 300, left is about
		/// 0.208, central (700-212)/1200 ≈ 0.407 and right 0.25.
		/// </summary>
		private void LeftPanelMove() {

			double fullWidth = LayoutRoot.ActualWidth;
			double rightWidth = RightSecondColumn.ActualWidth;
			double centralWidth = CentralColumn.ActualWidth;

			#region Views sizes
			//View
			if (fullWidth <= 828) {
				// Star values are relative weights, so they need not add up to 1. At fullWidth 800
				// centralSize is 0.4. With help shown the divisor is 2 and commonSize is 0.3; with
				// help hidden it is 1, giving 0.6.
				double centralSize = 320d / fullWidth;
				// Convert.ToInt16 turns the bool into 1 or 0, so the divisor is 1 when help is
				// hidden and 2 when it is shown.
				double screenSizesPenalty = Convert.ToInt16(_viewModel.IsHelpTabItemHidden);
				double commonSize = (1d - centralSize) / (2 - screenSizesPenalty);
				double leftSize = commonSize;
				double rightSize = commonSize;

				// Putting the first column back to Auto with no MaxWidth undoes the 30-pixel cap
				// set in LeftBorder_SizeChanged.
				LeftFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
				LeftFirstColumn.MaxWidth = double.MaxValue;
				LeftSecondColumn.Width = new GridLength(leftSize, GridUnitType.Star);
				CentralColumn.Width = new GridLength(centralSize, GridUnitType.Star);
				// While help is hidden, its column keeps the zero-pixel width from
				// HelpPanel_SizeChanged.
				if (!_viewModel.IsHelpTabItemHidden)
					RightSecondColumn.Width = new GridLength(rightSize, GridUnitType.Star);
				LeftSecondColumn.MaxWidth = double.MaxValue;
			}
			else
			//Central view
			if (centralWidth <= 530) {
				double leftSize = 250d / fullWidth;
				double centralSize = 320d / fullWidth;
				double rightSize = 1d - leftSize - centralSize;

				LeftFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
				LeftFirstColumn.MaxWidth = double.MaxValue;
				LeftSecondColumn.Width = new GridLength(leftSize, GridUnitType.Star);
				CentralColumn.Width = new GridLength(centralSize, GridUnitType.Star);
				RightSecondColumn.Width = new GridLength(rightSize, GridUnitType.Star);
				LeftSecondColumn.MaxWidth = double.MaxValue;
			} else {
				double leftSize = 250d / fullWidth;
				double centralSize = (centralWidth - 212) / fullWidth;
				double rightSize = rightWidth / fullWidth;

				LeftFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
				LeftFirstColumn.MaxWidth = double.MaxValue;
				LeftSecondColumn.Width = new GridLength(leftSize, GridUnitType.Star);
				CentralColumn.Width = new GridLength(centralSize, GridUnitType.Star);
				// A collapsed help column has ActualWidth 0, so skipping a zero ratio leaves it at
				// its pixel collapse.
				if (rightSize > 0)
					RightSecondColumn.Width = new GridLength(rightSize, GridUnitType.Star);
				LeftSecondColumn.MaxWidth = double.MaxValue;
			}
			#endregion

		}


		/// <summary>
		/// Mirror of LeftPanelMove with the sides swapped. The divisor depends on
		/// IsOnlineDevicesPanelHidden, and the widest case takes 220 pixels from the central column
		/// instead of 212.
		/// </summary>
		private void RightPanelMove() {

			double fullWidth = LayoutRoot.ActualWidth;
			double leftWidth = LeftSecondColumn.ActualWidth;
			double centralWidth = CentralColumn.ActualWidth;

			#region Views sizes

			if (fullWidth <= 828) {
				double centralSize = 320d / fullWidth;
				double screenSizesPenalty = Convert.ToInt16(_viewModel.IsOnlineDevicesPanelHidden);
				double commonSize = (1d - centralSize) / (2 - screenSizesPenalty);
				double leftSize = commonSize;
				double rightSize = commonSize;

				RightFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
				RightFirstColumn.MaxWidth = double.MaxValue;
				RightSecondColumn.Width = new GridLength(rightSize, GridUnitType.Star);
				CentralColumn.Width = new GridLength(centralSize, GridUnitType.Star);
				if (!_viewModel.IsOnlineDevicesPanelHidden)
					LeftSecondColumn.Width = new GridLength(leftSize, GridUnitType.Star);
				RightSecondColumn.MaxWidth = double.MaxValue;
			}
			else
			if (centralWidth <= 530) {
				double rightSize = 250d / fullWidth;
				double centralSize = 320d / fullWidth;
				double leftSize = 1d - rightSize - centralSize;

				RightFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
				RightFirstColumn.MaxWidth = double.MaxValue;
				RightSecondColumn.Width = new GridLength(rightSize, GridUnitType.Star);
				CentralColumn.Width = new GridLength(centralSize, GridUnitType.Star);
				LeftSecondColumn.Width = new GridLength(leftSize, GridUnitType.Star);
				RightSecondColumn.MaxWidth = double.MaxValue;
			} else {
				double rightSize = 250d / fullWidth;
				double centralSize = (centralWidth - 220) / fullWidth;
				double leftSize = leftWidth / fullWidth;

				RightFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
				RightFirstColumn.MaxWidth = double.MaxValue;
				RightSecondColumn.Width = new GridLength(rightSize, GridUnitType.Star);
				CentralColumn.Width = new GridLength(centralSize, GridUnitType.Star);
				LeftSecondColumn.Width = new GridLength(leftSize, GridUnitType.Star);
				RightSecondColumn.MaxWidth = double.MaxValue;
			}
			#endregion
		}

		#endregion

		/// <summary>
		/// Drag'n'drop a look-a-like feature for the Simulators items list
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void SimulatorListItem_PreviewMouseLeftButtonDown(object sender, MouseEventArgs e) {
			if (e.LeftButton != MouseButtonState.Pressed)
				return;
			_viewModel.FindAnchestor<ListBoxItem>((DependencyObject)e.OriginalSource);
		}

		/// <summary>
		/// Help and Devices list sizes control
		/// </summary>
		/// <param name="sender"></param>
		/// <param name="e"></param>
		private void LeftBorder_SizeChanged(object sender, SizeChangedEventArgs e) {
			// Mirror of HelpPanel_SizeChanged: collapses the devices panel to a 30-pixel strip and
			// freezes the help column's pixel width.
			if (e.NewSize.Width > 30 || _viewModel.IsOnlineDevicesPanelHidden)
				return;
			_viewModel.IsOnlineDevicesPanelHidden = true;

			double fullWidth = LayoutRoot.ActualWidth;
			LeftFirstColumn.Width = new GridLength(30, GridUnitType.Pixel);
			LeftFirstColumn.MaxWidth = 30;
			LeftSecondColumn.Width = new GridLength(0, GridUnitType.Pixel);
			LeftSecondColumn.MaxWidth = 0;
			RightSecondColumn.Width = new GridLength(RightSecondColumn.ActualWidth);
			RightSecondColumn.MaxWidth = fullWidth - 320 - 38;
		}

		#region Standard MostView's buttons actions
		private void SimulatorsButton_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
			// Deferred like the help button, so the move reads settled column widths before the
			// simulators item is opened.
			Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => {
				LeftPanelMove();
				SimulatorsAccordionItem.IsSelected = true;
				_viewModel.ShowSimulatorsPanelCommand.Execute(null);
			}));
		}

		private void OnlineDeviceButton_PreviewMouseDown(object sender, MouseButtonEventArgs e) {
			Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle, new Action(() => {
				LeftPanelMove();
				OnlineDevicesAccordionItem.IsSelected = true;
				_viewModel.ShowOnlineDevicesPanelCommand.Execute(null);
			}));
		}
		#endregion

		
		/// <summary>
		/// Attached to this view's own SizeChanged. It lifts every accordion height cap and forces
		/// a synchronous layout pass so the items resize at once.
		/// </summary>
		private void MainWindow_SizeChanged(object sender, SizeChangedEventArgs e) {
			OnlineDevicesAccordionItem.MaxHeight = Double.PositiveInfinity;
			SerialPortAccordionItem.MaxHeight = Double.PositiveInfinity;
			SimulatorsAccordionItem.MaxHeight = Double.PositiveInfinity;
			uxAccordion.UpdateLayout();
		}

		private void uxAccordion_SelectedItemsChanged(object sender, NotifyCollectionChangedEventArgs e) {
			OnlineDevicesAccordionItem.MaxHeight = Double.PositiveInfinity;
			SerialPortAccordionItem.MaxHeight = Double.PositiveInfinity;
			SimulatorsAccordionItem.MaxHeight = Double.PositiveInfinity;
			uxAccordion.UpdateLayout();
		}

		private void SimulatorsAccordionItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			_viewModel.ShowSimulatorsPanelCommand.Execute(null);
		}

		private void OnlineDevicesAccordionItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e) {
			_viewModel.ShowOnlineDevicesPanelCommand.Execute(null);
		}

		/// <summary>
		/// The casts run in order and each match overwrites the previous one, so a serial
		/// connection wins over a slave, which wins over a simulator. If nothing matches, null is
		/// passed to TryToSelect.
		/// </summary>
		private void onDevicesListMouseDoubleClick(object sender, MouseButtonEventArgs e) {
			IIVSDevice selectedIIVSDevice = null;
			DeviceTreeView treeView = (DeviceTreeView)sender;
			IIVSDevice device = treeView.SelectedItem as IIVSDevice;
			if (device != null) {
				selectedIIVSDevice = device;
			}
			ISimulatorDevice simulator = treeView.SelectedItem as ISimulatorDevice;
			if (simulator != null) {
				selectedIIVSDevice = simulator.OnlineDevice;
			}
			IIVSSlave slave = treeView.SelectedItem as IIVSSlave;
			if (slave != null) {
				selectedIIVSDevice = slave.OnlineDevice;
			}
			// A connection with no online device is first enabled through the PPP command, and
			// selection then happens in OnPPPChannelEnabled instead of here.
			ISerialPortConnection pppIVSDevice = treeView.SelectedItem as ISerialPortConnection;
			if (pppIVSDevice != null) {
				//Пробуем активировать
				if (pppIVSDevice.OnlineDevice == null) {
					//так-как это асинхронный код, то мы будем ждать результат 
					_viewModel.PPPChannelEnabled += OnPPPChannelEnabled;
					_viewModel.EnablePPPCommand.Execute(null);

					return;
				} else {
					selectedIIVSDevice = pppIVSDevice.OnlineDevice;
				}
			}
			
			_viewModel.TryToSelect(selectedIIVSDevice);
		}

		/// <summary>
		/// The serial tree's selection is the entry EnablePPPChannelCommand starts.
		/// </summary>
		private void SerialTree_SelectedItemChanged(object sender, RoutedPropertyChangedEventArgs<object> e) {
			// Stores the raw selected object, whatever its type.
			_viewModel.SerialDeviceSelectedItem = e.NewValue;
		}

		/// <summary>
		/// Selects only when enabling succeeded and a connection came back. On failure the current
		/// selection stays unchanged.
		/// </summary>
		private void OnPPPChannelEnabled(ISerialPortConnection spc , bool result) {

			//Так как это действие нам нужно совершить один раз
			OnlineDeviceDropContainerViewModel.DeviceJobSelectionViewModel.PPPChannelEnabled -= OnPPPChannelEnabled;

			if (result && spc != null) {
				_viewModel.TryToSelect(spc);
			}
		}

		/// <summary>
		/// Releases the help browser and its binding, unhooks the visibility handler added in the
		/// constructor, then disposes the view model.
		/// </summary>
		public override void Dispose() {
			webBrowser.DataContext = null;
			webBrowser.Dispose();
			browserContentControl.Content = null;
			SerialPortAccordionItem.IsVisibleChanged -= SerialPortAccordionItem_OnIsVisibleChanged;
			_viewModel.Dispose();
		}

		private void SerialPortAccordionItem_OnIsVisibleChanged(object sender, DependencyPropertyChangedEventArgs e) {

			// Skips the recalculation until the accordion has a measured height and items to
			// count.
			if (uxAccordion.ActualHeight == 0 || uxAccordion.Items == null)
				return;

			// If the serial item disappears while it is open, selection moves to online devices so
			// no hidden item stays selected.
			if (!(bool)e.NewValue && SerialPortAccordionItem.IsSelected)
				uxAccordion.SelectedItem = OnlineDevicesAccordionItem;

			// The cap shrinks by 26 per other visible item, minus 8. With height 600 and three
			// visible items it is 600 - 2*26 - 8 = 540, and the serial item gets 600 - 1*26 - 8 =
			// 566.
			OnlineDevicesAccordionItem.MaxHeight = uxAccordion.ActualHeight -
																		 (uxAccordion.Items.Cast<AccordionItem>().Count(item => item.Visibility == Visibility.Visible) - 1) * 26 - 8;

			if ((bool)e.NewValue) {
				SerialPortAccordionItem.MaxHeight = uxAccordion.ActualHeight -
					(uxAccordion.Items.Cast<AccordionItem>().Count(item => item.Visibility == Visibility.Visible) - 2) * 26 - 8;
			} else {
				// While the serial item is hidden, the serial list is held at zero height.
				SerialPortAccordionItem.MaxHeight = 0;
			}
		}
	}
}
