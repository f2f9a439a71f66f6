/*
 * Code-behind for a properties panel that binds to the data context handed in and keeps the kernel
 * commands object until it is unloaded.
 */
using System.ComponentModel.Composition;
using System.Windows.Controls;
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    /// Interaction logic for PostalCodesDecoderToolProperties.xaml
    /// </summary>
    public partial class PostalCodesDecoderToolProperties : IPostalCodesDecoderToolProperties
    {
        public PostalCodesDecoderToolProperties(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
            IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            DataContext = propertyViewDataContext;
            // Assigned before InitializeComponent so the value is already present while the XAML
            // content is built.
            KernelCommands = kernelCommands;
            InitializeComponent();
            Unloaded += OnPvUnloaded;
        }

        private void OnPvUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Releases the commands on unload. Because only the constructor sets them, a panel
            // that is loaded again sees null here unless a caller assigns a new value.
            KernelCommands = null;
        }

        /// <inheritdoc />
        public IKernelCommands KernelCommands { get; set; }
    }
}
