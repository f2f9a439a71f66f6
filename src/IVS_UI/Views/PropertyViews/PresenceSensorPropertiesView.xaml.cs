/*
 * Code-behind for a presence sensor property view, which takes its bound data from the object
 * passed as propertyViewDataContext and keeps the passed kernel commands in a public property.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace IVS_UI.Views.PropertyViews
{
    /// <summary>
    /// Interaction logic for PresenceSensorPropertiesView.xaml
    /// </summary>
    public partial class PresenceSensorPropertiesView : UserControl, IPresenceSensorPropertiesView
    {
        public PresenceSensorPropertiesView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, Object propertyViewDataContext)
        {
            // Assigned ahead of InitializeComponent so child elements created from XAML inherit
            // this context.
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;

            InitializeComponent();

            Unloaded += OnPvUnloaded;
        }

        private void OnPvUnloaded(object sender, RoutedEventArgs e)
        {
            
        }

        public IKernelCommands KernelCommands { get; set; }
    }
}
