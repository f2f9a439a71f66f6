/*
 * Code-behind for the image acquisition recipe panel, which ties an environment object to a
 * general rules manager. The constructor builds a rules manager from the shared diagnostics and
 * user manager and subscribes the environment as its root domain object. It also sets the
 * visibility of the autolearn and PPI buttons from the hardware's lens type, and binds the PPI
 * control and the acquire button to the environment in code. Each user change subscribes the
 * environment again. The Unloaded handler removes only the user-change subscription.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using BaseInterfaces;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Plugin;
using Microsoft.Win32;
using HelpOnLine;
using UIController;
using UIController.Base;
using UIController.Helpers;
using Localization;
using BaseInterfaces.Enums;
namespace IVS_UI.Views.PropertyViews
{
    /// <summary>
    /// Interaction logic for ImageAcquisitionRecipeProperties.xaml
    /// </summary>
    public partial class ImageAcquisitionRecipeProperties : UserControl, IImageAcquisitionRecipeProperties
    {
        /// <summary>
        /// Used only in the constructor, to create the rules manager below.
        /// </summary>
        private GeneralRulesManagerFactory generalRulesManagerFactory;

        /// <summary>
        /// Rules manager that takes the environment as root domain object, both at construction and
        /// again in OnCurrentUserChanged.
        /// </summary>
        private Managers.IGeneralRulesManager generalRulesManagerEnvironment;

        public ImageAcquisitionRecipeProperties(IJobBase job, IEnvironmentBase environment, IHardwareInfoBase hardwareInfo,
            IKernelCommands kernelCommands, object propertyViewDataContext)
        {
            KernelCommands = kernelCommands;
            Environment = environment;
            InitializeComponent();

            // Unlike most panels here, the context is set after InitializeComponent, so markup
            // bindings pick it up only once this assignment happens.
            DataContext = propertyViewDataContext;

            WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged += OnCurrentUserChanged;

            generalRulesManagerFactory =
                new GeneralRulesManagerFactory(WindowManager.Instance.UIControllerComponent.Diagnostics,
                                                WindowManager.Instance.
                                                    UIControllerComponent.Managers.UserManager);
            generalRulesManagerEnvironment =
                generalRulesManagerFactory.CreateNewGeneralRulesManager(WindowManager.Instance.UIControllerComponent.Managers.UserManager,
                                                                         WindowManager.Instance.UIControllerComponent.Diagnostics);
            Managers.IRulesExecutionInfo reInfo;
            // Skipped when no environment is passed. A false return from SubscribeRootDomainObject
            // is only logged as an error, construction carries on, and reInfo is not inspected.
            if (Environment != null && !generalRulesManagerEnvironment.SubscribeRootDomainObject(Environment, out reInfo))
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error,
                                                                  "Cannot subscribe environment to general rules manager");
            }

            // The autolearn button shows only for an AutomatedAdjust lens. Hidden still reserves
            // its layout space, unlike Collapsed. hardwareInfo is dereferenced here, so it must
            // not be null.
            FocusAutolearnCommandButton.Visibility = hardwareInfo.LensType == EnumLensType.AutomatedAdjust
                                                                        ? Visibility.Visible
                                                                        : Visibility.Hidden;
            // The PPI acquire button needs an environment. With one, it shows only for a Fixed
            // lens; without one it is hidden whatever the lens, so a Fixed lens with a null
            // environment still hides it.
            if (environment != null)
            {
                AcquirePPICommandButton.Visibility = hardwareInfo.LensType == EnumLensType.Fixed
                                                                        ? Visibility.Visible
                                                                        : Visibility.Hidden;
            }
            else
            {
                AcquirePPICommandButton.Visibility = Visibility.Hidden;
            }

            // The PPI control binds to the environment's "ppi" entry read through the
            // IParamTool<string, object> indexer. The explicit cast throws if a non-null
            // environment does not implement that interface, and a null environment gives the
            // binding a null source.
            var ppiBinding = new Binding { Source = environment != null ? ((IParamTool<string, object>)environment)["ppi"] : null, Mode = BindingMode.OneWay };
            PPIControl.SetBinding(DrabeVan.Controls.PropertyViewControls.ParamControl.ContextItemProperty, ppiBinding);
            // The acquire button gets the environment itself as its command parameter, or null
            // when none was passed.
            var acquireCommandBinding = new Binding { Source = environment, Mode = BindingMode.OneWay };
            AcquirePPICommandButton.SetBinding(Button.CommandParameterProperty, acquireCommandBinding);

        	this.Unloaded += OnPvUnloaded;

        }

	    private void OnPvUnloaded(object sender, RoutedEventArgs e)
        {
            // The rules manager subscription made above is not touched here.
            WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged -= OnCurrentUserChanged;
        }

        /// <summary>
        /// Environment passed to the constructor; OnCurrentUserChanged reads it to subscribe it
        /// again.
        /// </summary>
        public IEnvironmentBase Environment { get; set; }

        /// <summary>
        /// Repeats the constructor's subscription after a user change. The event argument is not
        /// used, and unlike the tool panels the call is not queued onto the UI dispatcher.
        /// </summary>
        private void OnCurrentUserChanged(IUser obj)
        {
            Managers.IRulesExecutionInfo reInfo;
            if (Environment != null && !generalRulesManagerEnvironment.SubscribeRootDomainObject(Environment, out reInfo))
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error,
                                                                  "Cannot subscribe environment to general rules manager");
            }
        }

        #region IPropertiesViewBase memebrs

        /// <summary>
        /// Command interface handed in by the creator of the panel; the panel only stores it.
        /// </summary>
        public IKernelCommands KernelCommands { get; set; }

        #endregion
    }
}
