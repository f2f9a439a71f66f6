/*
 * Code-behind for a WPF property panel whose markup is bound to the object passed in as its data
 * context. It keeps the kernel command interface required by IPropertiesViewBase; the job,
 * environment and hardware arguments are accepted but not stored.
 */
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
    /// Interaction logic for DiagnosticMessagePropertiesView.xaml
    /// </summary>
	public partial class DiagnosticMessagePropertiesView : UserControl, IPropertiesViewBase
	{
		public DiagnosticMessagePropertiesView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
			IKernelCommands kernelCommands, object propertyViewDataContext)
		{
            // Both assignments come before InitializeComponent, so the elements built from markup
            // already see this data context and command interface when they are created.
            this.KernelCommands = kernelCommands;
            this.DataContext = propertyViewDataContext;
            InitializeComponent();
            this.Unloaded += OnPvUnloaded;
		}

        private void OnPvUnloaded(object sender, RoutedEventArgs e)
        {
        }
        #region IPropertiesViewBase members

        public IKernelCommands KernelCommands { get; set; }

        #endregion
	}
}
