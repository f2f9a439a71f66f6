/*
 * Code-behind for a 2D decoder tool property view whose data context must implement
 * IImageProcessingToolType, since the constructor and handler cast with as and dereference the
 * result without a null check. It mirrors the current user's type into CurrentUserType, first from
 * the user manager at construction and then on each CurrentUserChanged event until the view
 * unloads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BaseInterfaces;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Plugin;
using UIController.Base;
using UIController.Helpers;

namespace IVS_UI.Views.PropertyViews
{
    /// <summary>
    /// Interaction logic for TwoDDecoderToolProperties.xaml
    /// </summary>
    public partial class TwoDDecoderToolProperties : UserControl, ITwoDDecoderToolProperties
    {
        public TwoDDecoderToolProperties(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;

            InitializeComponent();

            Unloaded += OnPvUnloaded;

            (DataContext as IImageProcessingToolType).CurrentUserType = WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type;
            WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged += OnCurrentUserChanged;
        }

        private void OnPvUnloaded(object sender, RoutedEventArgs e)
        {
            // Unhooks the long-lived manager's event so it stops calling into, and referencing,
            // this view.
            WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged -= OnCurrentUserChanged;
        }

        public IKernelCommands KernelCommands { get; set; }

        void OnCurrentUserChanged(BaseInterfaces.IUser obj)
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                (DataContext as IImageProcessingToolType).CurrentUserType = obj.Type;
            }));
        }
    }
}
