/*
 * Hosts the liquid lens recalibration screen: the view builds its own view model from the job,
 * mode flag, main window and optional recipe, shows a vision control with a red region overlay,
 * and keeps a help browser beside a collapsible right panel. Hyperlink clicks raised by the view
 * model are turned into help browser navigation, held back until the browser has loaded. Each
 * Loaded subscribes the view model to events and each Unloaded unsubscribes it, while the
 * filmstrip and overlays are set up only on the first load. Right panel column widths are
 * recomputed from the current actual widths whenever the panel is reopened.
 */
using System;
using System.ComponentModel.Composition;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using BaseInterfaces;
using HelpOnLine;
using Managers.LiquidLensRecalibration;
using UIController.Helpers;
using System.Windows.Input;

using UIController.ViewModels.Base;

using UIController.ViewModels.LiquidLensRecalibration;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.LiquidLensRecalibration
{
    /// <summary>
    /// Interaction logic for LiquidLensRecalibrationModeView.xaml
    /// </summary>
    [Export]
    public partial class LiquidLensRecalibrationModeView : BaseViewControl,ILiquidLensRecalibrationView
    {
        private readonly LiquidLensRecalibrationViewModel _viewModel;
        /// <summary>
        /// True from construction until the first Loaded, so the filmstrip and overlays are created
        /// once even if the view is loaded again.
        /// </summary>
        private bool _firstTimeLoaded;
        /// <summary>
        /// Marks a link click that arrived before the browser was loaded; the next load event that
        /// sees it navigates to _currentLink and clears it.
        /// </summary>
        private bool _isClick;
        /// <summary>
        /// Set after the browser's first LoadCompleted; WebBrowserOnLoaded navigates only when this
        /// is true.
        /// </summary>
        private bool _isLoaded;
        private string _currentLink;
        /// <summary>
        /// Defaults restored by RestoreUI: the central column takes 3 star parts to the right
        /// panel's 1, and the first right column sizes to its content.
        /// </summary>
        private readonly GridLength CENTRAL_COLUMN = new GridLength(3, GridUnitType.Star);
        private readonly GridLength RIGHT_SECOND_COLUMN = new GridLength(1, GridUnitType.Star);
        private readonly GridLength RIGHT_FIRST_COLUMN = new GridLength(1, GridUnitType.Auto);

        private readonly IJobBase _initialJob;

        public void RestoreUI()
        {
            // RightPanelMove lifts the MaxWidth caps left by a collapse; the widths it sets are
            // then replaced by the defaults below.
            RightPanelMove();
            _viewModel.IsControlTabItemSelected = true;
            _viewModel.IsControlTabItemHidden = false;
            CentralColumn.Width = CENTRAL_COLUMN;
            RightFirstColumn.Width = RIGHT_FIRST_COLUMN;
            RightSecondColumn.Width = RIGHT_SECOND_COLUMN;
            (DataContext as LiquidLensRecalibrationViewModel).IsControlTabItemSelected = true;
            // Refits the image to the column sizes just set.
            VisionControl.ZoomToFit();
        }

        #region Constructors

        public LiquidLensRecalibrationModeView(IJobBase initialJob, bool isAutomatic, IMainWindow mainWindow, IImageAcquisitionRecipeBase defaultRecipe = null)
        {
            _initialJob = initialJob;

            // Must run before any named element such as WebBrowser or VisionControl is used below.
            InitializeComponent();

            Loaded += onLoaded;
            Unloaded += onUnloaded;

            _firstTimeLoaded = true;
            _viewModel = new LiquidLensRecalibrationViewModel(initialJob, isAutomatic, mainWindow,defaultRecipe);
            _viewModel.HyperlinkClicked += OnHyperlinkClicked;

            // The help page name is stored on the shared help context, which the browser reads
            // through its DataContext.
            HelpOnLineContext.Current.SourceUriFileName = OnlineHelpResourceHelper.Current.GetStringUriFromTheme("LiquidLensRecalibrationWindow.htm");
            WebBrowser.DataContext = HelpOnLineContext.Current;
            WebBrowser.LoadCompleted += WebBrowser_LoadCompleted;
            DataContext = _viewModel;
        }

        #endregion

        #region Methods

        /// <summary>
        /// Selects the help tab in both cases; navigation happens at once only if the browser is
        /// already loaded, otherwise the link is kept and a one-shot Loaded handler is hooked.
        /// </summary>
        private void OnHyperlinkClicked(object sender, string arg)
        {
            if (WebBrowser.IsLoaded)
            {
                _viewModel.IsHelpTabItemSelected = true;
                WebBrowserNavigateToLink(arg);
            }
            else
            {
                _isClick = true;
                WebBrowser.Loaded += WebBrowserOnLoaded;
                _currentLink = arg;
                _viewModel.IsHelpTabItemSelected = true;
            }
        }

        /// <summary>
        /// Navigates only if a page has already completed loading; otherwise _isClick stays set and
        /// WebBrowser_LoadCompleted performs the navigation. The handler removes itself either way.
        /// </summary>
        private void WebBrowserOnLoaded(object sender, RoutedEventArgs routedEventArgs)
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
            // A null link falls back to _currentLink, the link kept by the last deferred click.
            WebBrowser.Navigate(new Uri(OnlineHelpResourceHelper.Current.GetStringUriFromTheme(link ?? _currentLink)));
        }

        /// <summary>
        /// Completes a pending deferred click after any page finishes loading; _isClick is cleared
        /// right away, so the load of the newly requested page does not navigate again.
        /// </summary>
        private void WebBrowser_LoadCompleted(object sender, System.Windows.Navigation.NavigationEventArgs navigationEventArgs)
        {
            if (_isClick)
            {
                WebBrowserNavigateToLink(null);
                _isClick = false;
            }
            _isLoaded = true;
        }

        private void RightBorderSizeChanged(object sender, SizeChangedEventArgs e)
        {
            // Collapses the right panel once it is 140 or narrower: the control tab is hidden, the
            // first column is capped at 30 and the second column is reduced to zero. The hidden
            // check keeps this from repeating on every resize.
            if (e.NewSize.Width <= 140 && !_viewModel.IsControlTabItemHidden)
            {
                _viewModel.IsControlTabItemHidden = true;
                RightFirstColumn.Width = new GridLength(30, GridUnitType.Auto);
                RightFirstColumn.MaxWidth = 30;
                RightSecondColumn.Width = new GridLength(0, GridUnitType.Pixel);
                RightSecondColumn.MaxWidth = 0;
            }
        }

        /// <summary>
        /// Star values only matter relative to each other, so each branch sets the central to
        /// right-second ratio from pixel targets. Example: a layout 800 wide gives 320/800 = 0.4
        /// and 0.6, so the central column gets 40% of the star space.
        /// </summary>
        private void RightPanelMove()
        {
            var layoutRootNewWidth = LayoutRoot.ActualWidth;
            var centralColumnNewWidth = CentralColumn.ActualWidth;


            if (layoutRootNewWidth <= 828)
            {
                var partForCentralColumn       = 320/layoutRootNewWidth;
                var partForRightSecondColumn = 1 - partForCentralColumn;
                RightFirstColumn.Width = new GridLength(1,GridUnitType.Auto);
                RightFirstColumn.MaxWidth= double.MaxValue;
                RightSecondColumn.Width = new GridLength(partForRightSecondColumn, GridUnitType.Star);
                CentralColumn.Width = new GridLength(partForCentralColumn, GridUnitType.Star);
                RightSecondColumn.MaxWidth = double.MaxValue;

            }
            else if (centralColumnNewWidth <= 570)
            {
                const double rightSecondColumnAtPixels = 250;
                const double centralColumnAtPixels = 320;
                var partForRightSecondColumn = rightSecondColumnAtPixels / layoutRootNewWidth;
                var partForCentralColumn = centralColumnAtPixels / layoutRootNewWidth;
                RightFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
                RightFirstColumn.MaxWidth = double.MaxValue;
                RightSecondColumn.Width = new GridLength(partForRightSecondColumn, GridUnitType.Star);
                CentralColumn.Width = new GridLength(partForCentralColumn, GridUnitType.Star);
                RightSecondColumn.MaxWidth = double.MaxValue;

            }
            else
            {
                const double rightSecondColumnAtPixels = 250;
                const double centralColumnShrinkAtPixels = 222;
                var partForRightSecondColumn = rightSecondColumnAtPixels / layoutRootNewWidth;
                var partForCentralColumn = (centralColumnNewWidth - centralColumnShrinkAtPixels) / layoutRootNewWidth;

                RightFirstColumn.Width = new GridLength(1, GridUnitType.Auto);
                RightFirstColumn.MaxWidth = double.MaxValue;
                RightSecondColumn.Width = new GridLength(partForRightSecondColumn, GridUnitType.Star);
                CentralColumn.Width = new GridLength(partForCentralColumn, GridUnitType.Star);
                RightSecondColumn.MaxWidth = double.MaxValue;
            }
        }

        /// <summary>
        /// Reopens a collapsed panel on the control tab, recalculating widths before the tab is
        /// unhidden.
        /// </summary>
        private void ControlButtonPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            RightPanelMove();
            _viewModel.IsControlTabItemSelected = true;
            _viewModel.IsControlTabItemHidden = false;
        }

        private void HelpButtonPreviewMouseDown(object sender, MouseButtonEventArgs e)
        {
            RightPanelMove();
            _viewModel.IsHelpTabItemSelected = true;
            _viewModel.IsControlTabItemHidden = false;
        }

        #endregion

        private void onLoaded(object sender, RoutedEventArgs e)
        {
            // Runs on every load to pair with the unsubscribe in onUnloaded.
            _viewModel.SubscribeToEvents(_initialJob);
            if (_firstTimeLoaded)
            {
                _firstTimeLoaded = false;
                _viewModel.RunFilmstrip();                
                VisionControl.PackTrackContent = new LiquidLensRecalibrationInfo();
                // The overlay is built from the region the view model holds at the first load
                // only.
                VisionControl.CustomContent = GetRecalibrationRoiControl(_viewModel.RecalibrationRoi);
            }
        }

        /// <summary>
        /// The red border is placed by its top and left margins from the top-left corner of the
        /// custom content; without a region a fixed 200 by 100 box at 300, 400 is shown.
        /// </summary>
        private FrameworkElement GetRecalibrationRoiControl(LiquidLensRecalibrationRoi recalibrationRoi)
        {
            if (recalibrationRoi != null)
            {
                return new Border()
                {
                    BorderBrush = Brushes.Red,
                    BorderThickness = new Thickness(3),
                    Width = recalibrationRoi.Width,
                    Height = recalibrationRoi.Height,
                    Margin = new Thickness(recalibrationRoi.Left, recalibrationRoi.Top, 0, 0),
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Left
                };
            }
            else
            {
                return new Border()
                {
                    BorderBrush = Brushes.Red,
                    BorderThickness = new Thickness(3),
                    Width = 200,
                    Height = 100,
                    Margin = new Thickness(300, 400, 0, 0),
                    VerticalAlignment = VerticalAlignment.Top,
                    HorizontalAlignment = HorizontalAlignment.Left
                };
            }
        }

        private void onUnloaded(object sender, RoutedEventArgs e)
        {
            _viewModel.UnsubscribeFromEvents();
        }

        #region Overrides of BaseViewControl

        public override void Dispose()
        {
            // The view model is disposed first; the null check and the field reset mean a later
            // call skips the browser cleanup.
            _viewModel.Dispose();

            if(WebBrowser != null)
            {
                WebBrowser.Source = null;
                WebBrowser.Dispose();
                WebBrowser.LoadCompleted -= WebBrowser_LoadCompleted;
                WebBrowser.DataContext = null;
                WebBrowser = null;
            }

            VisionControl.Dispose();
        }

        #endregion

    }
}
