/*
 * Code-behind for a properties panel whose only work is to bind to the supplied data context and
 * build its XAML content.
 */
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    /// Interaction logic for FilterToolProperties.xaml
    /// </summary>
    public partial class FilterToolProperties : IFilterToolProperties
    {
        public FilterToolProperties(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
            IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            // Assigned ahead of InitializeComponent so bindings see the context from the moment
            // the XAML elements are created.
            DataContext = propertyViewDataContext;
            InitializeComponent();
        }
    }
}
