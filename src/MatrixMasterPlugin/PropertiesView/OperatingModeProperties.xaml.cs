/*
 * Code-behind for a properties panel that binds to the supplied data context and builds its XAML
 * content.
 */
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    /// Interaction logic for OperatingModeProperties.xaml
    /// </summary>
    public partial class OperatingModeProperties : IOperatingModeProperties
    {
        public OperatingModeProperties(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
            IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            // Placed before InitializeComponent so bindings resolve against this context as soon
            // as they are created.
            DataContext = propertyViewDataContext;
            InitializeComponent();
        }
    }
}
