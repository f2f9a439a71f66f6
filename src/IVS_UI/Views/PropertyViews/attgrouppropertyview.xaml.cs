/*
 * Property view for an attribute group. It uses the caller's object as its DataContext, stores the
 * kernel commands and ignores the job, environment and hardware arguments.
 */
using System.Windows;
using System.Windows.Controls;
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace IVS_UI.Views.PropertyViews
{
    /// <summary>
    /// Interaction logic for AttGroupPropertyView.xaml
    /// </summary>
    public partial class AttGroupPropertyView : UserControl, IAttGroupPropertyView
    {
        public AttGroupPropertyView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
            // The attached Unloaded handler has an empty body, so unloading does nothing here.
            Unloaded += OnPvUnloaded;
        }

        private void OnPvUnloaded(object sender, RoutedEventArgs e)
        {
            
        }

        public IKernelCommands KernelCommands { get; set; }
    }
}
