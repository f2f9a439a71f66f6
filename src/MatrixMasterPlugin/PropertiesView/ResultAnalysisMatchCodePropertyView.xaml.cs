/*
 * Code-behind for a properties panel that keeps the kernel commands object and binds to the data
 * context handed to its constructor.
 */
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace MatrixMasterPlugin.PropertiesView
{
    public partial class ResultAnalysisMatchCodePropertyView : IResultAnalysisMatchCodePropertyView
    {
        public ResultAnalysisMatchCodePropertyView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
            IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            // Assigned first, so the value is already present when InitializeComponent builds the
            // XAML content.
            KernelCommands = kernelCommands;
            DataContext = propertyViewDataContext;
            InitializeComponent();
        }

        /// <inheritdoc />
        public IKernelCommands KernelCommands { get; set; }
    }
}
