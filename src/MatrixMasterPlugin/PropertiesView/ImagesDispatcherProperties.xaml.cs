/*
 * WPF code-behind for a properties view. The constructor applies the supplied data context and
 * then loads the markup. The other arguments are not kept, and nothing is done when the view
 * unloads.
 */
using System.Windows.Controls;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    /// Interaction logic for ImagesDispatcherProperties.xaml
    /// </summary>
    public partial class ImagesDispatcherProperties : UIController.Helpers.IImagesDispatcherProperties, BaseInterfaces.IPropertiesViewBase
    {
        #region Constructor

        public ImagesDispatcherProperties(BaseInterfaces.IJobBase job
                                             , BaseInterfaces.IEnvironmentBase environment
                                             , BaseInterfaces.IHardwareInfoBase hardwareInfo
                                             , Common.Interfaces.Plugin.IKernelCommands kernelCommands
                                             , object propertyViewDataContext)
        {


            // Assigned before InitializeComponent so the elements built from the markup inherit
            // this context as they load.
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
