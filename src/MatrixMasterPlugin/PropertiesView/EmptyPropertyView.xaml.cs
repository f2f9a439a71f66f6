/*
 * Code-behind for a properties panel that binds to the data context passed to its constructor and
 * otherwise just builds its XAML content.
 */
using BaseInterfaces;
using Common.Interfaces.Plugin;
using UIController.Helpers;

namespace MatrixMasterPlugin.PropertiesView
{
    /// <summary>
    /// Интеракция логики для EmptyPropertyView.xaml
    /// </summary>
    public partial class EmptyPropertyView : IEmptyPropertyView
    {
        public EmptyPropertyView(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
            IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            // Set before InitializeComponent, so bindings created from the XAML resolve against
            // this context as soon as they exist.
            DataContext = propertyViewDataContext;
            InitializeComponent();
        }
    }
}
