/*
 * WPF code-behind for a channel properties view. The constructor applies the supplied data context
 * and then loads the markup. The other arguments are not kept, and the view does nothing when it
 * unloads.
 */
using System.Windows.Controls;

namespace MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView
{
    /// <summary>
    /// Interaction logic for TcpClientChannelProperiesView.xaml
    /// </summary>
    public partial class TcpClientChannelProperiesView : UIController.Helpers.ITcpClientChannelProperiesView, BaseInterfaces.IPropertiesViewBase
    {
        #region Constructor

        public TcpClientChannelProperiesView(BaseInterfaces.IJobBase job
                                             , BaseInterfaces.IEnvironmentBase environment
                                             , BaseInterfaces.IHardwareInfoBase hardwareInfo
                                             , Common.Interfaces.Plugin.IKernelCommands kernelCommands
                                             , object propertyViewDataContext)
        {



            // Assigned before the markup loads so every element created from it inherits this
            // context.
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
