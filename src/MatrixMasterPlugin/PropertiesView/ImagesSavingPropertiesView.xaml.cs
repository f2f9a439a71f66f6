/*
 * Code-behind for a properties panel that keeps the kernel commands object for its whole lifetime
 * and binds to the supplied data context.
 */
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    ///     This View was designed to configure <c>ImagesSavingPropertiesView</c> of the plugin
    /// </summary>
    public partial class ImagesSavingPropertiesView : IImagesSavingPropertiesView
    {
        public ImagesSavingPropertiesView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
            IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            // Stored before InitializeComponent, so anything that reads this property while the
            // XAML is being built already sees the value.
            KernelCommands = kernelCommands;
            DataContext = propertyViewDataContext;
            InitializeComponent();
        }

        /// <inheritdoc />
        public IKernelCommands KernelCommands { get; set; }
    }
}
