/*
 * WPF code-behind for a channel properties view. The constructor assigns the given data context
 * and loads the markup. The other constructor arguments are not stored, and the view has no unload
 * handling.
 */
using System.Windows.Controls;

namespace MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView
{
    /// <summary>
    /// Interaction logic for UdpClientChannelPropertiesView.xaml
    /// </summary>
    public partial class UdpCkientChannelPropertiesView : UIController.Helpers.IUdpCkientChannelPropertiesView, BaseInterfaces.IPropertiesViewBase
    {
        #region Constructor

        public UdpCkientChannelPropertiesView(BaseInterfaces.IJobBase job
                                             , BaseInterfaces.IEnvironmentBase environment
                                             , BaseInterfaces.IHardwareInfoBase hardwareInfo
                                             , Common.Interfaces.Plugin.IKernelCommands kernelCommands
                                             , object propertyViewDataContext)
        {



            // The context is applied first so elements created by InitializeComponent inherit it
            // while loading.
            DataContext = propertyViewDataContext;
            InitializeComponent();
        }

        #endregion (ctor)


        #region +++++++++++++++++++++++++++++++ Implementation of IPropertiesViewBase ++++++++++++
        #endregion (IPropertiesViewBase)


        #region +++++++++++++++++++++++++++++++ Override +++++++++++++++++++++++++++++++++

        #endregion
    }



}
