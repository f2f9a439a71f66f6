/*
 * Code-behind for the presentation result analysis property view: it takes kernel commands and a
 * data context object from its creator and then builds its XAML-defined content.
 */
using System;
using System.Windows;
using System.Windows.Controls;

using BaseInterfaces;
using Common.Interfaces.DomainObjects;

using UIController.Helpers;
using Common.Interfaces.Plugin;

namespace IVS_UI.Views.PropertyViews
{
    /// <summary>
    /// Interaction logic for ResultAnalysisPresentationPropertyView.xaml
    /// </summary>
    public partial class ResultAnalysisPresentationPropertyView : UserControl, IResultAnalysisPresentationPropertyView
    {
        public ResultAnalysisPresentationPropertyView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, Object propertyViewDataContext)
        {
            KernelCommands = kernelCommands;
            // Assigned before InitializeComponent, so elements from the XAML inherit this context
            // as they are created.
            DataContext = propertyViewDataContext;
            InitializeComponent();
        }

        public IKernelCommands KernelCommands { get; set; }
    }
}
