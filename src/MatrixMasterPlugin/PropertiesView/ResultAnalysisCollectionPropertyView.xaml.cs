/*
 * Code-behind for a properties panel that stores the kernel commands object for its whole lifetime
 * and binds to the supplied data context.
 */
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    /// Interaction logic for ResultAnalysisCollectionPropertyView.xaml
    /// </summary>
    public partial class ResultAnalysisCollectionPropertyView : IResultAnalysisCollectionPropertyView
    {
        public ResultAnalysisCollectionPropertyView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
            IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            // Set ahead of InitializeComponent, and never cleared here, so the reference lives as
            // long as the panel instance.
            KernelCommands = kernelCommands;
            DataContext = propertyViewDataContext;
            InitializeComponent();
        }

        /// <inheritdoc />
        public IKernelCommands KernelCommands { get; set; }
    }
}
