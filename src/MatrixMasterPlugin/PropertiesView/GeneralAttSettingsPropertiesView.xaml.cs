/*
 * Code-behind for a properties panel that binds to the data context handed to its constructor and
 * then builds its XAML-defined content, with no other state.
 */
using System.ComponentModel.Composition;
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    ///     This View was designed to configure <c>GeneralAttSettingsPropertiesView</c> of the plugin
    /// </summary>
    public partial class GeneralAttSettingsPropertiesView : IGeneralAttSettingsPropertiesView
    {
        public GeneralAttSettingsPropertiesView(IJobBase job, IEnvironmentBase environment,
            IHardwareInfoBase hardwareInfo, IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            // Set first so that every binding created by InitializeComponent starts out pointing
            // at this context.
            DataContext = propertyViewDataContext;
            InitializeComponent();
        }
    }
}
