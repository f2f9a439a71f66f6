/*
 * Code-behind for a WPF property panel that edits a one-dimensional decoder tool through
 * IImageProcessingToolType and keeps its CurrentUserType matching the logged-in user. The
 * constructor copies the current user's type and subscribes to the user manager's
 * CurrentUserChanged event. Each change is queued onto the application dispatcher and written to
 * the tool, and the Unloaded handler removes the subscription.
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

namespace IVS_UI.Views.PropertyViews
{
    /// <summary>
    /// Interaction logic for OneDDecoderToolProperties.xaml
    /// </summary>
	public partial class OneDDecoderToolProperties : UserControl, IOneDDecoderToolProperties
	{
		public OneDDecoderToolProperties(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
			IKernelCommands kernelCommands, object propertyViewDataContext)
		{
            this.DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
			InitializeComponent();
		    this.Unloaded += OnPvUnloaded;

		    // The data context must be an IImageProcessingToolType, as in the filter panel;
		    // otherwise decoderTool is null and the assignment throws.
		    var decoderTool = this.DataContext as IImageProcessingToolType;
		    decoderTool.CurrentUserType = WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.
		                                               Type;
		    // The user manager is reached through the WindowManager singleton, so this
		    // subscription keeps the panel referenced until OnPvUnloaded detaches it.
		    WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged += OnCurrentUserChanged;
		}
        #region IPropertiesViewBase implementation

        /// <summary>
        /// Undoes the constructor's CurrentUserChanged subscription when the panel leaves the
        /// visual tree.
        /// </summary>
        private void OnPvUnloaded(object sender, RoutedEventArgs e)
        {
            WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged -= OnCurrentUserChanged;
        }

        public IKernelCommands KernelCommands { get; set; }

        private void OnCurrentUserChanged(IUser obj)
        {
            // BeginInvoke runs the update on the UI thread regardless of which thread raised the
            // event. DataContext is read when the queued action runs, so it must still be an
            // IImageProcessingToolType at that moment.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                var decoderTool = DataContext as IImageProcessingToolType;
                decoderTool.CurrentUserType = obj.Type;
            }));
        }

        #endregion
    }
}
