/*
 * WPF code-behind for a properties view that takes its data context and kernel commands from the
 * constructor, loads its markup, and lets go of the kernel commands again when the view unloads.
 */
using System.Windows.Controls;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    /// Interaction logic for AttGroupPropertyView.xaml
    /// </summary>
    public partial class AttGroupPropertyView : UIController.Helpers.IAttGroupPropertyView, BaseInterfaces.IPropertiesViewBase
    {
        #region Constructor
        public AttGroupPropertyView(BaseInterfaces.IJobBase job
                                            , BaseInterfaces.IEnvironmentBase environment
                                            , BaseInterfaces.IHardwareInfoBase hardwareInfo
                                            , Common.Interfaces.Plugin.IKernelCommands kernelCommands
                                            , object propertyViewDataContext)
        {
            // Set ahead of InitializeComponent so every element built from the markup picks up
            // this context as it is created.
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
            Unloaded += OnPvUnloaded;
        }
        #endregion (ctor)


        #region +++++++++++++++++++++++++++++++ Implementation of IPropertiesViewBase ++++++++++++
        private void OnPvUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Nothing else assigns KernelCommands, so once this runs the property is null until a
            // new instance is built.
            KernelCommands = null;
        }

        public Common.Interfaces.Plugin.IKernelCommands KernelCommands { get; set; }
        #endregion (IPropertiesViewBase)


        #region +++++++++++++++++++++++++++++++ Override +++++++++++++++++++++++++++++++++

        #endregion
    }

}
