/*
 * WPF code-behind for a channel properties view that applies the given data context and loads its
 * markup. Of the constructor arguments, only the data context is kept, and the view does no work
 * when it unloads.
 */
using System.Windows.Controls;

namespace MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView
{
    /// <summary>
    /// Interaction logic for FtpClientChannelPropertiesView.xaml
    /// </summary>
    public partial class FtpClientChannelPropertiesView : UIController.Helpers.IFtpClientChannelPropertiesView, BaseInterfaces.IPropertiesViewBase
    {
        #region Constructor

        public FtpClientChannelPropertiesView(BaseInterfaces.IJobBase job
                                             , BaseInterfaces.IEnvironmentBase environment
                                             , BaseInterfaces.IHardwareInfoBase hardwareInfo
                                             , Common.Interfaces.Plugin.IKernelCommands kernelCommands
                                             , object propertyViewDataContext)
        {



            // The context is set first so the elements created by InitializeComponent inherit it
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
