/*
 * Code-behind for a result analysis collection property view that stores the given kernel
 * commands, sets the given object as data context and builds the XAML content; it subscribes to no
 * events.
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
    /// Interaction logic for ResultAnalysisCollectionPropertyView.xaml
    /// </summary>
    public partial class ResultAnalysisCollectionPropertyView : UserControl, IResultAnalysisCollectionPropertyView
    {
        public ResultAnalysisCollectionPropertyView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, Object propertyViewDataContext)
        {
            KernelCommands = kernelCommands;
            // Precedes InitializeComponent so created elements inherit the context.
            DataContext = propertyViewDataContext;
            InitializeComponent();
        }

        public IKernelCommands KernelCommands { get; set; }
    }
}
