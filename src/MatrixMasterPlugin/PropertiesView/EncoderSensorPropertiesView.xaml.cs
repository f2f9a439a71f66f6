/*
 * Code-behind for a properties panel that binds to the supplied data context and holds the kernel
 * commands object only until the panel is unloaded.
 */
using System.ComponentModel.Composition;
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    ///     This View was designed to configure <c>EncoderSensorPropertiesView</c> of the plugin
    /// </summary>
    public partial class EncoderSensorPropertiesView : IEncoderSensorPropertiesView
    {
        public EncoderSensorPropertiesView(IJobBase job, IEnvironmentBase environment,
            IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
            // WPF can raise Unloaded more than once over a panel's life, once for each removal
            // from the visual tree.
            Unloaded += OnPvUnloaded;
        }

        private void OnPvUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Releases the reference on unload. Nothing here restores it on a later reload, so it
            // stays null unless a caller sets it again.
            KernelCommands = null;
        }

        /// <inheritdoc />
        public IKernelCommands KernelCommands { get; set; }
    }
}
