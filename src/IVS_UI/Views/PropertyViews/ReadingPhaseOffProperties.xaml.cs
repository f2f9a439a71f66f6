/*
 * Code-behind for the reading-phase-off property view; construction sets the data context and
 * kernel commands, then builds the XAML content and hooks the Unloaded event.
 */
using System.Windows;
using System.Windows.Controls;
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Base;
using UIController.Helpers;

namespace IVS_UI.Views.PropertyViews
{
    /// <summary>
    /// Interaction logic for ReadingPhaseOffProperties.xaml
    /// </summary>
    public partial class ReadingPhaseOffProperties : UserControl, IReadingPhaseOffProperties
    {
        public ReadingPhaseOffProperties(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            // Comes before InitializeComponent so the generated elements pick up this data context
            // through WPF property inheritance.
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
