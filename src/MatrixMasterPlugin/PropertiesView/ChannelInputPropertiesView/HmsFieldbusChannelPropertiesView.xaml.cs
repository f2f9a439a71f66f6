/*
 * WPF code-behind for a channel properties view. The constructor applies the data context, stores
 * the kernel commands, loads the markup and hooks Unloaded, whose handler clears the stored kernel
 * commands.
 */
using System.Windows.Controls;

namespace MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView
{
    /// <summary>
    /// Interaction logic for HmsFieldbusChannelPropertiesView.xaml
    /// </summary>
    public partial class HmsFieldbusChannelPropertiesView : UIController.Helpers.IHmsFieldbusChannelPropertiesView, BaseInterfaces.IPropertiesViewBase
    {
        #region Constructor

        public HmsFieldbusChannelPropertiesView(BaseInterfaces.IJobBase job
                                             , BaseInterfaces.IEnvironmentBase environment
                                             , BaseInterfaces.IHardwareInfoBase hardwareInfo
                                             , Common.Interfaces.Plugin.IKernelCommands kernelCommands
                                             , object propertyViewDataContext)
        {

            // Set before InitializeComponent so each element from the markup inherits this context
            // as it is created.
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
            Unloaded += OnPvUnloaded;
        }

        #endregion (ctor)


        #region +++++++++++++++++++++++++++++++ Implementation of IPropertiesViewBase ++++++++++++
        private void OnPvUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only the constructor fills KernelCommands, so it stays null after the first unload,
            // even if the view is loaded again.
            KernelCommands = null;
        }

        /// <summary>
        /// Read by whoever holds the view; null once the view has unloaded.
        /// </summary>
        public Common.Interfaces.Plugin.IKernelCommands KernelCommands { get; set; }
        #endregion (IPropertiesViewBase)


        #region +++++++++++++++++++++++++++++++ Override +++++++++++++++++++++++++++++++++

        #endregion
    }



}
