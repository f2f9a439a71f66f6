/*
 * Property panel of an EthernetIp channel. Of the shared property-view arguments it keeps only the
 * data context and the kernel commands; job, environment and hardware info go unused.
 */
using System;
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace IVS_UI.Views.PropertyViews.ChannelInputPropertiesView
{
    /// <summary>
    /// Interaction logic for EthernetIpChannelPropertiesView.xaml
    /// </summary>
    public partial class EthernetIpChannelPropertiesView : IEthernetIpChannelPropertiesView
    {
        public EthernetIpChannelPropertiesView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, Object propertyViewDataContext)
        {
            // Set before InitializeComponent, so the XAML bindings already have this context when
            // they are created.
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
        }

        public IKernelCommands KernelCommands { get; set; }
    }
}
