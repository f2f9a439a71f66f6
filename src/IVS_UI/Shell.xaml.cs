/*
 * Hosts the application's main window and lets the controller layer work through the IMainWindow
 * interface. The constructor wires a MainWindowViewModel, builds the menu and toolbar, shows the
 * device/job selection view and runs the user login. GetWindow and GetDomainObjectPropertyViewType
 * map interface types to concrete popups and property views. ChangeContentPlaceholder disposes the
 * central view and replaces it. A Win32 hook answers the minimum/maximum size message, fitting a
 * maximized window to the monitor's work area and enforcing a minimum size kept in static fields,
 * which ChangeContentPlaceholder updates for some views. A close is cancelled and routed through
 * the view model's close command unless ExitCommand.Exiting is already set.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interop;
using Common.Enums;
using Common.Interfaces.Device;
using IVS_UI.Views;
using IVS_UI.Views.DeviceJobSelection;
using IVS_UI.Views.JobConfigurationMode;
using IVS_UI.Views.PropertyViews;
using IVS_UI.Views.PropertyViews.ChannelInputPropertiesView;
using UIController;
using UIController.Base;
using UIController.Helpers;
using UIController.ViewModels.Menu;
using UIController.ViewModels.MainWindow;
using UIController.WindowsInterfaces;
using UIController.Commands;
using IVS_UI.Views.Popups;
using BaseInterfaces;
using UIController.UIControllerManagers;
using Common.Interfaces.DialogWindows;
using System.Collections;
using Common.PopupManager;

namespace IVS_UI
{
    /// <summary>
    /// Interaction logic for Shell.xaml
    /// </summary>
    public partial class Shell : Window, IMainWindow
    {
        /// <summary>
        /// The minimum track size used while the device/job selection view is shown. It is copied
        /// into minWidth and minHeigth, which the size-message handler reads.
        /// </summary>
        private const int DEFAULT_MIN_WIDTH = 640;
        private const int DEFAULT_MIN_HEIGHT = 480;

        /// <summary>
        /// These translation ids are translated to their "Text" string, and
        /// CheckCustomParametersVisibility looks for that string inside menu headers to find the
        /// device menu and its custom parameters entry.
        /// </summary>
        private const string MENU_ITEM_DEVICE_TRANSLATION_ID = "MainMenu.Device";
        private const string MENU_ITEM_CUSTOM_PARAMETERS_TRANSLATION_ID = "MainMenu.Device.CustomParametes";
        
        /// <summary>
        /// Created with this window so the view model can call back through IMainWindow. It is also
        /// the window's DataContext and the source of the popup and job-changed events.
        /// </summary>
        private readonly MainWindowViewModel _mainWindowViewModel;

        /// <summary>
        /// These are static because the hook methods WindowProc and WmGetMinMaxInfo are static and
        /// have no instance to read. They hold the minimum size of the current content and are cast
        /// to int when written into MINMAXINFO.
        /// </summary>
        private static double minWidth;
        private static double minHeigth;

        public Shell()
        {
            // The view model, its event handlers and the DataContext are set up before
            // InitializeComponent, so the markup's bindings find their source when it is built.
            _mainWindowViewModel = new MainWindowViewModel(this);
            Loaded += OnLoaded;
            Unloaded += OnUnloaded;
            Closing += OnClosing;

            // Popup shows a modal PopupMessage. OnJobChanged passes a flag that shows or collapses
            // the custom parameters menu entry.
            _mainWindowViewModel.Popup += this.OnPopup;
            _mainWindowViewModel.OnJobChanged += this.CheckCustomParametersVisibility;

            this.DataContext = _mainWindowViewModel;
            // The toolbar tooltips are uids, translated as the menu headers are: through the
            // language context's dictionary.
            Resources.Add("LanguageContext", WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext);
            Resources.Add("ToolTipConverter", new Localization.LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, null));
            // Must run before the menu, toolbar and content are touched, because it creates the
            // named elements IvsMenu, IvsToolBar and ContentPlaceholder.
            InitializeComponent();

            // The title is the product name with full version information from the version
            // manager.
            this.Title = WindowManager.Instance.UIControllerComponent.VersionManager.BundleProductNameWithFullVersionInfo;
            minWidth = DEFAULT_MIN_WIDTH;
            minHeigth = DEFAULT_MIN_HEIGHT;

            // SourceInitialized fires once the native window handle exists, which is the earliest
            // point a message hook can be added to it.
            SourceInitialized += MainWindow_SourceInitialized;

            // The first content is the device/job selection view. Choosing it also resets the
            // minimum size to the defaults.
            this.LoadMainMenu();

            this.ChangeContentPlaceholder(typeof(IDeviceJobSelectionView));

            // When the constructor runs on the application's dispatcher thread, Invoke runs the
            // login at once, so it happens after the menu and first view exist and before the
            // constructor returns.
            Application.Current.Dispatcher.Invoke(new Action(() => 
            {
                this._mainWindowViewModel.UserLogin();
            }));
        }

        #region Events
        private void OnLoaded(object sender, RoutedEventArgs routedEventArgs)
        {
            // Subscription follows the window's Loaded event and is undone in OnUnloaded, so the
            // view model listens only while the window is in the visual tree.
            _mainWindowViewModel.SubscribeToEvents();
        }

        private void OnUnloaded(object sender, RoutedEventArgs routedEventArgs)
        {
            _mainWindowViewModel.UnsubscribeFromEvents();
        }

        /// <summary>
        /// Closed by the user (its title bar's X), the window closes as File > Exit does: the save
        /// prompt, the managers disposed, then the close with ExitCommand.Exiting set.
        /// </summary>
        private void OnClosing(object sender, System.ComponentModel.CancelEventArgs e)
        {
            // Exiting is a static flag. While it is false, the close is cancelled and the view
            // model's close command runs instead. When that command closes the window with the
            // flag set, this branch is skipped and the close goes ahead.
            if (!UIController.Commands.Menu.File.ExitCommand.Exiting)
            {
                e.Cancel = true;
                _mainWindowViewModel.CloseMainWindowCommand.Execute(null);
            }
        }
        #endregion

        #region IMainWindow Members

        /// <summary>
        /// Builds the base menu and toolbar for no device. Then, only if a file named DebuggerUser
        /// exists in the common application data folder, it merges extra items read from an XML
        /// resource embedded in the brand assembly.
        /// </summary>
        public void LoadMainMenu()
        {
            // First load main menu
            ChangeMenuAndToolBar(null);
            // Check is exist file DebuggerUser in AppData folder
            if (File.Exists(WindowManager.Instance.UIControllerComponent.VersionManager.CommonApplicationDataFolder + @"\DebuggerUser"))
            {
                Assembly thisExe = BrandManager.Current.BrandAssembly;
                // Manifest resource names join the assembly's simple name with the folder and file
                // name by dots. For an assembly named Brand the name is
                // "Brand.Menu.IVS_UI_MenuDebug.xml". A missing resource gives null, which skips
                // the merge.
                Stream file = thisExe.GetManifestResourceStream(thisExe.GetName().Name + @".Menu.IVS_UI_MenuDebug.xml");

                if (file != null)
                {
                    // Then load addition items
                    ChangeMenuAndToolBar(null, file);
                }
            }
        }

        /// <summary>
        /// Only content that implements IPlaceholderContentWindow is asked to restore its UI. Other
        /// content, or no content, is left unchanged.
        /// </summary>
        public void RestoreCurrentUI()
        {
            if (ContentPlaceholder.Content is IPlaceholderContentWindow)
            {
                (ContentPlaceholder.Content as IPlaceholderContentWindow).RestoreUI();
            }
        }

        /// <summary>
        /// Creates, but does not show, the concrete window for a dialog interface. Arguments are
        /// positional and each constructor casts or reads them as it needs, so callers must pass
        /// them in the order and types each branch expects. An interface with no branch throws
        /// NotImplementedException.
        /// </summary>
        public Window GetWindow(Type windowInterface, params object[] args)
        {
            Window window =null;

            if (windowInterface == typeof(ICodeAutolearnDialogWindow))
            {
                window = new CodeAutolearnDialogWindow();
            }
            else if (windowInterface == typeof(IDeviceEnvirnmentConfigurationPopup))
            {
                // A null args array passes null to the popup. An empty array makes First throw
                // InvalidOperationException.
                window = new DeviceEnvironmentConfigurationPopup(args==null?null:args.First());
            }
            else if (windowInterface == typeof(IEnvironmentDeviceDescriptionConfigurationPopup))
            {
                window = new EnvironmentDeviceDescriptionConfigurationPopup(args.First());
            }
            else if (windowInterface == typeof(IJobSettingsWindow))
            {   
                window = new ConfigurationSettingsWindow(args.First());
            }
            else if (windowInterface == typeof(IPhotometryAutolearnDialogWindow))
            {
                window = new PhotometryAutolearnDialogWindow();
            }
            else if (windowInterface == typeof(IFocusAutolearnDialogWindow))
            {
                window = new FocusAutolearnDialogWindow();
            }
            else if (windowInterface == typeof(INetworkAutosetWindow))
            {
                window = new NetworkAutosetWindow(true);
                // Its messages (autoset aborted) reach the popup manager, which shows them.
                _mainWindowViewModel.SubscribePopupManagerClient((IPopupManagerClient)window.DataContext);
            }
            else if (windowInterface == typeof(ICodeAutolearnDpmDialogWindow))
            {
                System.Windows.Media.Imaging.BitmapSource image = null;
                // The image is optional. With no arguments, or a first argument that is not a
                // BitmapSource, the popup gets a null image.
                if (args.Any())
                {
                    image = args.First() as System.Windows.Media.Imaging.BitmapSource;
                }
                window = new CodeAutolearnDpmDialogWindow(image);
            }
            else if (windowInterface == typeof(IConfigurationTestPopup))
            {
                window = new ConfigurationTestPopup();
            }
            else if (windowInterface == typeof(IGeneralPurposePopupDialogWindow))
            {
                window = new GeneralPurposePopupDialogWindow();
            }
            else if (windowInterface == typeof(IEnterPasswordDialogWindow))
            {
                window = new EnterPasswordDialogWindow(args[0] as IUser);
            }
            else if (windowInterface == typeof(IChangePasswordDialogWindow))
            {
                window = new ChangePasswordDialogWindow();
            }
            else if (windowInterface == typeof(IStartupPasswordDialogWindow))
            {
                window = new StartupPasswordDialogWindow();
            }
            else if (windowInterface == typeof(IUISettingsWindow))
            {
                window = new UiSettings();
            }

            else if (windowInterface == typeof(IConnectToWindow))
            {
                window = new ConnectToWindow();
            }
            else if (windowInterface == typeof(IMultiDataManageConfigurationPopup))
            {
                // The arguments are cast directly: device, slave list, then command. An argument
                // of another type throws InvalidCastException here.
                window = new MultiDataManageConfigurationPopup((IIVSDevice)args[0], (IList<IIVSSlave>)args[1], (ClusterManageConfigurationCommand)args[2]);
            }
            else if (windowInterface == typeof(IJobListDialogWindow))
            {
                // The first two arguments are bools and the third is the popup type. The job comes
                // from this window's own view model, not from the arguments.
                window = new JobListDialogWindow((bool)args[0], (bool)args[1], (ConfigurationPopupType)args[2], (DataContext as MainWindowViewModel).Job);
            }
            else if (windowInterface == typeof(IEthernetSettingsConfigurationPopup))
            {
                window = new EthernetSettingsConfigurationPopup(args[0] as Common.Interfaces.IEthernetDevice);
            }
            else if (windowInterface == typeof(IRamImagesBufferPopup))
            {
                window = new RamImagesBufferPopup((IList<string>)args[0]);
            }
            else if (windowInterface == typeof(IEscapeSequencesPopup))
            {
                window = new EscapeSequencesPopup(args[0]);
            }
            else if (windowInterface == typeof(ICustomParametersPopup))
            {
                window = new CustomParametersPopup(args[0]);
            }
            else if (windowInterface == typeof(IOperationManualPopup))
            {
                window = new OperationManualPopup(args[0].ToString());
            }
            else if (windowInterface == typeof(IAboutBox))
            {
                window = new AboutBox(args[0].ToString());
            }
            else if (windowInterface == typeof(IMultipleDevicesUpdatePackagePopup))
            {
                // The five arguments are handed to the popup unchanged, in order.
                window = new MultipleDevicesUpdatePackagePopup(args[0], args[1], args[2], args[3], args[4]);
            }

            if (window == null)
            {
                throw new NotImplementedException("Cannot find popup type: " + windowInterface.Name);
            }

            return window;
        }

        /// <summary>
        /// Supports only the device environment configuration popup. On success result is 0 and the
        /// popup is returned. If the popup's constructor throws, result is -1 and null is returned
        /// instead of throwing. Any other interface throws NotImplementedException, as in
        /// GetWindow.
        /// </summary>
        public Window GetWindowWithResult(Type windowInterface, out int result, params object[] args)
        {
            Window window = null;

            result = 0;
            if (windowInterface == typeof(IDeviceEnvirnmentConfigurationPopup))
            {
                try
                {
                    window = new DeviceEnvironmentConfigurationPopup(args == null ? null : args.First());
                }
                catch (Exception)
                {
                    result = -1;
                    return null;
                }
            }
            
            if (window == null)
            {
                throw new NotImplementedException("Cannot find popup type: " + windowInterface.Name);
            }

            return window;
        }

        /// <summary>
        /// Maps a property view interface to the concrete view type, testing exact Type equality
        /// one branch at a time and returning at the first match. An interface with no branch
        /// returns null rather than throwing, unlike GetWindow.
        /// </summary>
        public Type GetDomainObjectPropertyViewType(Type propertiesViewInterfaceType)
        {
            if (propertiesViewInterfaceType == typeof(IOneDDecoderToolProperties))
            {
                return typeof(Views.PropertyViews.OneDDecoderToolProperties);
            }
        
            if (propertiesViewInterfaceType == typeof(ITwoDDecoderToolProperties))
            {
                return typeof(Views.PropertyViews.TwoDDecoderToolProperties);
            }

            if (propertiesViewInterfaceType == typeof(IFilterToolProperties))
            {
                return typeof(Views.PropertyViews.FilterToolProperties);
            }
            
            if (propertiesViewInterfaceType == typeof(IPostalCodesDecoderToolProperties))
            {
                return typeof(Views.PropertyViews.PostalCodesDecoderToolProperties);
            }
            
            if (propertiesViewInterfaceType == typeof(IVericodeDecoderToolProperties))
            {
                return typeof(Views.PropertyViews.VericodeDecoderToolProperties);
            }
            
            if (propertiesViewInterfaceType == typeof(IImageAcquisitionRecipeProperties))
            {
                return typeof(Views.PropertyViews.ImageAcquisitionRecipeProperties);
            }
            
            if (propertiesViewInterfaceType == typeof(IAcquisitionTriggerProperties))
            {
                return typeof(Views.PropertyViews.AcquisitionTriggerProperties);
            }
            
            if (propertiesViewInterfaceType == typeof(IReadingPhaseOnProperties))
            {
                return typeof(Views.PropertyViews.ReadingPhaseOnProperties);
            }
            if (propertiesViewInterfaceType == typeof(IAttGroupPropertyView))
            {
                return typeof(Views.PropertyViews.AttGroupPropertyView);
            }
            
            if (propertiesViewInterfaceType == typeof(IReadingPhaseOffProperties))
            {
                return typeof(Views.PropertyViews.ReadingPhaseOffProperties);
            }
            
            if (propertiesViewInterfaceType == typeof(IOperatingModeProperties))
            {
                return typeof(Views.PropertyViews.OperatingModeProperties);
            }

            //Channel input
            if (propertiesViewInterfaceType == typeof(IFtpClientChannelPropertiesView))
            {
                return typeof(FtpClientChannelPropertiesView);
            }
            
            if (propertiesViewInterfaceType == typeof(ISerialChannelPropertiesView))
            {
                return typeof(SerialChannelPropertiesView);
            }
            
            if (propertiesViewInterfaceType == typeof(ITcpClientChannelProperiesView))
            {
                return typeof(TcpClientChannelProperiesView);
            }
            
            if (propertiesViewInterfaceType == typeof(ITcpServerChannelPropertiesView))
            {
                return typeof(TcpServerChannelPropertiesView);
            }
            
            if (propertiesViewInterfaceType == typeof(IUdpCkientChannelPropertiesView))
            {
                return typeof(UdpCkientChannelPropertiesView);
            }
            
            if (propertiesViewInterfaceType == typeof(IEncoderSensorPropertiesView))
            {
                return typeof(EncoderSensorPropertiesView);
            }
            
            if (propertiesViewInterfaceType == typeof(IPresenceSensorPropertiesView))
            {
                return typeof(PresenceSensorPropertiesView);
            }
            
            //Images saving
            if (propertiesViewInterfaceType == typeof(IImagesSavingPropertiesView))
            {
                return typeof(ImagesSavingPropertiesView);
            }
            
            if (propertiesViewInterfaceType == typeof(IImagesDispatcherProperties))
            {
                return typeof(ImagesDispatcherProperties);
            }
            
            if (propertiesViewInterfaceType == typeof(IInputPropertiesView))
            {
                return typeof(InputPropertiesView);
            }

            if (propertiesViewInterfaceType == typeof(IInputGeneralSettingsPropertiesView))
            {
                return typeof(InputGeneralSettingsPropertiesView);
            }

            //OUTPUT

            if (propertiesViewInterfaceType == typeof(IOutputPropertiesView))
            {
                return typeof(Views.PropertyViews.OutputPropertiesView);
            }

            if (propertiesViewInterfaceType == typeof(IOutputMessagePropertiesView))
            {
                return typeof(OutputMessagePropertiesView);
            }

            //DIAGNOSTIC MESSAGE
            if (propertiesViewInterfaceType == typeof(IDiagnosticMessagePropertiesView))
            {
                return typeof(DiagnosticMessagePropertiesView);
            }

            // General settings use a generic properties control from a controls library instead of
            // a dedicated view from this assembly.
            if (propertiesViewInterfaceType == typeof(IGeneralAttSettingsPropertiesView))
            {
                return typeof(DrabeVan.Controls.AbstractTaskTreeControl.GenericPropertiesViewControl);
            }

            if (propertiesViewInterfaceType == typeof(IEmptyPropertyView))
            {
                return typeof(EmptyPropertyView);
            }

            // CHANNEL INPUT SAFE DRIVERS
            if (propertiesViewInterfaceType == typeof(IEthernetIpChannelPropertiesView))
            {
                return typeof(EthernetIpChannelPropertiesView);
            }
            if (propertiesViewInterfaceType == typeof(IModbusClientChannelPropertiesView))
            {
                return typeof(ModbusClientChannelPropertiesView);
            }
            if (propertiesViewInterfaceType == typeof(IModbusServerChannelPropertiesView))
            {
                return typeof(ModbusServerChannelPropertiesView);
            }
            if (propertiesViewInterfaceType == typeof(IProfinetIOChannelPropertiesView))
            {
                return typeof(ProfinetIOChannelPropertiesView);
            }
            if (propertiesViewInterfaceType == typeof(IHmsFieldbusChannelPropertiesView))
            {
                return typeof(HmsFieldbusChannelPropertiesView);
            }
            
            //RESULT ANALYSIS
            if (propertiesViewInterfaceType == typeof(IResultAnalysisCollectionPropertyView))
            {
                return typeof(ResultAnalysisCollectionPropertyView);
            }

            if (propertiesViewInterfaceType == typeof(IResultAnalysisPresentationPropertyView))
            {
                return typeof(ResultAnalysisPresentationPropertyView);
            }

            if (propertiesViewInterfaceType == typeof(IResultAnalysisParcelPropertyView))
            {
                return typeof(ResultAnalysisParcelPropertyView);
            }

            if (propertiesViewInterfaceType == typeof(IResultAnalysisMatchCodePropertyView))
            {
                return typeof(ResultAnalysisMatchCodePropertyView);
            }

            if (propertiesViewInterfaceType == typeof(IChannelsPassthroughPropertiesView))
            {
                return typeof(ChannelsPassthroughPropertiesView);
            }

            //ETHERNET IP
            if (propertiesViewInterfaceType == typeof(IProtocolIndexPropertiesView))
            {
                return typeof(ProtocolIndexPropertiesView);
            }

            if (propertiesViewInterfaceType == typeof(IGeneralDataFormatPropertiesView))
            {
                return typeof(GeneralDataFormatPropertiesView);
            }


            return null;
        }

        /// <summary>
        /// Runs on the window's dispatcher with Invoke, so a caller on another thread waits until
        /// the new view is in place. The old view is disposed and memory is collected before the
        /// new view is built. An interface with no branch leaves the placeholder empty. Only the
        /// device/job selection and monitor views change the minimum size; other views keep the
        /// last values set.
        /// </summary>
        public void ChangeContentPlaceholder(Type windowInterface, bool isMonitorWindow = false, IImageAcquisitionRecipeBase defaultRecipe = null, params object[] args)
        {
            this.Dispatcher.Invoke(new Action(() =>
            {
                var disposableControl = ContentPlaceholder.Content as BaseViewControl;
                if (disposableControl != null)
                {
                    disposableControl.SafetyDispose();
                }

                // A forced generation-2 collection followed by waiting for finalizers blocks the
                // UI thread until the disposed view's finalizers have run, so its memory can be
                // reclaimed before the next view allocates.
                GC.Collect(2, GCCollectionMode.Forced);
                GC.WaitForPendingFinalizers();

                UserControl newContent = null;
                if (windowInterface == typeof(IDeviceJobSelectionView))
                {
                    minWidth = DEFAULT_MIN_WIDTH;
                    minHeigth = DEFAULT_MIN_HEIGHT;

                    newContent = new DeviceJobSelectionView(true, false, this);
                }
                else if (windowInterface == typeof(IConfigurationView))
                {
                    // args[0] is an int and args[1] the synchronization information, which is null
                    // if of another type. args[4] is an optional bool that defaults to false when
                    // fewer than five arguments are given. For example, four arguments give false.
                    // args[2] and args[3] are not read here.
                    newContent = new JobConfigurationModeView((int)args[0], args[1] as Managers.ISynchronizationInformationExtended, this, args.Count() > 4 ? (bool)args[4] : false, defaultRecipe);
                    // Its messages (e.g. a tool or recipe too many) reach the popup manager, which
                    // shows them.
                    _mainWindowViewModel.SubscribePopupManagerClient((IPopupManagerClient)newContent.DataContext);
                }
                else if (windowInterface == typeof(IPackTrackView))
                {
                    // The job is the first argument, or null if it is not an IJobBase.
                    newContent = new IVS_UI.Views.PackTrackCalibration.PackTrackModeView(args.First() as IJobBase, this, defaultRecipe);
                    // Its messages (calibration failed, pattern not found) reach the popup manager.
                    _mainWindowViewModel.SubscribePopupManagerClient((IPopupManagerClient)newContent.DataContext);
                }
                else if (windowInterface == typeof(ILiquidLensRecalibrationView))
                {
                    // args[0] is the job and args[1] a bool that the cast requires to be present.
                    newContent = new IVS_UI.Views.LiquidLensRecalibration.LiquidLensRecalibrationModeView(args.First() as IJobBase, (bool)args[1],
                                                                           this, defaultRecipe);
                }
                else if (windowInterface == typeof(IClusterNetworkSetupView))
                {
                    newContent = new IVS_UI.Views.ClusterNetworkSetup.ClusterNetworkSetupView(this, (bool)args[0]);
                }
                else if (windowInterface == typeof(IMonitorModeView))
                {
                    // The monitor view needs at least 700 by 630. These values stay in force until
                    // the device/job selection view resets them, so switching from monitor mode
                    // straight to configuration mode keeps 700 by 630.
                    minWidth = 700;
                    minHeigth = 630;

                    // The monitor view reads its job from args[1], not args[0].
                    newContent = new IVS_UI.Views.MonitorMode.MonitorModeView(this, args[1] as IJobBase, defaultRecipe);
                }
                
                // If no branch matched, newContent is still null here and the placeholder becomes
                // empty.
                ContentPlaceholder.Content = newContent;

                // The monitor flag comes from the isMonitorWindow parameter, not from
                // windowInterface, so callers must pass a value that matches the view they chose.
                UIController.ViewModels.Popups.UiSettingsViewModel.UiSettingsViewModel.Current.IsMonitorSreen = isMonitorWindow;
            }));
        }

        /// <summary>
        /// Without a stream, builds fresh menu and toolbar view models for the device and replaces
        /// the current ones. With a stream, builds temporary view models from the XML and merges
        /// their items into the existing ones. Any exception is logged and not rethrown, so a
        /// failed load leaves the previous menu and toolbar in place.
        /// </summary>
        public void ChangeMenuAndToolBar(IIVSDevice currentDevice, Stream xmlStream = null)
        {
            try
            {
                MainMenuViewModel mainMenuViewModel = null;
                ToolBarViewModel toolBarViewModel = null;

                mainMenuViewModel = xmlStream != null ? new MainMenuViewModel(currentDevice, xmlStream) : new MainMenuViewModel(currentDevice);
                toolBarViewModel = xmlStream != null ? new ToolBarViewModel(currentDevice, xmlStream) : new ToolBarViewModel(currentDevice);

                // The merge path uses the DataContexts set by an earlier call without a stream.
                // LoadMainMenu makes that call first.
                if (xmlStream != null)
                {
                    (IvsToolBar.DataContext as ToolBarViewModel).MargeToolBar(toolBarViewModel.ToolBarItems);
                    // The merged items now belong to the existing view model, so the temporary one
                    // is unsubscribed and only the existing view models keep reacting to events.
                    toolBarViewModel.Unsubscribe();

                    (IvsMenu.DataContext as MainMenuViewModel).MargeMenuItems(mainMenuViewModel.MenuItems);
                    mainMenuViewModel.Unsubscribe();
                }
                else
                {
                    // The discarded view models are unsubscribed before being replaced, so they
                    // stop reacting to events once they leave the UI.
                    if (IvsToolBar.DataContext is ToolBarViewModel)
                    {
                        (IvsToolBar.DataContext as ToolBarViewModel).Unsubscribe();
                    }
                    IvsToolBar.DataContext = toolBarViewModel;

                    if (IvsMenu.DataContext is MainMenuViewModel)
                    {
                        (IvsMenu.DataContext as MainMenuViewModel).Unsubscribe();
                    }
                    IvsMenu.DataContext = mainMenuViewModel;
                }

            }
            catch (Exception exception)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, exception.ToString());
            }
        }

       
        /// <summary>
        /// Queued with BeginInvoke, so it returns at once, can be raised from any thread and runs
        /// later on the UI thread. It finds the top-level menu item whose header contains the
        /// translated device text, then its child whose header contains the translated custom
        /// parameters text, and shows or collapses that child. If either item is not found, nothing
        /// changes. Errors are logged.
        /// </summary>
        public void CheckCustomParametersVisibility(bool isPresent)
        {
            this.Dispatcher.BeginInvoke(new Action(() =>
            {
                try
                {
                    if (IvsMenu.DataContext is MainMenuViewModel)
                    {
                        // Headers are compared as displayed text in the current language. Contains
                        // means a header only has to include the translated string, not equal it.
                        if ((IvsMenu.DataContext as MainMenuViewModel).MenuItems.Any(menuItem => menuItem.Header.ToString().Contains(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(MENU_ITEM_DEVICE_TRANSLATION_ID, "Text"))))
                        {
                            var deviceMenuItem = (IvsMenu.DataContext as MainMenuViewModel).MenuItems.First(menuItem => menuItem.Header.ToString().Contains(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(MENU_ITEM_DEVICE_TRANSLATION_ID, "Text")));

                            if (deviceMenuItem.Items.Cast<MenuItem>().Any(menuItem => menuItem.Header.ToString().Contains(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(MENU_ITEM_CUSTOM_PARAMETERS_TRANSLATION_ID, "Text"))))
                            {
                                var customParametersMenuItem = deviceMenuItem.Items.Cast<MenuItem>().First(menuItem => menuItem.Header.ToString().Contains(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(MENU_ITEM_CUSTOM_PARAMETERS_TRANSLATION_ID, "Text")));
                                if (isPresent)
                                {
                                    customParametersMenuItem.Visibility = Visibility.Visible;
                                }
                                else
                                {
                                    customParametersMenuItem.Visibility = Visibility.Collapsed;
                                }
                            }
                        }
                    }
                }
                catch (Exception exception)
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, exception.ToString());
                }
            }));
        }

        #endregion

        #region WindowMethods

        /// <summary>
        /// The hook is added to the window's HwndSource, so WindowProc sees native messages for
        /// this window before WPF handles them.
        /// </summary>
        private void MainWindow_SourceInitialized(object sender, EventArgs e)
        {
            var windowPtr = new WindowInteropHelper(this).Handle;

            var windowSource = HwndSource.FromHwnd(windowPtr);
            if (windowSource != null)
            {
                windowSource.AddHook(WindowProc);
            }
        }

        /// <summary>
        /// Moves the window while the left button is held on the element this handler is attached
        /// to. DragMove requires the left button to be down, which this event provides.
        /// </summary>
        private void Window_MouseLeftButtonDown(object sender, MouseButtonEventArgs e)
        {
            DragMove();
        }

        /// <summary>
        /// When IsMaximizeButtonVisibility is true, a double click runs the maximize command.
        /// Otherwise it runs the normal-size command, so repeated double clicks toggle between the
        /// two.
        /// </summary>
        private void Window_MouseDoubleClick(object sender, MouseButtonEventArgs e)
        {
            if (_mainWindowViewModel.IsMaximizeButtonVisibility)
            {
                _mainWindowViewModel.MaximizeMainWindowCommand.Execute(null);
            }
            else
            {
                _mainWindowViewModel.NormalMainWindowCommand.Execute(null);
            }
        }

        /// <summary>
        /// The view model may raise Popup from any thread. Invoke moves the call to the UI thread
        /// and blocks the raiser until the modal PopupMessage is closed, because ShowDialog does
        /// not return until then.
        /// </summary>
        private void OnPopup(object sender, EventArgs e)
        {
            Application.Current.Dispatcher.Invoke(new Action(this.ShowPopup));
        }

        private void ShowPopup()
        {
            new PopupMessage().ShowDialog();
        }

        /// <summary>
        /// Handles only message 0x0024, WM_GETMINMAXINFO. Setting handled keeps WPF from processing
        /// that message further, so the values WmGetMinMaxInfo writes take effect. Every other
        /// message returns zero with handled left false, so WPF processes it normally.
        /// </summary>
        private static IntPtr WindowProc(
                                            IntPtr hwnd,
                                            int msg,
                                            IntPtr wParam,
                                            IntPtr lParam,
                                            ref bool handled)
        {
            switch (msg)
            {
                case 0x0024:
                    WmGetMinMaxInfo(hwnd, lParam);
                    handled = true;
                    break;
            }

            return (IntPtr)0;
        }

        /// <summary>
        /// Copies the MINMAXINFO that lParam points to, adjusts it and writes it back. The
        /// maximized position is the work area's offset from the monitor's corner and the maximized
        /// size is the work area's size, so a maximized window does not cover the taskbar. If no
        /// monitor is found, the structure is written back unchanged.
        /// </summary>
        private static void WmGetMinMaxInfo(IntPtr hwnd, IntPtr lParam)
        {
            MINMAXINFO mmi = (MINMAXINFO)Marshal.PtrToStructure(lParam, typeof(MINMAXINFO));

            // Adjust the maximized size and position to fit the work area of the correct monitor
            int MONITOR_DEFAULTTONEAREST = 0x00000002;
            IntPtr monitor = MonitorFromWindow(hwnd, MONITOR_DEFAULTTONEAREST);

            if (monitor != IntPtr.Zero)
            {
                MONITORINFO monitorInfo = new MONITORINFO();
                // MONITORINFO is a class, so it is marshalled by reference and GetMonitorInfo
                // fills it in place. Its cbSize field initializer sets the size the call expects.
                GetMonitorInfo(monitor, monitorInfo);
                RECT rcWorkArea = monitorInfo.rcWork;
                RECT rcMonitorArea = monitorInfo.rcMonitor;
                // The maximized position is relative to the monitor's own corner. For a monitor
                // from 1920,0 to 3840,1080 with a 40-pixel taskbar on the left, the work area
                // starts at 1960, giving x = 40 and a width of 1880.
                mmi.ptMaxPosition.x = Math.Abs(rcWorkArea.left - rcMonitorArea.left);
                mmi.ptMaxPosition.y = Math.Abs(rcWorkArea.top - rcMonitorArea.top);
                mmi.ptMaxSize.x = Math.Abs(rcWorkArea.right - rcWorkArea.left);
                
                mmi.ptMaxSize.y = Math.Abs(rcWorkArea.bottom -rcWorkArea.top);
                mmi.ptMinTrackSize.x = (int)minWidth;
                mmi.ptMinTrackSize.y = (int)minHeigth;
            }
            // The changes only reach the system once they are copied back into the native
            // structure that lParam points to.
            Marshal.StructureToPtr(mmi, lParam, true);
        }

        #region Helpers

        /// <summary>
        /// These declarations call user32 to find the monitor nearest a window and read its full
        /// and work-area rectangles.
        /// </summary>
        [DllImport("user32")]
        internal static extern bool GetMonitorInfo(IntPtr hMonitor, MONITORINFO lpmi);

        [DllImport("User32")]
        internal static extern IntPtr MonitorFromWindow(IntPtr handle, int flags);

        /// <summary>
        /// The fields are sequential 32-bit ints so the struct matches the native POINT inside
        /// MINMAXINFO.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct POINT
        {
            public int x;
            public int y;

            public POINT(int x, int y)
            {
                this.x = x;
                this.y = y;
            }
        }

        /// <summary>
        /// Matches the native RECT layout of four sequential ints. Equality compares all four
        /// fields, and Empty is the all-zero rectangle.
        /// </summary>
        [StructLayout(LayoutKind.Sequential)]
        internal struct RECT
        {
            public int left;
            public int top;
            public int right;
            public int bottom;

            public static readonly RECT Empty = new RECT();

            /// <summary>
            /// Width is the absolute difference of right and left, so swapped edges still give a
            /// positive width. For example, left 30 and right 10 give 20.
            /// </summary>
            public int Width
            {
                get { return Math.Abs(right - left); }
            }

            public int Height
            {
                get { return bottom - top; }
            }

            public RECT(int left, int top, int right, int bottom)
            {
                this.left = left;
                this.top = top;
                this.right = right;
                this.bottom = bottom;
            }

            public RECT(RECT rcSrc)
            {
                left = rcSrc.left;
                top = rcSrc.top;
                right = rcSrc.right;
                bottom = rcSrc.bottom;
            }

            /// <summary>
            /// True when there is no positive width or no positive height. For example, left 10 and
            /// right 10 make the rectangle empty.
            /// </summary>
            public bool IsEmpty
            {
                get {
                    return left >= right || top >= bottom;
                }
            }

            /// <summary>
            /// An all-zero rectangle prints as "RECT {Empty}". Any other prints all four edges.
            /// </summary>
            public override string ToString()
            {
                if (this == RECT.Empty)
                {
                    return "RECT {Empty}";
                }
                return "RECT { left : " + left + " / top : " + top + " / right : " + right + " / bottom : " + bottom + " }";
            }

            public override bool Equals(object obj)
            {
                if (!(obj is RECT))
                {
                    return false;
                }
                return (this == (RECT)obj);
            }

            /// <summary>
            /// The hash is the sum of the four field hashes, so rectangles that compare equal
            /// always hash equal, as Equals requires.
            /// </summary>
            public override int GetHashCode()
            {
                return left.GetHashCode() + top.GetHashCode() + right.GetHashCode() + bottom.GetHashCode();
            }

            public static bool operator ==(RECT rect1, RECT rect2)
            {
                return (rect1.left == rect2.left && rect1.top == rect2.top && rect1.right == rect2.right && rect1.bottom == rect2.bottom);
            }

            public static bool operator !=(RECT rect1, RECT rect2)
            {
                return !(rect1 == rect2);
            }
        }

        /// <summary>
        /// Declared as a class so it marshals as a pointer to a structure that the native call
        /// fills in.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
        internal class MONITORINFO
        {
            /// <summary>
            /// Preset to the marshalled size of this type, which GetMonitorInfo requires before it
            /// fills the structure.
            /// </summary>
            public int cbSize = Marshal.SizeOf(typeof(MONITORINFO));

            public RECT rcMonitor = new RECT();

            public RECT rcWork = new RECT();

            public int dwFlags = 0;
        }

		/// <summary>
		/// The field order must match the native MINMAXINFO, because WmGetMinMaxInfo reads and
		/// writes it directly through lParam.
		/// </summary>
		[StructLayout(LayoutKind.Sequential)]
		internal struct MINMAXINFO
		{
			public POINT ptReserved;
			public POINT ptMaxSize;
			public POINT ptMaxPosition;
			public POINT ptMinTrackSize;
			public POINT ptMaxTrackSize;
		};
        #endregion

        #endregion
    }
}
