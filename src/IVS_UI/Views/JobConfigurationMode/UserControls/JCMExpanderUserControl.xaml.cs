/*
 * Hosts a horizontally scrolling panel of steps with left and right arrow buttons, backed by a
 * JcmExpanderViewModel that it creates itself and releases in Dispose. The scroll and size
 * handlers are attached on Loaded and detached on Unloaded. Each time they run, they test whether
 * the marker elements LeftViewCheckControl and RightViewCheckControl lie inside the control's
 * bounds, and show an arrow only while its marker is out of view. The arrow buttons move the
 * scroll viewer one line in their direction, which raises ScrollChanged and checks both arrows
 * again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;
using UIController.ViewModels.JobConfigurationMode.UserControls;

namespace IVS_UI.Views.JobConfigurationMode.UserControls
{
    /// <summary>
    /// Interaction logic for JCMExpanderUserControl.xaml
    /// </summary>
    public partial class JCMExpanderUserControl : UserControl, IDisposable
    {
        #region Private Vars

        /// <summary>
        /// Created in the constructor and used as DataContext; Dispose sets it to null, after which
        /// ViewModel also returns null.
        /// </summary>
        JcmExpanderViewModel _jCMExpanderViewModel;

        #endregion

        #region Dependency Property and Wrapper

        /// <summary>
        /// Registered as a dependency property so it can be set from XAML or through a binding; it
        /// defaults to false, like the other device flags below.
        /// </summary>
        public static readonly DependencyProperty IsSlaveProperty = DependencyProperty.Register("IsSlave", typeof(bool), typeof(JCMExpanderUserControl), new UIPropertyMetadata(false, PropertyChangedCallback));
        public bool IsSlave
        {
            get
            {
                return (bool)(GetValue(IsSlaveProperty));
            }
            set
            {
                SetValue(IsSlaveProperty, value);
            }
        }

        public static readonly DependencyProperty IsSlaveSynchProperty = DependencyProperty.Register("IsSlaveSynch", typeof(bool), typeof(JCMExpanderUserControl), new UIPropertyMetadata(false, PropertyChangedCallback));
        public bool IsSlaveSynch
        {
            get
            {
                return (bool)(GetValue(IsSlaveSynchProperty));
            }
            set
            {
                SetValue(IsSlaveSynchProperty, value);
            }
        }

        public static readonly DependencyProperty IsSlaveIDNetProperty = DependencyProperty.Register("IsSlaveIDNet", typeof(bool), typeof(JCMExpanderUserControl), new UIPropertyMetadata(false, PropertyChangedCallback));
        public bool IsSlaveIDNet
        {
            get
            {
                return (bool)(GetValue(IsSlaveIDNetProperty));
            }
            set
            {
                SetValue(IsSlaveIDNetProperty, value);
            }
        }

        public static readonly DependencyProperty IsSerialDeviceProperty = DependencyProperty.Register("IsSerialDevice", typeof(bool), typeof(JCMExpanderUserControl), new UIPropertyMetadata(false, PropertyChangedCallback));
        public bool IsSerialDevice
        {
            get
            {
                return (bool)(GetValue(IsSerialDeviceProperty));
            }
            set
            {
                SetValue(IsSerialDeviceProperty, value);
            }
        }
        public static readonly DependencyProperty Is1DDeviceProperty = DependencyProperty.Register("Is1DDevice", typeof(bool), typeof(JCMExpanderUserControl), new UIPropertyMetadata(false, PropertyChangedCallback));
        public bool Is1DDevice
        {
            get
            {
                return (bool)(GetValue(Is1DDeviceProperty));
            }
            set
            {
                SetValue(Is1DDeviceProperty, value);
            }
        }
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {
        }

        #endregion

        #region Main Methods

        /// <summary>
        /// DataContext is assigned before InitializeComponent, so bindings created while the XAML
        /// loads resolve against the view model from the start.
        /// </summary>
        public JCMExpanderUserControl()
        {
            _jCMExpanderViewModel = new JcmExpanderViewModel();
            DataContext = _jCMExpanderViewModel;
            InitializeComponent();

            // Handlers on child elements are attached in Loaded and removed in Unloaded; WPF can
            // raise both events more than once as the control leaves and rejoins the tree, and
            // this pairing keeps handlers from piling up.
            Loaded += JCMExpanderUserControl_Loaded;
            Unloaded += JCMExpanderUserControl_Unloaded;
        }

        private void JCMExpanderUserControl_Unloaded(object sender, RoutedEventArgs e)
        {
            ScrollBarPanel.SizeChanged -= ScrollBarPanel_SizeChanged;
            StepsPanelScrollViewer.ScrollChanged -= StepsPanelScrollViewer_ScrollChanged;
        }

        private void JCMExpanderUserControl_Loaded(object sender, RoutedEventArgs e)
        {
            ScrollBarPanel.SizeChanged += ScrollBarPanel_SizeChanged;
            StepsPanelScrollViewer.ScrollChanged += StepsPanelScrollViewer_ScrollChanged;
        }

        /// <summary>
        /// Each arrow is collapsed while its marker element is on screen and shown otherwise, so an
        /// arrow appears only when there is more content in its direction.
        /// </summary>
        private void StepsPanelScrollViewer_ScrollChanged(object sender, System.Windows.Controls.ScrollChangedEventArgs e)
        {
            if (IsUserVisible(RightViewCheckControl, this))
            {
                RightScrollBar.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                RightScrollBar.Visibility = System.Windows.Visibility.Visible;
            }

            if (IsUserVisible(LeftViewCheckControl, this))
            {
                LeftScrollBar.Visibility = System.Windows.Visibility.Collapsed;
            }
            else
            {
                LeftScrollBar.Visibility = System.Windows.Visibility.Visible;
            }
        }

        /// <summary>
        /// After a resize this only reveals arrows whose markers have left the view; an arrow whose
        /// marker comes back into view stays visible until the next ScrollChanged hides it.
        /// </summary>
        private void ScrollBarPanel_SizeChanged(object sender, SizeChangedEventArgs e)
        {

            if (!IsUserVisible(RightViewCheckControl, this))
            {
                RightScrollBar.Visibility = System.Windows.Visibility.Visible;

            }

            if (!IsUserVisible(LeftViewCheckControl, this))
            {
                LeftScrollBar.Visibility = System.Windows.Visibility.Visible;
            }
        }

        #endregion

        #region Public Properties

        public JcmExpanderViewModel ViewModel
        {
            get { return _jCMExpanderViewModel; }
        }

        #endregion

        #region Event Handlers

        private void RightScrollBar_Click(object sender, RoutedEventArgs e)
        {
            StepsPanelScrollViewer.LineRight();
        }

        private void LeftScrollBar_Click(object sender, RoutedEventArgs e)
        {
            StepsPanelScrollViewer.LineLeft();
        }

        /// <summary>
        /// The element counts as visible when it is shown and its top-left or bottom-right corner
        /// lies inside the container's own area; TransformToAncestor requires element to be a
        /// descendant of container. Example: in a container 400 wide, a marker spanning x 390 to
        /// 410 is visible through its top-left corner, while one spanning 420 to 440 is not, so its
        /// arrow is shown.
        /// </summary>
        private bool IsUserVisible(FrameworkElement element, FrameworkElement container)
        {
            if (!element.IsVisible)
                return false;

            Rect bounds = element.TransformToAncestor(container).TransformBounds(new Rect(0.0, 0.0, element.ActualWidth, element.ActualHeight));
            Rect rect = new Rect(0.0, 0.0, container.ActualWidth, container.ActualHeight);
            return rect.Contains(bounds.TopLeft) || rect.Contains(bounds.BottomRight);
        }

        #endregion

        #region IDisposable

        /// <summary>
        /// Releases the view model and clears DataContext so the control's bindings stop referring
        /// to it.
        /// </summary>
        public void Dispose()
        {
            _jCMExpanderViewModel.Dispose();
            _jCMExpanderViewModel = null;
            DataContext = null;
        }

        #endregion
    }
}
