/*
 * Code-behind for the postal codes decoder tool property view, which keeps its data context's
 * CurrentUserType equal to the logged-in user's type. The value is seeded in the constructor and
 * refreshed on each CurrentUserChanged event through the UI dispatcher. The subscription is
 * removed when the view unloads.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Plugin;
using UIController.Base;
using UIController.Helpers;

namespace IVS_UI.Views.PropertyViews
{
    /// <summary>
    /// Interaction logic for PostalCodesDecoderToolProperties.xaml
    /// </summary>
    public partial class PostalCodesDecoderToolProperties : UserControl, IPostalCodesDecoderToolProperties
    {
        public PostalCodesDecoderToolProperties(BaseInterfaces.IJobBase job, BaseInterfaces.IEnvironmentBase environment, BaseInterfaces.IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, Object propertyViewDataContext)
        {
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;

            InitializeComponent();

            Unloaded += OnPvUnloaded;

            (DataContext as IImageProcessingToolType).CurrentUserType = WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type;
            // Subscribed after the initial copy, so any later change overwrites the seeded value.
            WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged += OnCurrentUserChanged;
        }

        private void OnPvUnloaded(object sender, RoutedEventArgs e)
        {
            // Without this, the user manager's event would keep a reference to the view.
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
