/*
 * Code-behind for the cluster network setup screen. It builds the view model, points the embedded
 * help browser at the cluster configuration page, and manages a grid with a left online-devices
 * panel, a central area and a right help panel. When a side panel is dragged narrow enough, it
 * collapses to a fixed strip and the view model's hidden flag is set. That panel's button later
 * queues LeftPanelMove or RightPanelMove to recompute the star weights, then runs the view model's
 * show command. Simulator list items start drags that the cluster controls receive, and Dispose
 * releases the browser.
 */
#region

using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Threading;
using Common.Enums;
using Common.Interfaces;
using Common.Interfaces.Device;
using HelpOnLine;
using UIController.Helpers;
using UIController.ViewModels.ClusterNetworkSetup;
using IMainWindow = UIController.WindowsInterfaces.IMainWindow;

#endregion

namespace IVS_UI.Views.ClusterNetworkSetup
{
    public partial class ClusterNetworkSetupView : BaseViewControl,
                                           UIController.WindowsInterfaces.IClusterNetworkSetupView
    {
        private readonly ClusterNetworkSetupViewModel _viewModel;

        public ClusterNetworkSetupView(IMainWindow mainWindow, Boolean netautoset)
        {
            // The view model gets the main window and the netautoset flag. DataContext is set
            // after InitializeComponent, so bindings resolve once the elements exist.
            _viewModel = new ClusterNetworkSetupViewModel(mainWindow, netautoset);

            InitializeComponent();

            DataContext = _viewModel;

            // The help page is set on the shared HelpOnLineContext.Current, so anything else bound
            // to that context sees the change. The browser then binds to it.
            HelpOnLineContext.Current.SourceUriFileName = OnlineHelpResourceHelper.Current.GetStringUriFromTheme("ClusterConfigurationWindow.htm");
            webBrowser.DataContext = HelpOnLineContext.Current;


            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
        }

        /// <summary>
        /// Puts every column back to the default widths stored in the fields below.
        /// </summary>
        public void RestoreUI()
        {
            CentralDevicesColumn.Width = CENTRAL_DEVICES_COLUMN;
            CentralButtonsColumn.Width = CENTRAL_BUTTONS_COLUMN;
            CentralColumn.Width = CENTRAL_COLUMN;
            RightFirstColumn.Width = RIGHT_FIRST_COLUMN;
            RightSecondColumn.Width = RIGHT_SECOND_COLUMN;
            LeftFirstColumn.Width = LEFT_FIRST_COLUMN;
            LeftSecondColumn.Width = LEFT_SECOND_COLUMN;
        }

        /// <summary>
        /// Default layout: the first column on each side sizes to its content, and the panel
        /// columns start at 0 px. The central column gets a weight of 55 star, and its devices and
        /// buttons sub-columns split 6:4.
        /// </summary>
        private GridLength LEFT_FIRST_COLUMN = new GridLength(1, GridUnitType.Auto);
        private GridLength LEFT_SECOND_COLUMN = new GridLength(0, GridUnitType.Pixel);
        private GridLength CENTRAL_COLUMN = new GridLength(55, GridUnitType.Star);
        private GridLength RIGHT_SECOND_COLUMN = new GridLength(0, GridUnitType.Pixel);
        private GridLength RIGHT_FIRST_COLUMN = new GridLength(1, GridUnitType.Auto);
        private GridLength CENTRAL_DEVICES_COLUMN = new GridLength(6, GridUnitType.Star);
        private GridLength CENTRAL_BUTTONS_COLUMN = new GridLength(4, GridUnitType.Star);

        private void HelpPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The collapse runs only once: when help has been dragged to 130 px or narrower and is
            // not already marked hidden.
            if (e.NewSize.Width > 130 || _viewModel.IsHelpTabItemHidden)
            {
                return;
            }

            // Help collapses to a fixed 30 px strip, and the left panel is frozen at its current
            // pixel width. That width is capped at the layout width less 358, so a 1000 px layout
            // gives a cap of 642.
            _viewModel.IsHelpTabItemHidden = true;
            double width = LayoutRoot.ActualWidth;
            RightFirstColumn.Width = new GridLength(30, GridUnitType.Pixel);
            RightFirstColumn.MaxWidth = 30;
            RightSecondColumn.Width = new GridLength(0, GridUnitType.Pixel);
            RightSecondColumn.MaxWidth = 0;
            LeftSecondColumn.Width = new GridLength(LeftSecondColumn.ActualWidth);
            LeftSecondColumn.MaxWidth = width - 320 - 38;
        }

