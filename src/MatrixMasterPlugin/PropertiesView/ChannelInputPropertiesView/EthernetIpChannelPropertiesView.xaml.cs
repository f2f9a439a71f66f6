/*
 * WPF code-behind for a channel properties view: the constructor hands the data context to the
 * view, keeps the kernel commands, loads the markup and subscribes to Unloaded. The Unloaded
 * handler then clears the kernel commands, which are shared with callers only through the public
 * property.
 */
using System.Windows.Controls;

namespace MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView
{
    /// <summary>
    /// Interaction logic for EthernetIpChannelPropertiesView.xaml
    /// </summary>
    public partial class EthernetIpChannelPropertiesView : UIController.Helpers.IEthernetIpChannelPropertiesView, BaseInterfaces.IPropertiesViewBase
    {
        #region Constructor

        public EthernetIpChannelPropertiesView(BaseInterfaces.IJobBase job
                                             , BaseInterfaces.IEnvironmentBase environment
                                             , BaseInterfaces.IHardwareInfoBase hardwareInfo
                                             , Common.Interfaces.Plugin.IKernelCommands kernelCommands
                                             , object propertyViewDataContext)
        {


            // Applied before the markup loads so the bindings it creates resolve against this
            // object from the start.
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
            Unloaded += OnPvUnloaded;
        }

        #endregion (ctor)


        #region +++++++++++++++++++++++++++++++ Implementation of IPropertiesViewBase ++++++++++++
        private void OnPvUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // After this the property reads null, and nothing in the view sets it again.
            KernelCommands = null;
        }

        public Common.Interfaces.Plugin.IKernelCommands KernelCommands { get; set; }
        #endregion (IPropertiesViewBase)


        #region +++++++++++++++++++++++++++++++ Override +++++++++++++++++++++++++++++++++

        #endregion
    }



}
