/*
 * Code-behind for a properties panel that binds to the supplied data context and holds the kernel
 * commands object until the panel leaves the visual tree.
 */
using System.ComponentModel.Composition;
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    ///     This View was designed to configure <c>ReadingPhaseOffProperties</c> of the plugin
    /// </summary>
    public partial class ReadingPhaseOffProperties : IReadingPhaseOffProperties
    {
        public ReadingPhaseOffProperties(IJobBase job, IEnvironmentBase environment,
            IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            DataContext = propertyViewDataContext;
            // Stored before InitializeComponent, so the value is available while the XAML content
            // is created.
            KernelCommands = kernelCommands;
            InitializeComponent();
            Unloaded += OnPvUnloaded;
        }

        private void OnPvUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Drops the commands on unload. A later reload does not run the constructor again, so
            // the property remains null until a caller assigns it.
            KernelCommands = null;
        }

        /// <inheritdoc />
        public IKernelCommands KernelCommands { get; set; }
    }
}