        private void HelpButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // The resize and the command are queued at ApplicationIdle, so they run after the
            // current mouse event finishes. The columns are resized before the show command
            // executes.
            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                new System.Action(
                    () =>
                    {
                        RightPanelMove();
                        _viewModel.ShowHelpTabItemCommand.Execute(null);
                    }));
        }

        private void LeftPanelMove()
        {
            double width = LayoutRoot.ActualWidth;
            double helpWidth = RightSecondColumn.ActualWidth;
            double centralWidth = CentralColumn.ActualWidth;

            // Narrow layout: central is weighted to 320 px of the width. The rest is split evenly
            // between left and help, or goes entirely to left when help is hidden, because
            // Convert.ToInt16(true) is 1. At 800 px: central 0.4, left 0.3 and help 0.3, or left
            // 0.6 when help is hidden.
            if (width <= 828)
            {
                double centralColumn = 320/width;
                double leftColumn = (1 - centralColumn)/
                                (2 - Convert.ToInt16(_viewModel.IsHelpTabItemHidden));
                double helpColumn = leftColumn;
                LeftFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
                LeftFirstColumn.MaxWidth = double.MaxValue;
                LeftSecondColumn.Width = new GridLength(leftColumn, GridUnitType.Star);
                CentralColumn.Width = new GridLength(centralColumn, GridUnitType.Star);

                if (!_viewModel.IsHelpTabItemHidden)
                {
                    RightSecondColumn.Width = new GridLength(helpColumn, GridUnitType.Star);
                }

                LeftSecondColumn.MaxWidth = double.MaxValue;
            }
            else if (centralWidth <= 530)
            {
                double leftColumn = 250/width;
                double centralColumn = 320/width;
                double helpColumn = (1 - leftColumn - centralColumn);
                LeftFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
                LeftFirstColumn.MaxWidth = double.MaxValue;
                LeftSecondColumn.Width = new GridLength(leftColumn, GridUnitType.Star);
                CentralColumn.Width = new GridLength(centralColumn, GridUnitType.Star);
                RightSecondColumn.Width = new GridLength(helpColumn, GridUnitType.Star);
                LeftSecondColumn.MaxWidth = double.MaxValue;
            }
            else
            {
                // Wider central column: left takes a 250 px share, central gives up 212 px and
                // help keeps its current share. At 1200 px with central 600 and help 300, that
                // gives left about 0.208, central about 0.323 and help 0.25.
                double leftColumn = 250/width;
                double centralColumn = (centralWidth - 212)/width;
                double helpColumn = helpWidth/width;
                LeftFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
                LeftFirstColumn.MaxWidth = double.MaxValue;
                LeftSecondColumn.Width = new GridLength(leftColumn, GridUnitType.Star);
                CentralColumn.Width = new GridLength(centralColumn, GridUnitType.Star);

                // A collapsed help column has zero actual width, so its existing weight is left
                // alone.
                if (helpColumn > 0)
                {
                    RightSecondColumn.Width = new GridLength(helpColumn, GridUnitType.Star);
                }

                LeftSecondColumn.MaxWidth = double.MaxValue;
            }
        }

        /// <summary>
        /// Mirror of LeftPanelMove for reopening help; "leftWidth" here is the left panel's current
        /// width, which keeps its share.
        /// </summary>
        private void RightPanelMove()
        {
            double width = LayoutRoot.ActualWidth;
            double leftWidth = LeftSecondColumn.ActualWidth;
            double centralWidth = CentralColumn.ActualWidth;

            if (width <= 828)
            {
                double centralColumn = 320/width;
                // This mirrors the narrow case above with the flags swapped: when the online
                // devices panel is hidden, help takes all the remaining weight.
                double rightColumn = (1 - centralColumn)/
                                (2 - Convert.ToInt16(_viewModel.IsOnlineDevicesPanelHidden));
                double leftColumn = rightColumn;
                RightFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
                RightFirstColumn.MaxWidth = double.MaxValue;
                RightSecondColumn.Width = new GridLength(rightColumn, GridUnitType.Star);
                CentralColumn.Width = new GridLength(centralColumn, GridUnitType.Star);

                if (!_viewModel.IsOnlineDevicesPanelHidden)
                {
                    LeftSecondColumn.Width = new GridLength(leftColumn, GridUnitType.Star);
                }

                RightSecondColumn.MaxWidth = double.MaxValue;
            }
            else if (centralWidth <= 530)
            {
                double rightColumn = 250/width;
                double centralColumn = 320/width;
                double leftColumn = (1 - rightColumn - centralColumn);
                RightFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
                RightFirstColumn.MaxWidth = double.MaxValue;
                RightSecondColumn.Width = new GridLength(rightColumn, GridUnitType.Star);
                CentralColumn.Width = new GridLength(centralColumn, GridUnitType.Star);
                LeftSecondColumn.Width = new GridLength(leftColumn, GridUnitType.Star);
                RightSecondColumn.MaxWidth = double.MaxValue;
            }
            else
            {
                double rightColumn = 250/width;
                // Central gives up 220 px here rather than the 212 used in LeftPanelMove. The left
                // weight is always rewritten from the panel's actual width.
                double centralColumn = (centralWidth - 220)/width;
                double leftColumn = leftWidth/width;
                RightFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
                RightFirstColumn.MaxWidth = double.MaxValue;
                RightSecondColumn.Width = new GridLength(rightColumn, GridUnitType.Star);
                CentralColumn.Width = new GridLength(centralColumn, GridUnitType.Star);
                LeftSecondColumn.Width = new GridLength(leftColumn, GridUnitType.Star);
                RightSecondColumn.MaxWidth = double.MaxValue;
            }
        }

        private void SimulatorListItem_PreviewMouseLeftButtonDown(object sender, MouseEventArgs e)
        {
            // A drag starts only while the left button is down. The clicked element is walked up
            // to its ListBoxItem, and DoDragDrop blocks until the drop completes or is cancelled.
            if (e.LeftButton != MouseButtonState.Pressed)
                return;
            // The drop containers read the dragged device under the ISimulatorDevice format name.
            ListBoxItem item = _viewModel.FindAnchestor<ListBoxItem>((DependencyObject) e.OriginalSource);
            if (item != null)
                DragDrop.DoDragDrop(item, new DataObject(typeof(ISimulatorDevice).Name, item.DataContext), DragDropEffects.Move);
        }

        private void LeftBorder_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            // The online devices panel collapses once, when its border reaches 40 px or narrower,
            // to a fixed 42 px strip. Help is then frozen at its pixel width, capped at the layout
            // width less 358.
            if (e.NewSize.Width <= 40 && !_viewModel.IsOnlineDevicesPanelHidden)
            {
                _viewModel.IsOnlineDevicesPanelHidden = true;
                double width = LayoutRoot.ActualWidth;
                LeftFirstColumn.Width = new GridLength(42, GridUnitType.Pixel);
                LeftFirstColumn.MaxWidth = 42;
                LeftSecondColumn.Width = new GridLength(0, GridUnitType.Pixel);
                LeftSecondColumn.MaxWidth = 0;
                RightSecondColumn.Width = new GridLength(RightSecondColumn.ActualWidth);
                RightSecondColumn.MaxWidth = width - 320 - 38;
            }
        }

        private void SimulatorsButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
        }

        private void OnlineDeviceButton_PreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Dispatcher.BeginInvoke(DispatcherPriority.ApplicationIdle,
                                   new System.Action(
                                       () =>
                                       {
                                           LeftPanelMove();
                                           _viewModel.ShowOnlineDevicesPanelCommand.Execute(null);
                                       }));
        }

        private void SimulatorsAccordionItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _viewModel.ShowSimulatorsPanelCommand.Execute(null);
        }

        private void OnlineDevicesAccordionItem_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            _viewModel.ShowOnlineDevicesPanelCommand.Execute(null);
        }

        private void onDevicesListMouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            var tree = (DrabeVan.Controls.DeviceTreeView) sender;
            object selectedItem = tree.SelectedItem;

            // Only models and simulator devices trigger the add. AddClusterDevice takes no
            // argument, so the selected item is only type-checked here.
            if (selectedItem is IModel || selectedItem is ISimulatorDevice)
            {
                _viewModel.AddClusterDevice();
            }
        }

        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
        }

        private void OnUnloaded(object sender, RoutedEventArgs e)
        {
            // Releases the view model's handlers whenever the view is unloaded.
            _viewModel.UnRegisterHandlers();
        }

        public override void Dispose()
        {
            webBrowser.DataContext = null;
            // The binding is cleared before the browser is disposed, and the content control is
            // then emptied.
            webBrowser.Dispose();
            browserContentControl.Content = null;
        }
    }
}
