/*
 * Code-behind for a properties panel that binds to the supplied data context and keeps the kernel
 * commands object only while loaded.
 */
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    /// Interaction logic for ReadingPhaseOnProperties.xaml
    /// </summary>
    public partial class ReadingPhaseOnProperties : IReadingPhaseOnProperties
    {
        public ReadingPhaseOnProperties(IJobBase job, IEnvironmentBase environment,
            IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
            // Registered once per instance, so each unload of this panel clears the property
            // through the handler below.
            Unloaded += OnPvUnloaded;
        }

        private void OnPvUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Releases the reference. Nothing re-sets it on a later load, so it stays null unless
            // a caller assigns it again.
            KernelCommands = null;
        }

        /// <inheritdoc />
        public IKernelCommands KernelCommands { get; set; }
    }
}
