/*
 * Property view for channel passthrough settings that stores the kernel-command interface, sets
 * the data context, builds its controls and subscribes to its own Unloaded event; the job,
 * environment and hardware-info arguments are not stored.
 */
using System;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Controls;
using UIController.Helpers;
using UIController;
using BaseInterfaces;
using Common.Interfaces.Plugin;

namespace IVS_UI.Views.PropertyViews
{
    [SuppressMessage("Microsoft.Performance", "CA1812:AvoidUninstantiatedInternalClasses")]
    public partial class ChannelsPassthroughPropertiesView : IPropertiesViewBase
    {
        #region Constructors

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public ChannelsPassthroughPropertiesView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, Object propertyViewDataContext)
        {
            KernelCommands = kernelCommands;
            // Assigned before InitializeComponent so the controls it creates inherit this context.
            DataContext = propertyViewDataContext;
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
        /// Publicly settable, so later code can swap the instance passed to the constructor.
        /// </summary>
        public IKernelCommands KernelCommands { get; set; }

        #endregion
    }
}
