/*
 * Code-behind for the monitor-mode screen. It builds a MonitorModeViewModel, links task-tree,
 * view-model and help-browser events to handlers, and resizes grid rows and columns as side, upper
 * and bottom panels are opened or collapsed. Panel sizing shares the view model's flags
 * (IsJobTabItemHidden, IsControlTabItemHidden, IsUpperTabsVisible, SelectedBottomTab) with the
 * size-changed handlers, so those flags decide whether a collapse runs again. Help links clicked
 * before the browser has loaded are held in _currentLink and _isClick until a Loaded or
 * LoadCompleted handler can navigate. The constructor subscribes the handlers, onLoaded subscribes
 * the view model and does a one-time layout, onUnloaded unsubscribes the view model, and Dispose
 * detaches everything.
 */
using System;
using System.ComponentModel.Composition;
using System.IO;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using AbstractTaskTreeControl;
using BaseInterfaces;
using Common;
using Common.Delegates;
using Common.Enums;
using Common.Interfaces;
using HelpOnLine;
using UIController.Helpers;
using UIController.ViewModels.Base;
using UIController.ViewModels.JobConfigurationMode;
using UIController.ViewModels.Monitor;
using UIController.ViewModels.Popups.UiSettingsViewModel;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.MonitorMode {
    [Export]
    public partial class MonitorModeView : BaseViewControl, IMonitorModeView {
        /// <summary>
        /// Created in the constructor and set to null by Dispose; onUnloaded and the three
        /// tab-visibility handlers return early when it is null.
        /// </summary>
        MonitorModeViewModel _viewModel;
        /// <summary>
        /// True until the first onLoaded has done the one-time layout, so later reloads keep the
        /// user's panel sizes.
        /// </summary>
        bool _firstTimeLoaded;
        /// <summary>
        /// Set when a link is clicked before the browser has loaded; whichever of
        /// WebBrowserOnLoaded or WebBrowser_LoadCompleted navigates first clears it.
        /// </summary>
        bool _isClick;
        /// <summary>
        /// Set by the first LoadCompleted and never reset; WebBrowserOnLoaded navigates only once
        /// it is true.
        /// </summary>
        bool _isLoaded;
        /// <summary>
        /// Link kept for deferred navigation; WebBrowserNavigateToLink(null) falls back to it.
        /// </summary>
        string _currentLink;

        /// <summary>
        /// Passed to SubscribeToEvents on every Loaded, not only the first.
        /// </summary>
        IJobBase _initialJob;

        /// <summary>
        /// InitializeComponent has to run before any named control (AbstractTaskTreeControl,
        /// WebBrowser) is touched, because the XAML loading is what assigns those fields.
        /// </summary>
        public MonitorModeView(UIController.WindowsInterfaces.IMainWindow mainWindow, IJobBase initialJob, IImageAcquisitionRecipeBase defaultRecipe = null)
        {
            _initialJob = initialJob;
            InitializeComponent();
            Loaded += onLoaded;
            _firstTimeLoaded = true;
            AbstractTaskTreeControl.GetDomainObjectPropertyView+=AbstractTaskTreeControlOnGetDomainObjectPropertyView;
            AbstractTaskTreeControl.GotFocus += OnPropertiesContainerGotFocus;
            AbstractTaskTreeControl.DragDropTool+= OnAttControlDragDropTool;
            // The first help page is the monitor window's own page; the browser picks it up
            // through its DataContext.
            HelpOnLineContext.Current.SourceUriFileName = OnlineHelpResourceHelper.Current.GetStringUriFromTheme("MonitorWindow.htm");
            WebBrowser.DataContext = HelpOnLineContext.Current;

            _viewModel = new MonitorModeViewModel(mainWindow, initialJob, defaultRecipe);
            _viewModel.CurrentIptChanged += OnCurrentIptChanged;
            _viewModel.CurrentJobChange += OnCurrentJobChanged;
            _viewModel.HyperlinkClicked += OnHyperlinkClicked;
            WebBrowser.LoadCompleted += WebBrowser_LoadCompleted;
            // DataContext is set only after the view-model handlers are attached, so bindings
            // never see a model whose events the view has not subscribed to yet.
            DataContext = _viewModel;
            // Unloaded pairs with Loaded: the view model is unsubscribed on unload and subscribed
            // again on the next load, so the view can be detached and reattached.
            Unloaded += onUnloaded;
        }

        /// <summary>
        /// Returns the screen to its default layout. LeftPanelMove runs first mainly to clear the
        /// MaxWidth caps that a collapse puts on the left columns; the widths it sets are then
        /// replaced by the default fields below.
        /// </summary>
        public void RestoreUI() {
            LeftPanelMove();
            _viewModel.ShowNetworkTabItemCommand.Execute(null);
            CentralColumn.Width = CENTRAL_COLUMN;
            RightFirstColumn.Width = RIGHT_FIRST_COLUMN;
            RightSecondColumn.Width = RIGHT_SECOND_COLUMN;
            LeftFirstColumn.Width = LEFT_FIRST_COLUMN;
            LeftSecondColumn.Width = LEFT_SECOND_COLUMN;
            (DataContext as MonitorModeViewModel).IsStatisticsChartViewChecked = true;
            (DataContext as MonitorModeViewModel).SelectedLeftTab = UiSettingsViewModel.Current.IsConfigurationVisible.Value ? MonitorLeftTabs.Job : MonitorLeftTabs.Statistics;

            // Zero height collapses the bottom border; SetBottomPanelSize reopens it by setting
            // the height to NaN (auto).
            BottomBorder.Height = 0;
            (DataContext as MonitorModeViewModel).SelectedBottomTab = MonitorBottomTabs.None;
            (DataContext as MonitorModeViewModel).IsControlTabItemSelected = true;
            (DataContext as MonitorModeViewModel).IsUpperTabsVisible = true;
            // Both vision controls are zoomed to fit, and ResetPanelsSize then rebuilds the row
            // heights from the current settings.
            MultiVisionControlLite.ZoomToFitCommand.Execute(null);
            VisionControl.ZoomToFit();
            ResetPanelsSize();
        }


        /// <summary>
        /// Defaults applied by RestoreUI: left buttons auto-sized, left content 0.4 star, center 1
        /// star, right content closed at 0 px, right buttons auto-sized.
        /// </summary>
        private GridLength LEFT_FIRST_COLUMN = new GridLength(1, GridUnitType.Auto);
        private GridLength LEFT_SECOND_COLUMN = new GridLength(0.4, GridUnitType.Star);
        private GridLength CENTRAL_COLUMN = new GridLength(1, GridUnitType.Star);
        private GridLength RIGHT_SECOND_COLUMN = new GridLength(0, GridUnitType.Pixel);
        private GridLength RIGHT_FIRST_COLUMN = new GridLength(1, GridUnitType.Auto);
            
        #region Events

        private void AbstractTaskTreeControlOnPropertiesViewChanged(object sender, EventArgs eventArgs)
        {
            if(AbstractTaskTreeControl.CurrentItem is System.Xml.XmlElement)
            {                
                string urlAdress = OnlineHelpResourceHelper.Current.GetStringUriFromTheme((AbstractTaskTreeControl.CurrentItem as System.Xml.XmlElement).LocalName + ".htm");
                bool exists = System.IO.File.Exists(urlAdress);
                HelpOnLineContext.Current.SourceUriFileName = exists ? urlAdress : null;
            }
            else
                HelpOnLineContext.Current.SourceUriFileName = null;
            WebBrowser.DataContext = HelpOnLineContext.Current;
        }

        /// <summary>
        /// The help tab is selected in both branches. If the browser is loaded the link opens now;
        /// otherwise it is stored and a one-shot Loaded handler is added.
        /// </summary>
        void OnHyperlinkClicked(object sender, string arg)
        {                        
            if (WebBrowser.IsLoaded)
            {
                _viewModel.IsHelpTabItemSelected = true;
                WebBrowserNavigateToLink(arg);
            }
            else
            {
                _isClick = true;
                // WebBrowserOnLoaded removes itself, so repeated clicks before loading do not pile
                // up handlers.
                WebBrowser.Loaded += WebBrowserOnLoaded;
                _currentLink = arg;
                _viewModel.IsHelpTabItemSelected = true;
            }
        }

        /// <summary>
        /// Navigates only if a page has already finished loading; otherwise the pending link is
        /// left for WebBrowser_LoadCompleted, which also checks _isClick. The handler detaches
        /// itself in either case.
        /// </summary>
        void WebBrowserOnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            if (_isLoaded)
            {
                WebBrowserNavigateToLink(null);
                _isClick = false;
            }
            WebBrowser.Loaded -= WebBrowserOnLoaded;
        }

 
        /// <summary>
        /// Opens a page of the current help folder in the help browser: the clicked link, or the
        /// one kept while the browser was not loaded yet.
        /// </summary>
        private void WebBrowserNavigateToLink(string link)
        {
            // GetStringUriFromTheme turns the page name into a URI string inside the current help
            // folder.
            WebBrowser.Navigate(new Uri(OnlineHelpResourceHelper.Current.GetStringUriFromTheme(link ?? _currentLink)));
        }

        /// <summary>
        /// Clearing _isClick after the navigation stops the LoadCompleted raised by that same
        /// navigation from starting another one.
        /// </summary>
        void WebBrowser_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs navigationEventArgs)
        {
            if (_isClick)
            {
                WebBrowserNavigateToLink(null);
                _isClick = false;
            }
            _isLoaded = true;
        }


        /// <summary>
        /// A new job can change which panels have content, so the row heights are rebuilt.
        /// </summary>
        private void OnCurrentJobChanged()
        {
            ResetPanelsSize();
        }

        /// <summary>
        /// The tree asks the view model for a property view; dataContextDomainObject is not passed
        /// on.
        /// </summary>
        IPropertiesViewBase AbstractTaskTreeControlOnGetDomainObjectPropertyView(object choiceDomainObject, object dataContextDomainObject, string family, string model) {
            return _viewModel.GetPropertyView(choiceDomainObject, family, model);
        }

        /// <summary>
        /// Keeps the tree's selected item in step with the view model's current key.
        /// </summary>
        private void OnCurrentIptChanged(int iptkey)
        {
            AbstractTaskTreeControl.SetSelectedIpt(iptkey);
        }

        /// <summary>
        /// Only DropToolInAttArgs are handled; any other EventArgs are ignored.
        /// </summary>
        private void OnAttControlDragDropTool(object sender, EventArgs e) {
            DropToolInAttArgs arg = e as DropToolInAttArgs;
            if (arg != null) {
                _viewModel.SetVisionToolChild(arg.ParentIptKay, arg.ChildIptKay);
            }
        }
        #endregion Events

        #region Left column

        /// <summary>
        /// Dragging the left border to 30 px or less collapses the left panel to its button strip.
        /// The IsJobTabItemHidden check stops the size change caused by the collapse from running
        /// it again.
        /// </summary>
        private void LeftBorderSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.NewSize.Width <= 30 && !_viewModel.IsJobTabItemHidden)
            {
                SetLeftButtonSize();
            }
        }

        /// <summary>
        /// Same idea on the right with a 140 px threshold. The hidden flag is set first, so
        /// SizeChanged events raised by the width changes below do nothing.
        /// </summary>
        private void RightBorderSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.NewSize.Width <= 140 && !_viewModel.IsControlTabItemHidden)
            {
                _viewModel.IsControlTabItemHidden = true;

                var width = LayoutRoot.ActualWidth;
                // The button column is auto-sized but capped at 30 px, and the content column is
                // closed.
                RightFirstColumn.Width = new GridLength(30, GridUnitType.Auto);
                RightFirstColumn.MaxWidth = 30;

                RightSecondColumn.Width = new GridLength(0, GridUnitType.Pixel);
                RightSecondColumn.MaxWidth = 0;

                // The left content column is frozen at its current pixel width and capped at the
                // layout width minus 358. Example: at 1200 px the cap is 842.
                LeftSecondColumn.Width = new GridLength(LeftSecondColumn.ActualWidth);
                LeftSecondColumn.MaxWidth = width - 320 - 38;
            }
        }


        /// <summary>
        /// Collapses the left panel to its button strip and freezes the right content column at its
        /// pixel width under the same width-minus-358 cap. Also used by onLoaded and
        /// AttTabVisibilityChannged when no left tab is selected.
        /// </summary>
        private void SetLeftButtonSize()
        {
            _viewModel.IsJobTabItemHidden = true;
            var width = LayoutRoot.ActualWidth;
            LeftFirstColumn.Width = new GridLength(0, GridUnitType.Auto);
            LeftFirstColumn.MaxWidth = 30;
            LeftSecondColumn.Width = new GridLength(0, GridUnitType.Pixel);
            LeftSecondColumn.MaxWidth = 0;
            RightSecondColumn.Width = new GridLength(RightSecondColumn.ActualWidth);
            RightSecondColumn.MaxWidth = width - 320 - 38;
        }

        /// <summary>
        /// An upper border under 40 px collapses the image row; UpperButtonPreviewMousDown shows it
        /// again.
        /// </summary>
        private void UpperBorderSizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (e.NewSize.Height < 40 && _viewModel.IsUpperTabsVisible)
            {
                SetUpperButtonPanelSize();
                _viewModel.IsUpperTabsVisible = false;
            }
            
        }
     
        /// <summary>
        /// Reopens the left panel and sets star widths as fractions of the layout width. Because
        /// star values only count relative to each other, each fraction works like that many pixels
        /// out of the whole.
        /// </summary>
        private void LeftPanelMove()
        {
            double whole = LayoutRoot.ActualWidth;
            double rightOld = RightSecondColumn.ActualWidth;
            double centerOld = CentralColumn.ActualWidth;

            // At 800 px the center factor is 0.4; with the right panel open, left and right each
            // get 0.3, and with it hidden the left gets 0.6.
            if (whole <= 828) {
                double centerNew = 320 / whole;
                // Convert.ToInt16 maps true to 1 and false to 0, so the divisor is 1 or 2.
                double leftNew = (1 - centerNew) / (2 - Convert.ToInt16(_viewModel.IsControlTabItemHidden));
                double rightNew = leftNew;

                LeftFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
                // MaxValue removes the 30 px and 0 px caps set by SetLeftButtonSize, so the panel
                // can grow again.
                LeftFirstColumn.MaxWidth = Double.MaxValue;
                LeftSecondColumn.Width = new GridLength(leftNew, GridUnitType.Star);
                CentralColumn.Width = new GridLength(centerNew, GridUnitType.Star);
                // When the right panel is hidden, its zero width is left as it is.
                if (!_viewModel.IsControlTabItemHidden)
                    RightSecondColumn.Width = new GridLength(rightNew, GridUnitType.Star);

                LeftSecondColumn.MaxWidth = Double.MaxValue;
            } else if (centerOld <= 570) {
                // Center at 570 px or less: left gets 250 px, center 320 px, and the right gets
                // the rest. Example: at 1000 px the fractions are 0.25, 0.32 and 0.43.
                var leftNew = 250 / whole;
                var centerNew = 320 / whole;
                var rightCalc = 1 - leftNew - centerNew;
                LeftFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
                LeftFirstColumn.MaxWidth = Double.MaxValue;
                LeftSecondColumn.Width = new GridLength(leftNew, GridUnitType.Star);
                CentralColumn.Width = new GridLength(centerNew, GridUnitType.Star);
                RightSecondColumn.Width = new GridLength(rightCalc, GridUnitType.Star);
                LeftSecondColumn.MaxWidth = Double.MaxValue;
            } else {
                // Wide center: left gets 250 px, the center gives up 222 px, and the right keeps
                // its old width. Example: at 1400 px with center 900 and right 300, the fractions
                // are about 0.179, 0.484 and 0.214.
                var leftNew = 250 / whole;
                var centerNew = (centerOld - 222) / whole;
                var rightNew = rightOld / whole;

                LeftFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
                LeftFirstColumn.MaxWidth = Double.MaxValue;
                LeftSecondColumn.Width = new GridLength(leftNew, GridUnitType.Star);
                CentralColumn.Width = new GridLength(centerNew, GridUnitType.Star);
                RightSecondColumn.Width = new GridLength(rightNew, GridUnitType.Star);

                LeftSecondColumn.MaxWidth = Double.MaxValue;
            }
        }
     
        #endregion

        #region Right column

        /// <summary>
        /// Mirrors LeftPanelMove with the sides swapped.
        /// </summary>
        private void RightPanelMove()
        {
            double width = LayoutRoot.ActualWidth;
            double leftOld = LeftSecondColumn.ActualWidth;
            double centerOld = CentralColumn.ActualWidth;

            if (width <= 828)
            {
                var centerNew = 320 / width;
                // Here the divisor follows IsJobTabItemHidden, so with the left panel collapsed
                // the right takes the whole remainder: at 800 px it gets 0.6.
                var rightNew = (1 - centerNew) / (2 - Convert.ToInt16(_viewModel.IsJobTabItemHidden));
                var leftNew = rightNew;

                // These lines clear only the right-hand caps set by RightBorderSizeChanged; a
                // collapsed left panel keeps its caps.
                RightFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
                RightFirstColumn.MaxWidth = Double.MaxValue;
                RightSecondColumn.Width = new GridLength(rightNew, GridUnitType.Star);
                CentralColumn.Width = new GridLength(centerNew, GridUnitType.Star);
                if (!_viewModel.IsControlTabItemHidden)
                    LeftSecondColumn.Width = new GridLength(leftNew, GridUnitType.Star);
                RightSecondColumn.MaxWidth = Double.MaxValue;
            }
            else if (centerOld <= 570)
            {
                var rightNew = 250 / width;
                var centerNew = 320 / width;
                var leftNew = 1 - rightNew - centerNew;
                RightFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
                RightFirstColumn.MaxWidth = Double.MaxValue;
                RightSecondColumn.Width = new GridLength(rightNew, GridUnitType.Star);
                CentralColumn.Width = new GridLength(centerNew, GridUnitType.Star);
                LeftSecondColumn.Width = new GridLength(leftNew, GridUnitType.Star);
                RightSecondColumn.MaxWidth = Double.MaxValue;
            }
            else
            {
                // Example: at 1400 px with center 900 and left 300, the right gets about 0.179,
                // the center 0.484 and the left 0.214.
                var rightNew = 250 / width;
                var centerNew = (centerOld - 222) / width;
                var leftNew = leftOld / width;


                RightFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
                RightFirstColumn.MaxWidth = Double.MaxValue;
                RightSecondColumn.Width = new GridLength(rightNew, GridUnitType.Star);
                CentralColumn.Width = new GridLength(centerNew, GridUnitType.Star);
                LeftSecondColumn.Width = new GridLength(leftNew, GridUnitType.Star);
                RightSecondColumn.MaxWidth = Double.MaxValue;
            }
        }

        #endregion


        private void LeftButtonClick(object sender, MouseButtonEventArgs e)
        {
            LeftPanelMove();
        }

        private void ControlButtonPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            // Queued at ApplicationIdle priority, so it runs after the dispatcher's pending input
            // and layout work. The ActualWidth values read by RightPanelMove then come from a
            // finished layout pass.
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                new Action(delegate()
                {
                   RightPanelMove();
                   _viewModel.IsControlTabItemSelected = true;
                   _viewModel.IsHelpTabItemSelected = false;
                   _viewModel.ShowControlTabItemCommand.Execute(null);
                }));
        }

        private void NetworkButtonPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
             // Deferred in the same way as the control button.
             Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                new Action(delegate()
                {
                    LeftPanelMove();
                    _viewModel.ShowNetworkTabItemCommand.Execute(null);
                }));
        }

        private void HelpButtonPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            Dispatcher.BeginInvoke(System.Windows.Threading.DispatcherPriority.ApplicationIdle,
                new Action(delegate()
                {
                    RightPanelMove();
                    _viewModel.IsControlTabItemSelected = false;
                    _viewModel.IsHelpTabItemSelected = true;
                    _viewModel.ShowHelpTabItemCommand.Execute(null);
                }));
            
        }

        /// <summary>
        /// Rebuilds the row heights first, then marks the upper tabs visible again.
        /// </summary>
        private void UpperButtonPreviewMousDown(object sender, MouseButtonEventArgs e)
        {
            ResetPanelsSize();
            _viewModel.IsUpperTabsVisible = true;
        }

        private void BottomBorderSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Unlike the upper border, there is no flag check here, so every shrink below 40 px
            // collapses the bottom row again.
            if (e.NewSize.Height < 40)
            {
                SetBottomButtonPanelSize();
                _viewModel.SelectedBottomTab = MonitorBottomTabs.None;
            }
        }

        private void BottomButtonClick(object sender, MouseButtonEventArgs e)
        {
            // The Tag text must name a MonitorBottomTabs member; otherwise Enum.Parse throws an
            // ArgumentException.
            var itemName = Enum.Parse(typeof(MonitorBottomTabs), (sender as FrameworkElement).Tag.ToString());
            _viewModel.SelectedBottomTab = (MonitorBottomTabs) itemName;
            ResetPanelsSize();
        }

        private void LeftTabClick(object sender, MouseButtonEventArgs e)
        {
            // Same rule as the bottom tabs, with MonitorLeftTabs.
            var itemName = Enum.Parse(typeof(MonitorLeftTabs), (sender as FrameworkElement).Tag.ToString());
            _viewModel.SelectedLeftTab = (MonitorLeftTabs)itemName;
            ResetPanelsSize();
        }

        /// <summary>
        /// Gives the image row one star again. With image and result transfer off, a bottom tab is
        /// chosen from the settings and the image row is collapsed. With it on, the bottom row
        /// collapses when no bottom tab is selected and opens otherwise.
        /// </summary>
        private void ResetPanelsSize()
        {
            ImageRow.Height = new GridLength(1, GridUnitType.Star);
            ImageRow.MaxHeight = Double.MaxValue;
            if (!UiSettingsViewModel.Current.EnabledImgAndResTransfer.Value)
            {
                SelectVisibleBottomTab();
                SetUpperButtonPanelSize();
            }
            else
            {
                if (_viewModel.SelectedBottomTab == MonitorBottomTabs.None)
                    SetBottomButtonPanelSize();
                else
                    SetBottomPanelSize();
            }
        }

        private void SetBottomPanelSize()
        {
            BottomFirstRow.Height = new GridLength(1, GridUnitType.Star);
            BottomFirstRow.MaxHeight = Double.MaxValue;
            // NaN makes the border auto-size, which undoes the zero height set by RestoreUI.
            BottomBorder.Height = Double.NaN;
        }

        #region Properties Binding

        void OnPropertiesContainerGotFocus(object sender, RoutedEventArgs e) {

            // The view is moved into PropertiesPresenter only when it is not already shown there.
            var propertiesViewContainer = (IPropertiesViewContainer)sender;
            // Set View
            if (propertiesViewContainer.PropertiesView != null && PropertiesPresenter.Content != propertiesViewContainer.PropertiesView) {
                // Remove from previous Container
                if (((FrameworkElement)propertiesViewContainer.PropertiesView).Parent != null) {

                    var propertyContainer = ((FrameworkElement)propertiesViewContainer.PropertiesView).Parent as ContentControl;
                    if (propertyContainer != null)
                        // Remove From Logical Tree if not removed anywhere, crush with Duplicate Adding to logical tree
                        propertyContainer.Content = null;
                }
                PropertiesPresenter.Content = propertiesViewContainer.PropertiesView;
            }


            // Removing the handler before adding it keeps exactly one subscription, however often
            // focus returns.
            propertiesViewContainer.PropertiesViewChanged -= OnPropertiesContainerPropertiesViewChanged;
            propertiesViewContainer.PropertiesViewChanged += OnPropertiesContainerPropertiesViewChanged;
        }

        /// <summary>
        /// Follows later view swaps of the same container. A null view clears the presenter.
        /// </summary>
        void OnPropertiesContainerPropertiesViewChanged(object sender, EventArgs e) {
            var propertiesViewContainer = (IPropertiesViewContainer)sender;
            if (PropertiesPresenter.Content == propertiesViewContainer.PropertiesView) {
                return;
            }
            // Remove from previous Container
            if (propertiesViewContainer.PropertiesView != null && ((FrameworkElement)propertiesViewContainer.PropertiesView).Parent != null) {

                var propertyContainer = ((FrameworkElement)propertiesViewContainer.PropertiesView).Parent as ContentControl;
                if (propertyContainer != null)
                    // Remove From Logical Tree if not removed anywhere, crush with Duplicate Adding to logical tree
                    propertyContainer.Content = null;
            }
            PropertiesPresenter.Content = propertiesViewContainer.PropertiesView;
        }
        #endregion

        void onLoaded(object sender, RoutedEventArgs e) {
            
            // Runs on every load so it pairs with UnsubscribeFromEvents in onUnloaded.
            _viewModel.SubscribeToEvents(_initialJob);

            if (_firstTimeLoaded) {

                // Layout follows the transfer setting; the left panel is collapsed when no left
                // tab is selected, and the filmstrip starts only when the setting asks for it.
                if (UiSettingsViewModel.Current.EnabledImgAndResTransfer.Value)
                    ResetPanelsSize();
                else
                    SetOptionAfterInvisibleImageTransfer();

                if (_viewModel.SelectedLeftTab == MonitorLeftTabs.None)
                    SetLeftButtonSize();

                _firstTimeLoaded = false;

                if (UiSettingsViewModel.Current.EnterMonitorIsPlay.Value)
                    _viewModel.RunFilmstrip();

            }

            // The tree is expanded on every load, not only the first.
            AbstractTaskTreeControl.ExpandAll();
        }

        void onUnloaded(object sender, RoutedEventArgs e) {

            if (_viewModel != null)
                _viewModel.UnsubscribeFromEvents();

        }

        /// <summary>
        /// Collapses the bottom row to its buttons; SetBottomPanelSize reopens it.
        /// </summary>
        private void SetBottomButtonPanelSize()
        {
            BottomFirstRow.Height = new GridLength(0, GridUnitType.Pixel);
            BottomFirstRow.MaxHeight = 0;
        }

        private void SetUpperButtonPanelSize()
        {
            ImageRow.Height = new GridLength(0, GridUnitType.Pixel);
            ImageRow.MaxHeight = 0;
        }

        /// <summary>
        /// Turning transfer off collapses the image area and hides the splitter. Turning it on
        /// restores only the 4 px splitter row; the other rows change on the next ResetPanelsSize.
        /// </summary>
        private void ImgAndResVisibleChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (!UiSettingsViewModel.Current.EnabledImgAndResTransfer.Value)
            {
                SetOptionAfterInvisibleImageTransfer();
            }
            else
            {
                CentralGridSplitterRow.Height = new GridLength(4);
            }
        }

        /// <summary>
        /// With transfer off the Image tab is never chosen, the image row and splitter are
        /// collapsed, and the bottom area is opened.
        /// </summary>
        private void SetOptionAfterInvisibleImageTransfer()
        {
            SelectVisibleBottomTab();
            SetBottomPanelSize();
            SetUpperButtonPanelSize();
            CentralGridSplitterRow.Height = new GridLength(0);
        }

        private void AttTabVisibilityChannged(object sender, DependencyPropertyChangedEventArgs e) {
            if (_viewModel == null)
                return;
            // If a left tab is hidden while selected, the view model picks another one; if none is
            // left, the panel collapses.
            if (!(bool) e.NewValue && (sender as TabItem).IsSelected)
                _viewModel.SetSelectedLeftTab();
            if (_viewModel.SelectedLeftTab == MonitorLeftTabs.None)
                SetLeftButtonSize();
        }

        private void BottomTabVisibilityChanged(object sender, DependencyPropertyChangedEventArgs e) {
            if (_viewModel == null)
                return;
            {
                // The bottom tab is chosen again from the settings and the bottom row is sized to
                // match.
                SelectVisibleBottomTab();

                if (_viewModel.SelectedBottomTab == MonitorBottomTabs.None)
                    SetBottomButtonPanelSize();
                else
                    SetBottomPanelSize();
            }
        }

        private void SelectVisibleBottomTab()
        {
            // Priority order: Image when transfer is on, then Console when the terminal is
            // visible, else None.
            if (UiSettingsViewModel.Current.EnabledImgAndResTransfer.Value)
                _viewModel.SelectedBottomTab = MonitorBottomTabs.Image;
            else if (UiSettingsViewModel.Current.IsTerminalMonitorVisible.Value)
                _viewModel.SelectedBottomTab = MonitorBottomTabs.Console;
            else
                _viewModel.SelectedBottomTab = MonitorBottomTabs.None;
        }

        private void AttRightTabVisibilityChannged(object sender, DependencyPropertyChangedEventArgs e) {
            // Hiding a right tab while the control tab is selected switches the selection to help.
            if (_viewModel != null)
                if (!(bool) e.NewValue && _viewModel.IsControlTabItemSelected)
                    _viewModel.IsHelpTabItemSelected = true;
        }

        #region Disposable

        /// <summary>
        /// Detaches the tree and view-model handlers, disposes the view model and browser and sets
        /// those fields to null, then disposes VisionControl. The null checks let Dispose run more
        /// than once.
        /// </summary>
        public override void Dispose()
        {
            if (AbstractTaskTreeControl != null)
            {
                AbstractTaskTreeControl.GetDomainObjectPropertyView -= AbstractTaskTreeControlOnGetDomainObjectPropertyView;
                AbstractTaskTreeControl.GotFocus -= OnPropertiesContainerGotFocus;
                AbstractTaskTreeControl.DragDropTool -= OnAttControlDragDropTool;
            }

            if (_viewModel != null)
            {
                _viewModel.CurrentIptChanged -= OnCurrentIptChanged;
                _viewModel.CurrentJobChange -= OnCurrentJobChanged;
                _viewModel.HyperlinkClicked -= OnHyperlinkClicked;
                _viewModel.Dispose();
                _viewModel.UnsubscribeFromEvents();
                _viewModel = null;
            }

            if (WebBrowser != null)
            {
                WebBrowser.Source = null;
                WebBrowser.Dispose();
                WebBrowser.LoadCompleted -= WebBrowser_LoadCompleted;
                WebBrowser.DataContext = null;
                WebBrowser = null;
            }

            if (VisionControl != null)
            {
                VisionControl.Dispose();
            }

        }

        #endregion

    }
    }
