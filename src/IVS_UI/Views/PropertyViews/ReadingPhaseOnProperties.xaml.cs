/*
 * Code-behind for the reading-phase-on property view, wired the same way as its sibling views:
 * constructor arguments supply the data context and kernel commands.
 */
using System.Windows;
using System.Windows.Controls;
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace IVS_UI.Views.PropertyViews
{
    /// <summary>
    /// Interaction logic for ReadingPhaseOnProperties.xaml
    /// </summary>
    public partial class ReadingPhaseOnProperties : UserControl, IReadingPhaseOnProperties
    {
        public ReadingPhaseOnProperties(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, object propertyViewDataContext)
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
        /// Holds the kernelCommands constructor argument as given, with no null check; the public
        /// setter allows later replacement.
        /// </summary>
        public IKernelCommands KernelCommands { get; set; }
    }
}
