/*
 * Code-behind for a properties panel that binds to the supplied data context and retains the
 * kernel commands object only until the panel is unloaded.
 */
using System.ComponentModel.Composition;
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    ///     This View was designed to configure <c>PresenceSensorPropertiesView</c> of the plugin
    /// </summary>
    public partial class PresenceSensorPropertiesView : IPresenceSensorPropertiesView
    {
        public PresenceSensorPropertiesView(IJobBase job, IEnvironmentBase environment,
            IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
            // Hooked after the content is built. WPF may raise Unloaded several times for one
            // instance, once for each removal from the tree.
            Unloaded += OnPvUnloaded;
        }

        private void OnPvUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Clears the reference, and no code here restores it, so after the first unload the
            // property remains null unless it is set again.
            KernelCommands = null;
        }

        /// <inheritdoc />
        public IKernelCommands KernelCommands { get; set; }
    }
}
