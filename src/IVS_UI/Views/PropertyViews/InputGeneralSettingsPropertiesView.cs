/*
 * Property view for general input settings whose constructor only sets the supplied data context
 * and builds the controls; the remaining arguments go unused.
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
    public partial class InputGeneralSettingsPropertiesView : IInputGeneralSettingsPropertiesView
    {
        #region Constructors

        [SuppressMessage("Microsoft.Reliability", "CA2000:DisposeObjectsBeforeLosingScope")]
        public InputGeneralSettingsPropertiesView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, Object propertyViewDataContext )
        {
            // Set first so the controls from InitializeComponent inherit this context.
            DataContext = propertyViewDataContext;
            InitializeComponent ();
        }
        #endregion
    }
}
