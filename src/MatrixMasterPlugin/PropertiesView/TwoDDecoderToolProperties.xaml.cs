/*
 * Code-behind for a properties panel that binds to the supplied data context and holds the kernel
 * commands object only until the panel is unloaded.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    /// Interaction logic for TwoDDecoderToolProperties.xaml
    /// </summary>
    public partial class TwoDDecoderToolProperties : ITwoDDecoderToolProperties
    {
        public TwoDDecoderToolProperties(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
            IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
            // WPF raises Unloaded each time the panel is removed from the visual tree, so the
            // handler below can run more than once.
            Unloaded += OnPvUnloaded;
        }

        private void OnPvUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Clears the reference. Only the constructor sets it here, so a reloaded panel sees
            // null unless a caller assigns a new value.
            KernelCommands = null;
        }

        /// <inheritdoc />
        public IKernelCommands KernelCommands { get; set; }
    }
}
