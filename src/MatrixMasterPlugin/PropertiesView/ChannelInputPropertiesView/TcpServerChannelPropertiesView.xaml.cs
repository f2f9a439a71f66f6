/*
 * WPF code-behind for a channel properties view that takes only the data context from its
 * constructor and then loads its markup. No kernel commands are stored, and no handler runs on
 * unload.
 */
using System.Windows.Controls;

namespace MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView
{
    /// <summary>
    /// Interaction logic for TcpServerChannelPropertiesView.xaml
    /// </summary>
    public partial class TcpServerChannelPropertiesView : UIController.Helpers.ITcpServerChannelPropertiesView, BaseInterfaces.IPropertiesViewBase
    {
        #region Constructor

        public TcpServerChannelPropertiesView(BaseInterfaces.IJobBase job
                                             , BaseInterfaces.IEnvironmentBase environment
                                             , BaseInterfaces.IHardwareInfoBase hardwareInfo
                                             , Common.Interfaces.Plugin.IKernelCommands kernelCommands
                                             , object propertyViewDataContext)
        {



            // Set ahead of InitializeComponent so bindings in the loaded markup resolve against
            // this object as they are created.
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
