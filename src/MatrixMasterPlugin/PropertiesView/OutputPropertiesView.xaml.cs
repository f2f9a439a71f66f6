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
    /// Interaction logic for OutputPropertiesView.xaml
    /// </summary>
    public partial class OutputPropertiesView : IOutputPropertiesView
    {
        public OutputPropertiesView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
            IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
            // Subscribed once in the constructor, so every later unload of this instance reaches
            // the handler below.
            Unloaded += OnPvUnloaded;
        }

        private void OnPvUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Clears the reference. A reload does not run the constructor again, so the property
            // stays null unless a caller sets it again.
            KernelCommands = null;
        }

        /// <inheritdoc />
        public IKernelCommands KernelCommands { get; set; }
    }
}
