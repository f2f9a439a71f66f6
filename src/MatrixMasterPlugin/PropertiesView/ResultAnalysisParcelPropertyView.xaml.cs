/*
 * Code-behind for a properties panel that retains the kernel commands object for its lifetime and
 * binds to the supplied data context.
 */
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    /// Interaction logic for ResultAnalysisParcelPropertyView.xaml
    /// </summary>
    public partial class ResultAnalysisParcelPropertyView : IResultAnalysisParcelPropertyView
    {
        public ResultAnalysisParcelPropertyView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
            IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            // Stored before the XAML is built, and no handler here clears it, so it stays set as
            // long as the panel exists.
            KernelCommands = kernelCommands;
            DataContext = propertyViewDataContext;
            InitializeComponent();
        }

        /// <inheritdoc />
        public IKernelCommands KernelCommands { get; set; }
    }
}
