/*
 * Property view for a PROFINET IO channel whose constructor assigns the data context, stores the
 * kernel-command interface, creates the controls and hooks Unloaded. Only the data context and
 * kernel commands are taken from the arguments.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;
using System.Windows;
using UIController.Helpers;
using UIController;
using BaseInterfaces;
using Common.Interfaces.Plugin;

namespace IVS_UI.Views.PropertyViews.ChannelInputPropertiesView
{
    public partial class ProfinetIOChannelPropertiesView : IProfinetIOChannelPropertiesView
    {
        #region Constructors

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public ProfinetIOChannelPropertiesView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, Object propertyViewDataContext)
        {
            // Comes before InitializeComponent so the controls built there inherit this context.
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
            Unloaded += OnPvUnloaded;
        }

        #endregion

        #region Methods

        private void OnPvUnloaded(Object sender, RoutedEventArgs e)
        {
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Holds the kernel-command interface from the constructor; the setter lets callers replace
        /// it.
        /// </summary>
        public IKernelCommands KernelCommands { get; set; }

        #endregion
    }
}
