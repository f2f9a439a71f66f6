/*
 * Code-behind for a WPF property panel whose markup binds to the supplied data context. It stores
 * the kernel command interface required by IPropertiesViewBase and ignores the job, environment
 * and hardware arguments.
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
    /// Interaction logic for ImagesSavingPropertiesView.xaml
    /// </summary>
    public partial class ImagesSavingPropertiesView : UserControl, IImagesSavingPropertiesView
    {
        public ImagesSavingPropertiesView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
            IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            // Both are set before InitializeComponent, so markup elements see them from creation.
            KernelCommands = kernelCommands;
            DataContext = propertyViewDataContext;
            InitializeComponent();
        }

        #region IPropertiesViewBase implementation

        /// <summary>
        /// Command interface handed in by the creator of the panel; the panel only stores it.
        /// </summary>
        public IKernelCommands KernelCommands { get; set; }

        #endregion
    }
}
