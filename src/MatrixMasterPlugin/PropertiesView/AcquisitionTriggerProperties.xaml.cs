/*
 * WPF code-behind for a properties view. The constructor applies the supplied data context, keeps
 * the kernel commands and loads the markup, and an Unloaded handler later drops the kernel
 * commands. A Checked handler keeps the continuous option from staying checked next to another
 * option.
 */
using System;
using System.Windows.Controls;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    /// Interaction logic for AcquisitionTriggerProperties.xaml
    /// </summary>
    public partial class AcquisitionTriggerProperties : UIController.Helpers.IAcquisitionTriggerProperties, BaseInterfaces.IPropertiesViewBase
    {
        #region Constructor
        public AcquisitionTriggerProperties(BaseInterfaces.IJobBase job
                                            , BaseInterfaces.IEnvironmentBase environment
                                            , BaseInterfaces.IHardwareInfoBase hardwareInfo
                                            , Common.Interfaces.Plugin.IKernelCommands kernelCommands
                                            , object propertyViewDataContext)
        {
            // Assigned before InitializeComponent so the elements created from the markup inherit
            // this data context as they load.
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
            Unloaded += OnPvUnloaded;
        }
        #endregion (ctor)


        #region +++++++++++++++++++++++++++++++ Implementation of IPropertiesViewBase ++++++++++++
        private void OnPvUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // Only the constructor assigns KernelCommands, so after the first unload it stays null
            // even if the view is shown again.
            KernelCommands = null;
        }

        public Common.Interfaces.Plugin.IKernelCommands KernelCommands { get; set; }
        #endregion (IPropertiesViewBase)


        #region +++++++++++++++++++++++++++++++ Override +++++++++++++++++++++++++++++++++

        #endregion

        #region Event Handlers
        private void OnChecked(object sender, System.Windows.RoutedEventArgs e)
        {
            // Guards a Checked event raised before the continuous element has been assigned.
            if(continuous != null)
            if (!sender.Equals(continuous))
            {
                // Checking any other option clears continuous; checking continuous itself leaves
                // the other options untouched.
                continuous.IsChecked = false; // only one selection
            }
        }
        #endregion (Event Handlers)
    }

}
