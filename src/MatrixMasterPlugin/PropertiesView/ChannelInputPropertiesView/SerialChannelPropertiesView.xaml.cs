/*
 * WPF code-behind for a channel properties view that sets its data context from the constructor
 * and loads its markup. Of the arguments, only the data context is kept, and nothing is attached
 * for unloading.
 */
using System.Windows.Controls;

namespace MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView
{
    /// <summary>
    /// Interaction logic for SerialChannelPropertiesView.xaml
    /// </summary>
    public partial class SerialChannelPropertiesView : UIController.Helpers.ISerialChannelPropertiesView, BaseInterfaces.IPropertiesViewBase
    {
        #region Constructor

        public SerialChannelPropertiesView(BaseInterfaces.IJobBase job
                                             , BaseInterfaces.IEnvironmentBase environment
                                             , BaseInterfaces.IHardwareInfoBase hardwareInfo
                                             , Common.Interfaces.Plugin.IKernelCommands kernelCommands
                                             , object propertyViewDataContext)
        {



            // The context must be in place before InitializeComponent so the created elements
            // inherit it during loading.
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
