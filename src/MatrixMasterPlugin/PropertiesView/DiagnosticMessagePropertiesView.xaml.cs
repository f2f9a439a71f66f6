/*
 * WPF code-behind for a properties view that implements only IPropertiesViewBase. The constructor
 * applies the data context, keeps the kernel commands, loads the markup and subscribes to
 * Unloaded, whose handler clears the kernel commands.
 */
using System.Windows.Controls;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    /// Interaction logic for DiagnosticMessagePropertiesView.xaml
    /// </summary>
    public partial class DiagnosticMessagePropertiesView : BaseInterfaces.IPropertiesViewBase
    {
        #region Constructor

        public DiagnosticMessagePropertiesView(BaseInterfaces.IJobBase job
                                             , BaseInterfaces.IEnvironmentBase environment
                                             , BaseInterfaces.IHardwareInfoBase hardwareInfo
                                             , Common.Interfaces.Plugin.IKernelCommands kernelCommands
                                             , object propertyViewDataContext)
        {

            // Set before InitializeComponent so each element created from the markup inherits this
            // context.
            DataContext = propertyViewDataContext;
            KernelCommands = kernelCommands;
            InitializeComponent();
            Unloaded += OnPvUnloaded;
        }

        #endregion (ctor)


        #region +++++++++++++++++++++++++++++++ Implementation of IPropertiesViewBase ++++++++++++
        private void OnPvUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            // No other code assigns KernelCommands, so it remains null after the first unload,
            // even if the view is loaded again.
            KernelCommands = null;
        }

        /// <summary>
        /// Holds the constructor's kernel commands until unload, then null.
        /// </summary>
        public Common.Interfaces.Plugin.IKernelCommands KernelCommands { get; set; }
        #endregion (IPropertiesViewBase)


        #region +++++++++++++++++++++++++++++++ Override +++++++++++++++++++++++++++++++++

        #endregion
    }
}
