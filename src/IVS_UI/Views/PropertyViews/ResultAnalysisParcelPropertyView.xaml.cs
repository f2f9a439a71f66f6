/*
 * Code-behind for the parcel result analysis property view, whose only state is the kernel
 * commands property; bindings resolve against the data context object handed to the constructor.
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
    /// Interaction logic for ResultAnalysisParcelPropertyView.xaml
    /// </summary>
    public partial class ResultAnalysisParcelPropertyView : UserControl, IResultAnalysisParcelPropertyView
    {
        public ResultAnalysisParcelPropertyView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, Object propertyViewDataContext)
        {
            KernelCommands = kernelCommands;
            // Set before InitializeComponent so the XAML elements inherit it on creation.
            DataContext = propertyViewDataContext;
            InitializeComponent();
        }

        public IKernelCommands KernelCommands { get; set; }
    }
}
