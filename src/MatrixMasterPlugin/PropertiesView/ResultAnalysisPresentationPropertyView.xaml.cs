/*
 * Code-behind for a properties panel that keeps the kernel commands object for as long as it
 * exists and binds to the supplied data context.
 */
using System.ComponentModel.Composition;
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    /// Interaction logic for ResultAnalysisPresentationPropertyView.xaml
    /// </summary>
    public partial class ResultAnalysisPresentationPropertyView : IResultAnalysisPresentationPropertyView
    {
        public ResultAnalysisPresentationPropertyView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
            IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            // Assigned ahead of InitializeComponent. No unload handler clears it, so the reference
            // stays until the panel itself is released.
            KernelCommands = kernelCommands;
            DataContext = propertyViewDataContext;
            InitializeComponent();
        }

        /// <inheritdoc />
        public IKernelCommands KernelCommands { get; set; }
    }
}
