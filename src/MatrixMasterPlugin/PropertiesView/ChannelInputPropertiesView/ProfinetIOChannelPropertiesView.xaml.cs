/*
 * WPF code-behind for a channel properties view. The constructor applies the data context, stores
 * the kernel commands, loads the markup and hooks Unloaded. The handler then sets the kernel
 * commands back to null.
 */
using System.Windows.Controls;

namespace MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView
{
    public partial class ProfinetIOChannelPropertiesView : UIController.Helpers.IProfinetIOChannelPropertiesView, BaseInterfaces.IPropertiesViewBase
    {
        #region Constructor
        public ProfinetIOChannelPropertiesView(BaseInterfaces.IJobBase job
                                             , BaseInterfaces.IEnvironmentBase environment
                                             , BaseInterfaces.IHardwareInfoBase hardwareInfo
                                             , Common.Interfaces.Plugin.IKernelCommands kernelCommands
                                             , object propertyViewDataContext)
        {


            // Assigned first so the elements built by InitializeComponent inherit this context as
            // they load.
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
            Unloaded += OnPvUnloaded;
        }
        #endregion (ctor)


        #region +++++++++++++++++++++++++++++++ Implementation of IPropertiesViewBase ++++++++++++
        private void OnPvUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only the constructor assigns KernelCommands, so it stays null from the first unload
            // on.
            KernelCommands = null;
        }

        public Common.Interfaces.Plugin.IKernelCommands KernelCommands { get; set; }

        #endregion (IPropertiesViewBase)
    }
}
