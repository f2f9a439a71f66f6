/*
 * Code-behind for the Vericode decoder tool property view. It copies the current user's type into
 * the data context's CurrentUserType at construction, listens for user changes until Unloaded, and
 * then unsubscribes. The data context has to be an IImageProcessingToolType; any other object
 * makes the as-cast yield null and the assignment throw.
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
    /// Interaction logic for VericodeDecoderToolProperties.xaml
    /// </summary>
    public partial class VericodeDecoderToolProperties : UserControl, IVericodeDecoderToolProperties
    {
        public VericodeDecoderToolProperties(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, object propertyViewDataContext)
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
            WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged -= OnCurrentUserChanged;
        }

        public IKernelCommands KernelCommands { get; set; }

        void OnCurrentUserChanged(BaseInterfaces.IUser obj)
        {
            // BeginInvoke queues the update on the UI dispatcher and returns at once, so the event
            // can be raised from any thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                (DataContext as IImageProcessingToolType).CurrentUserType = obj.Type;
            }));
        }
    }
}
