/*
 * Code-behind for a WPF property panel whose markup binds to the supplied data context object. It
 * stores the kernel command interface required by IPropertiesViewBase and ignores the job,
 * environment and hardware arguments.
 */
using System.Windows;
using System.Windows.Controls;
using BaseInterfaces;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Plugin;
using Microsoft.Win32;
using HelpOnLine;
using UIController.Base;
using UIController.Helpers;
using Localization;
using BaseInterfaces.Enums;
namespace IVS_UI.Views.PropertyViews
{
    /// <summary>
    /// Interaction logic for EncoderSensorPropertiesView.xaml
    /// </summary>
    public partial class EncoderSensorPropertiesView : UserControl, IEncoderSensorPropertiesView
    {
        public EncoderSensorPropertiesView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
            IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            // The context and commands are assigned before InitializeComponent, so markup elements
            // see them as soon as they are created.
            this.DataContext = propertyViewDataContext;
            this.KernelCommands = kernelCommands;
            InitializeComponent();
            this.Unloaded += OnPvUnloaded;
        }

        private void OnPvUnloaded(object sender, RoutedEventArgs e)
        {
        }

        #region IPropertiesViewBase memebrs

        /// <summary>
        /// Command interface handed in by the creator of the panel; the panel itself only stores
        /// it.
        /// </summary>
        public IKernelCommands KernelCommands { get; set; }

        #endregion
    }
}
