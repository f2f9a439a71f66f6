/*
 * Code-behind for a WPF property panel that edits an image-processing tool and keeps the tool's
 * CurrentUserType in step with the logged-in user. The constructor copies the current user's type
 * onto the tool and subscribes to the user manager's CurrentUserChanged event. Each later change
 * is queued onto the application dispatcher and written to the tool. The Unloaded handler removes
 * that subscription again.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BaseInterfaces;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Plugin;
using Microsoft.Win32;
using HelpOnLine;
using UIController.Base;
using UIController.Helpers;
using Localization;
using BaseInterfaces.Enums;
using WindowManager = UIController.Base.WindowManager;

namespace IVS_UI.Views.PropertyViews
{
    /// <summary>
    /// Interaction logic for FilterToolProperties.xaml
    /// </summary>
	public partial class FilterToolProperties : UserControl, IFilterToolProperties
	{
		public FilterToolProperties(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, object propertyViewDataContext)
		{
            this.DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
			InitializeComponent();
		    this.Unloaded += OnPvUnloaded;

		    // The data context must implement IImageProcessingToolType; otherwise the as-cast
		    // yields null and the next assignment throws a NullReferenceException.
		    var filterTool = this.DataContext as IImageProcessingToolType;
		    filterTool.CurrentUserType = WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.
		                                               Type;
		    // The user manager is reached through the WindowManager singleton, so this
		    // subscription keeps the panel referenced until OnPvUnloaded removes it.
		    WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged += OnCurrentUserChanged;
		}
        #region IPropertiesViewBase Implementation

        public IKernelCommands KernelCommands { get; set; }

        private void OnPvUnloaded(object sender, RoutedEventArgs e)
        {
            // Detaches the handler added in the constructor so the user manager no longer holds or
            // updates this panel.
            WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged -= OnCurrentUserChanged;
        }

	    private void OnCurrentUserChanged(IUser obj)
		{
            // BeginInvoke queues the update on the UI thread, whichever thread raises the event.
            // DataContext is read when the queued action runs, not when the event fires.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var filterTool = DataContext as IImageProcessingToolType;
                filterTool.CurrentUserType = obj.Type;
            }));
		}

        #endregion
    }
}
