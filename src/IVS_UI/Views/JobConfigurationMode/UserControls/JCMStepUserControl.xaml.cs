/*
 * A step tile that can be selected: each left mouse button press on the control flips its
 * IsSelected dependency property, which starts false, so the value can be bound or read to track
 * which steps are chosen.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using UIController.ViewModels.JobConfigurationMode.UserControls;

namespace IVS_UI.Views.JobConfigurationMode.UserControls
{
    /// <summary>
    /// Interaction logic for JCMStepUserControl.xaml
    /// </summary>
    public partial class JCMStepUserControl : UserControl
    {
        #region Dependency Property and Wrapper
        public static DependencyProperty IsSelectedProperty = DependencyProperty.Register("IsSelected", typeof(bool), typeof(JCMStepUserControl),new PropertyMetadata(false));

        public bool IsSelected
        {
            get { return (bool)GetValue(IsSelectedProperty); }
            set { SetValue(IsSelectedProperty, value); }
        }
        #endregion

        #region Main Methods
        public JCMStepUserControl()
        {
            InitializeComponent();        
        }
        #endregion

        #region Events
        /// <summary>
        /// Toggles rather than sets the value, so a second press on the same tile deselects it.
        /// </summary>
        private void JCMStepUserControl_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
                 IsSelected = !IsSelected;
        }
        #endregion
    }
}
