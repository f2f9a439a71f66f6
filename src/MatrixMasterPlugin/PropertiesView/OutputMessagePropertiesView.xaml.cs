/*
 * Code-behind for a properties panel that binds to the supplied data context and keeps the kernel
 * commands object only while the panel is loaded.
 */
using System.ComponentModel.Composition;
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    /// Interaction logic for OutputMessagePropertiesView.xaml
    /// </summary>
    public partial class OutputMessagePropertiesView : IOutputMessagePropertiesView
    {
        public OutputMessagePropertiesView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
            IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
            // The handler runs on every removal from the visual tree, and nothing here adds the
            // commands back on a later load.
            Unloaded += OnPvUnloaded;
        }

        private void OnPvUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Drops the reference, so after the first unload the property is null until a caller
            // assigns it again.
            KernelCommands = null;
        }

        /// <inheritdoc />
        public IKernelCommands KernelCommands { get; set; }
    }
}
