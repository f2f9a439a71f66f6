/*
 * Code-behind for an output property view: the constructor stores the given kernel commands and
 * uses the given object as the view's data context; the job, environment and hardware-info
 * arguments are not stored.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using UIController.Helpers;
using BaseInterfaces;
using Common.Interfaces.Plugin;

namespace IVS_UI.Views.PropertyViews
{
    /// <summary>
    /// Interaction logic for OutputPropertiesView.xaml
    /// </summary>
    public partial class OutputPropertiesView : UserControl, IOutputPropertiesView
    {
        public OutputPropertiesView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, Object propertyViewDataContext)
        {
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;

            InitializeComponent();

            Unloaded += OnPvUnloaded;
        }

        private void OnPvUnloaded(object sender, RoutedEventArgs e)
        {

        }

        /// <summary>
        /// The public setter lets the kernel commands be swapped after construction.
        /// </summary>
        public IKernelCommands KernelCommands { get; set; }
    }
}
