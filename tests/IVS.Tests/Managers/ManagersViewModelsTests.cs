using System;
using System.Net;
using System.Runtime.Serialization;
using Managers;
using UIController;
using UIController.Base;
using UIController.ViewModels.Popups;
using Xunit;

namespace IVS.Tests.Managers
{
    /// <summary>
    /// View models of the device's popups over the managers on the stand-in, reached as the
    /// program reaches them: through WindowManager.Instance (WPF does not run here, so the
    /// program's WindowManager is given only its component over these managers).
    /// </summary>
    public partial class ManagersTests
    {
        private void WithWindowManager(Action test)
        {
            var component = (UIControllerComponent)FormatterServices.GetUninitializedObject(typeof(UIControllerComponent));
            typeof(UIControllerComponent).GetProperty("Managers").SetValue(component, _managers);
            typeof(UIControllerComponent).GetProperty("Diagnostics").SetValue(component, _diagnostics);
            var windowManager = (WindowManager)FormatterServices.GetUninitializedObject(typeof(WindowManager));
            typeof(WindowManager).GetProperty("UIControllerComponent").SetValue(windowManager, component);
            typeof(WindowManager).GetProperty("Instance").SetValue(null, windowManager);
            try
            {
                test();
            }
            finally
            {
                typeof(WindowManager).GetProperty("Instance").SetValue(null, null);
            }
        }

        [Fact]
        public void EnvironmentPopup_ClosedByItsX_EndsTheEnvironmentSession_OnceAfterCancel()
        {
            SynchronizationManager synchronization = Connect();
            WithWindowManager(() =>
            {
                var popup = new EnvironmentWindowViewModel(null);
                Assert.True(synchronization.IsDeviceEnvironmentChangeSessionActive);

                // The window's Closed runs it, however the popup closes.
                popup.CloseButtonCommand.Execute(null);
                Assert.False(synchronization.IsDeviceEnvironmentChangeSessionActive);

                // Cancelled, then closed: the session ended by Cancel is not ended again.
                popup = new EnvironmentWindowViewModel(null);
                popup.CancelCommand.Execute(null);
                popup.CloseButtonCommand.Execute(null);
                Assert.False(synchronization.IsDeviceEnvironmentChangeSessionActive);
            });
        }

        /// <summary>
        /// Device > Connect to... shows the dialog from a queued command; Connect closes it once the
        /// device is connected, which frees the command slot (a serial connect, queued behind it, needs
        /// a serial port and is left to the program).
        /// </summary>
        [Fact]
        public void ConnectToPopup_Connect_ClosesTheDialogOnceTheDeviceIsConnected()
        {
            WithWindowManager(() =>
            {
                var popup = new ConnectToWindowViewModel();
                bool? closedWith = null;
                popup.RequestClose += result => closedWith = result;

                popup.ConnectCommand.Execute(IPAddress.Loopback.ToString());

                Assert.Equal(true, closedWith);
                Assert.NotNull(_managers.SynchronizationManager.UserDevice);
            });
        }
    }
}
