/*
 * Property view for acquisition triggers. It takes its DataContext and kernel commands from the
 * caller and does not use the job, environment or hardware arguments. OnChecked keeps the element
 * named continuous unchecked whenever another control that raises OnChecked is checked.
 */
using System.Windows;
using System.Windows.Controls;
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace IVS_UI.Views.PropertyViews
{
    /// <summary>
    /// Interaction logic for AcquisitionTriggerProperties.xaml
    /// </summary>
    public partial class AcquisitionTriggerProperties : UserControl, IAcquisitionTriggerProperties
    {
        public AcquisitionTriggerProperties(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            // DataContext is assigned before InitializeComponent, so XAML bindings resolve against
            // the caller's object from the start.
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
            Unloaded += OnPvUnloaded;
        }

        private void OnPvUnloaded(object sender, RoutedEventArgs e)
        {
            
        }

        public IKernelCommands KernelCommands { get; set; }

        /// <summary>
        /// Example: checking another trigger option sets continuous to unchecked, while checking
        /// continuous itself leaves it checked. The null check covers a call made before the named
        /// element exists.
        /// </summary>
        private void OnChecked(object sender, RoutedEventArgs e)
        {
            if (continuous != null)
            {
                if (!sender.Equals(continuous))
                {
                    continuous.IsChecked = false;
                }
            }
        }
    }
}
