/*
 * Property panel of an FtpClient channel. Like the other channel panels, it keeps only the data
 * context and the kernel commands and ignores job, environment and hardware info.
 */
using System;
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace IVS_UI.Views.PropertyViews.ChannelInputPropertiesView
{
    /// <summary>
    /// Interaction logic for FtpClientChannelPropertiesView.xaml
    /// </summary>
    public partial class FtpClientChannelPropertiesView : IFtpClientChannelPropertiesView
    {
        public FtpClientChannelPropertiesView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, Object propertyViewDataContext)
        {
            // Assigned ahead of InitializeComponent, so the bindings built from the XAML find this
            // context at once.
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
        }

        public IKernelCommands KernelCommands { get; set; }
    }
}
