/*
 * Code-behind for a WPF property panel that sets the supplied object as its data context and
 * builds its markup. All other constructor arguments are ignored.
 */
using System.Windows;
using System.Windows.Controls;
using BaseInterfaces;
using Common.Interfaces.Plugin;
namespace IVS_UI.Views.PropertyViews
{
    /// <summary>
    /// Interaction logic for OperatingModeProperties.xaml
    /// </summary>
    public partial class OperatingModeProperties : UserControl, UIController.Helpers.IOperatingModeProperties, IPropertiesViewBase
    {
        public OperatingModeProperties(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
            IKernelCommands kernelCommands, object propertyViewDataContext)
        {
			// Assigned before InitializeComponent so the elements created from markup inherit this
			// context.
			this.DataContext = propertyViewDataContext;
            InitializeComponent();
        }
    }
}
