/*
 * WPF code-behind for an input properties view. The constructor applies the supplied data context
 * and loads the markup. The other constructor arguments are not stored, and no handler is attached
 * for unloading.
 */
using System.Windows.Controls;

namespace MatrixMasterPlugin.PropertiesView.ChannelInputPropertiesView
{
    /// <summary>
    /// Interaction logic for InputPropertiesView.xaml
    /// </summary>
    public partial class InputPropertiesView : UIController.Helpers.IInputPropertiesView, BaseInterfaces.IPropertiesViewBase
    {
        #region Constructor

        public InputPropertiesView(BaseInterfaces.IJobBase job
                                             , BaseInterfaces.IEnvironmentBase environment
                                             , BaseInterfaces.IHardwareInfoBase hardwareInfo
                                             , Common.Interfaces.Plugin.IKernelCommands kernelCommands
                                             , object propertyViewDataContext)
        {



            // Assigning the context before InitializeComponent lets the loaded elements inherit it
            // as they are built.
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
