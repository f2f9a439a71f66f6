/*
 * Code-behind for a property view that binds to a data context object supplied by its creator. Of
 * the constructor arguments, only the kernel commands and that object are kept.
 */
using System.Windows;
using System.Windows.Controls;
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace IVS_UI.Views.PropertyViews
{
    /// <summary>
    /// Interaction logic for GeneralDataFormatPropertiesView.xaml
    /// </summary>
    public partial class GeneralDataFormatPropertiesView : UserControl, IPropertiesViewBase
    {
        public GeneralDataFormatPropertiesView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            // Set before InitializeComponent, so elements built from the XAML inherit it as soon
            // as they exist.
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
