/*
 * Code-behind for a WPF property panel that only sets the supplied object as its data context and
 * builds its markup. The job, environment, hardware and kernel command arguments match the
 * constructor shape shared by the other panels here, but are ignored.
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
    /// Interaction logic for EmptyPropertyView.xaml
    /// </summary>
	public partial class EmptyPropertyView : UserControl, IEmptyPropertyView
	{
		public EmptyPropertyView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, object propertyViewDataContext)
		{
            // Set before InitializeComponent so the elements created from markup inherit this
            // context.
            this.DataContext = propertyViewDataContext;
			InitializeComponent();
		}
	}
}
