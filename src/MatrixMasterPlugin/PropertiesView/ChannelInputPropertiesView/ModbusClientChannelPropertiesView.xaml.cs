/*
 * WPF code-behind for a channel properties view. The constructor sets the data context, keeps the
 * kernel commands, loads the markup and subscribes to Unloaded, whose handler releases the kernel
 * commands.
 */
using System.Windows.Controls;

namespace MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView
{
    /// <summary>
    /// Interaction logic for ModbusClientChannelPropertiesView.xaml
    /// </summary>
    public partial class ModbusClientChannelPropertiesView : UIController.Helpers.IModbusClientChannelPropertiesView, BaseInterfaces.IPropertiesViewBase
    {
        #region Constructor

        public ModbusClientChannelPropertiesView(BaseInterfaces.IJobBase job
                                             , BaseInterfaces.IEnvironmentBase environment
                                             , BaseInterfaces.IHardwareInfoBase hardwareInfo
                                             , Common.Interfaces.Plugin.IKernelCommands kernelCommands
                                             , object propertyViewDataContext)
        {



            // Set before the markup loads so the created elements and their bindings see this
            // context immediately.
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
            Unloaded += OnPvUnloaded;
        }

        #endregion (ctor)


        #region +++++++++++++++++++++++++++++++ Implementation of IPropertiesViewBase ++++++++++++
        private void OnPvUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // The property is not assigned anywhere else, so it remains null after the first
            // unload, even if the view comes back into view.
            KernelCommands = null;
        }

        /// <summary>
        /// Filled from the constructor argument; null once the view has unloaded.
        /// </summary>
        public Common.Interfaces.Plugin.IKernelCommands KernelCommands { get; set; }
        #endregion (IPropertiesViewBase)


        #region +++++++++++++++++++++++++++++++ Override +++++++++++++++++++++++++++++++++

        #endregion
    }



}
