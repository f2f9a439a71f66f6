/*
 * Code-behind for the match-code result analysis property view; the constructor records kernel
 * commands, adopts the supplied object as data context, then loads the XAML, and nothing else is
 * wired up.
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
    /// Interaction logic for ResultAnalysisMatchCodePropertyView.xaml
    /// </summary>
    public partial class ResultAnalysisMatchCodePropertyView : UserControl, IResultAnalysisMatchCodePropertyView
    {
        public ResultAnalysisMatchCodePropertyView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, Object propertyViewDataContext)
        {
            KernelCommands = kernelCommands;
            DataContext = propertyViewDataContext;
            InitializeComponent();
        }

        /// <summary>
        /// Public and settable, so callers may replace the stored commands.
        /// </summary>
        public IKernelCommands KernelCommands { get; set; }
    }
}
