/*
 * Central UI coordinator for a WPF application. The constructor builds logging, settings, language
 * and branding, then the UIControllerComponent. It refuses to start when another instance is
 * detected, and it hooks the device-shutdown and unhandled-exception events. Other code reaches it
 * through the static Instance to swap the main window's content placeholder and to open dialogs,
 * modeless windows, message boxes and file pickers. UI work is marshalled onto the application
 * dispatcher, and modal displays set BusyManager.HideBusy while they are open. Returning to the
 * startup view and exiting both go through a shared disconnection step, which may first ask the
 * user to save unsaved device changes.
 */
namespace UIController.Base
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Configuration;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Reflection;
    using System.Windows;
    using System.Windows.Documents;
    using System.Windows.Threading;
    using Common.Enums;
    using Common.Interfaces;
    using Common.Interfaces.DialogWindows;
    using UIController.UIControllerManagers;
    using ApplicationConfiguration;
    using ApplicationDiagnostics;
    using Managers;
    using Microsoft.Win32;
    using Utilities;
    using BaseInterfaces;
    using BaseInterfaces.Enums;
    using UIController.Commands.Menu.File.Save;
    using UIController.Controls;
    using WpfCustomFileDialog;
    using UIController.Commands.Menu.File;
    using UIController.WindowsInterfaces;
    using UIController.Helpers;

    /// <summary>
    /// Manages the windows opened on the UIController (the propagation happens after including and maneging of the window in the Application Content) 
    /// </summary>
    public class WindowManager
    {
        /// <summary>
        /// Application whose Dispatcher and MainWindow the methods below use. It is assigned last
        /// in the constructor, and OnUnhandledException sets it to null, after which shutDown no
        /// longer calls Application.Shutdown.
        /// </summary>
        private Application _application;
        /// <summary>
        /// Holds at most one modeless window per window interface type. ShowWindow overwrites the
        /// entry each time it opens a new window for that type, so only the newest window of each
        /// type is referenced here.
        /// </summary>
        private Dictionary<Type, Window> _openedWindowsRegister = new Dictionary<Type, Window>();
        
        /// <summary>
        /// Constructor of the class.
        /// </summary>
        public WindowManager(Application application, ApplicationSettingsBase currentSettings, string applicationExeName)
        {
            // Instance is published before anything else because code in this class reaches the
            // manager through the static property. That includes the early shutDown call on the
            // already-started path and processDialog.
            Instance = this;
            CurrentLoadedWindowInterface = null;
            
            VersionManager versionManager = new VersionManager();
            // The log folder is "Log" under VersionManager's common application data folder. The
            // path is kept so the critical-error message can show the user where the logs are.
            this.LogFolderPath = System.IO.Path.Combine(versionManager.CommonApplicationDataFolder, "Log");
            Diagnostics diagnostics = new Diagnostics(this.LogFolderPath);
           
            SettingsManager settingsManager = new SettingsManager(currentSettings, versionManager.DevicePackagesFolder, applicationExeName, diagnostics);
            string logLevel = (string)settingsManager.GetValue(SettingsManager.KnownProperties.CurrentLogLevel);
            // Enum.Parse throws ArgumentException when the stored level name is not a logLevels
            // member, so a bad setting stops construction here.
            diagnostics.Logger.SetCurrentLogLevel((logLevels)Enum.Parse(typeof(logLevels), logLevel));
            string language = (string)settingsManager.GetValue(SettingsManager.KnownProperties.CurrentCulture);
            // GetCultureInfo throws CultureNotFoundException for an unknown culture name. The
            // culture feeds LanguagesManager, which must exist before the brand assembly is loaded
            // and before the already-started message is translated.
            CultureInfo cultureInfo = CultureInfo.GetCultureInfo(language);
            LanguagesManager languagesManager = new LanguagesManager(cultureInfo);

            // Brand Assembly Loading
            BrandManager.Current.SetBrandAssembly("VelraraTheme.dll", languagesManager);

            // The token is "Global\\" followed by the entry assembly's name, so every instance of
            // the same executable computes the same token. CanExecute decides from it whether this
            // instance may run.
            string token = "Global\\" + Assembly.GetEntryAssembly().GetName().Name;
            if (false == ApplicationInstancesManager.Current.CanExecute(token))
            {

                // Shown with System.Windows.MessageBox rather than this class's ShowMessageBox,
                // because that method needs _application and BusyManager, and neither is assigned
                // yet at this point.
                string message = languagesManager.Translate("PopupMessage.ApplicationAlreadyStarted");
                System.Windows.MessageBox.Show(message);

                shutDown();
                // The exception aborts construction, so no usable WindowManager is returned for a
                // second instance.
                throw new ApplicationAlreadyStartedException();
            }

            // The component receives the version, language, settings and diagnostics objects built
            // above. Later code reads settings, translations and the logger through it.
            this.UIControllerComponent = new UIControllerComponent(currentSettings, applicationExeName, versionManager, languagesManager, settingsManager, diagnostics);
            // BusyManager wraps the component's CommandsManager. The methods below set its
            // HideBusy to true while modal UI is open and back to false afterwards.
            this.BusyManager = new BusyManager(this.UIControllerComponent.Managers.CommandsManager);

            // Subscribed here and removed again in Dispose.
            this.UIControllerComponent.Managers.SynchronizationManager.DeviceShutdownEvent += this.OnDeviceShutdownEvent;

            // Both exception handlers log through UIControllerComponent.Diagnostics, so they are
            // attached only after the component exists.
            application.DispatcherUnhandledException += this.OnDispatcherUnhandledException;
            AppDomain.CurrentDomain.UnhandledException += this.OnUnhandledException;
            
            // Stored last. Until this line the dispatcher-based methods of this class cannot run.
            _application = application;
        }

        /// <summary>
        /// The one and only WindowManager instance.
        /// </summary>
        public static WindowManager Instance
        {
            // Set by the constructor. A later construction would replace it, and all static access
            // goes to the newest manager.
            get;
            private set;
        }

        /// <summary>
        /// Gets the current UIControllerComponent.
        /// </summary>
        public UIControllerComponent UIControllerComponent
        {
            get;
            private set;
        }

        /// <summary>
        /// Busy indicator control. Message boxes, dialogs, file pickers and the job-save flow set
        /// HideBusy to true before showing and to false on each of their return paths.
        /// </summary>
        public BusyManager BusyManager
        {
            get;
            private set;
        }

        /// <summary>
        /// Included in the critical-error text built in OnDispatcherUnhandledException.
        /// </summary>
        private string LogFolderPath
        {
            get;
            set;
        }

        /// <summary>
        /// Gets the current control loaded interface.
        /// </summary>
        private Type CurrentLoadedWindowInterface
        {
            // Type last passed to SetContentPlaceholder or ResetContentPlaceholder.
            // ResetContentPlaceholder reads it to decide whether anything has to be cleared.
            get;
            set;
        }

        /// <summary>
        /// Set an imagecontrol on the contentplaceholder of the mainWindow. This control is the view for the viewmodel of the component related.
        /// </summary>
        /// <param name="windowInterface">The interface of the window to show.</param>
        /// <param name="args">The args to use for the creation of the user control.</param>
        public void SetContentPlaceholder(Type windowInterface, bool isMonitorWindow = false, IImageAcquisitionRecipeBase defaultRecipe = null, params object[] args)
        {
            // Dispatcher.Invoke is synchronous, so the caller returns only after the placeholder
            // has changed. When the caller is already on the UI thread, the delegate runs inline.
            _application.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        // A null windowInterface leaves the placeholder untouched but still
                        // records null as current. A following ResetContentPlaceholder then skips
                        // the clearing call.
                        if (windowInterface != null && _application != null)
                        {
                            (_application.MainWindow as IMainWindow).ChangeContentPlaceholder(windowInterface, isMonitorWindow, defaultRecipe, args);
                        }
                        this.CurrentLoadedWindowInterface = windowInterface;
                    }));
        }

        /// <summary>
        /// Reset the content place holder.
        /// </summary>
        /// <param name="windowInterface">The interface of the window to show.</param>
        /// <param name="isMonitorWindow">If the current window is a monitor window or not.</param>
        /// <param name="defaultRecipe">The default image acquisition recipe.</param>
        /// <param name="args">The args to use for the creation of the user control.</param>
        public void ResetContentPlaceholder(Type windowInterface, bool isMonitorWindow = false, IImageAcquisitionRecipeBase defaultRecipe = null, params object[] args)
        {
            // Synchronous like SetContentPlaceholder. The placeholder is cleared by passing a null
            // interface to ChangeContentPlaceholder, and only when something is recorded as
            // loaded.
            _application.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        if (this.CurrentLoadedWindowInterface != null)
                        {
                            (_application.MainWindow as IMainWindow).ChangeContentPlaceholder(null, isMonitorWindow, defaultRecipe, args);
                        }
                        // The given interface is recorded but not shown. GoToStartup passes null
                        // here and then calls SetContentPlaceholder, so the net effect is clear
                        // first, then load the job selection view.
                        this.CurrentLoadedWindowInterface = windowInterface;
                    }));
        }

        /// <summary>
        /// Show a window of the custom set with the interface in input as model.
        /// </summary>
        /// <param name="windowInterface">The interface of the window to show.</param>
        /// <param name="args">The args to use for the window creation.</param>
        /// <returns>The result of the dialog.</returns>
        public bool ShowAsDialog(Type windowInterface, params object[] args)
        {
            // Invoke returns the Func's bool boxed as object, which is why the result is cast
            // back.
            return (bool)_application.Dispatcher.Invoke(new Func<bool>(
                () =>
                {
                    // Hides the busy indicator while the modal dialog is open. It is restored once
                    // ShowDialog returns.
                    this.BusyManager.HideBusy = true;

                    Window view = (_application.MainWindow as IMainWindow).GetWindow(windowInterface, args);
                    // The window comes from the main window, built from the interface type and
                    // args. Owner plus CenterOwner keep the dialog centred over the main window
                    // and tied to it.
                    view.Owner = _application.MainWindow;
                    view.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    // ShowDialog returns a nullable bool, and a window closed without setting
                    // DialogResult counts as false.
                    bool dialogResult = view.ShowDialog() ?? false;

                    this.BusyManager.HideBusy = false;

                    return dialogResult;
                }));
        }

        /// <summary>
        /// Show a window of the custom set with the interface in input as model and returns the result of the dialog.
        /// </summary>
        /// <param name="windowInterface">The interface of the window the window to show.</param>
        /// <param name="result">The result of the dialog if no error occourred.</param>
        /// <param name="args">The args to use for the window creation.</param>
        /// <returns>The result of the dialog.</returns>
        public bool ShowAsDialogWithResult(Type windowInterface, out int result, params object[] args)
        {
            // C# lambdas cannot use out parameters, so the lambda fills this captured local, which
            // is copied to result after Invoke returns.
            int _result = 0;

            bool retVal = (bool)_application.Dispatcher.Invoke(new Func<bool>(
                () =>
                {
                    this.BusyManager.HideBusy = true;

                    Window view = (_application.MainWindow as IMainWindow).GetWindowWithResult(windowInterface, out _result, args);

                    // A result of -1 from GetWindowWithResult means the window is not shown. The
                    // method restores the busy indicator and returns false, and the caller
                    // receives -1 in result.
                    if (_result == -1)
                    {
                        this.BusyManager.HideBusy = false;
                        return false;
                    }

                    view.Owner = _application.MainWindow;
                    view.WindowStartupLocation = WindowStartupLocation.CenterOwner;
                    bool dialogResult = view.ShowDialog() ?? false;

                    this.BusyManager.HideBusy = false;

                    return dialogResult;
                }));

            result = _result;

            return retVal;
        }

        /// <summary>
        /// Show a modeless window of the custom set with the interface in input as model. The user should pass a creation function preferently, that let the function to be called in the correct thread to pull out the ui (needs the correct dispatcher).
        /// </summary>
        /// <param name="windowInterface">The interface of the window to show.</param>
        /// <param name="args">The args to use for the window creation.</param>
        public void ShowWindow(Type windowInterface, params object[] args)
        {            
            _application.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        // If a window for this type was opened before and is still visible, it is
                        // closed before the new one is created, so at most one visible window per
                        // type comes from here.
                        if (_openedWindowsRegister.ContainsKey(windowInterface))
                        {
                            Window oldWindow = _openedWindowsRegister[windowInterface];

                            if (oldWindow.IsVisible)
                            {
                                oldWindow.Close();
                            }
                        }

                        Window view = (_application.MainWindow as IMainWindow).GetWindow(windowInterface, args);
                        view.Owner = _application.MainWindow;

                        // The register entry is overwritten or added, so it always points to the
                        // window created by this call.
                        if (_openedWindowsRegister.ContainsKey(windowInterface))
                        {
                            _openedWindowsRegister[windowInterface] = view;
                        }
                        else
                        {
                            _openedWindowsRegister.Add(windowInterface, view);
                        }

                        // Show is modeless and returns at once, unlike ShowAsDialog. The register
                        // keeps the window reference after the user closes it.
                        view.Show();
                    }));
        }

        /// <summary>
        /// Show a messageBox with the text in input.
        /// </summary>
        /// <param name="messageBoxText">Message box text.</param>
        /// <returns>The result of the message box.</returns>
        public MessageBoxResult ShowMessageBox(string messageBoxText)
        {
            // Invoke's trailing arguments are passed to the delegate, and the boxed
            // MessageBoxResult is cast back. The call blocks until the user dismisses the box.
            return (MessageBoxResult)_application.Dispatcher.Invoke(
                new Func<string, MessageBoxResult>(
                    (string messageBoxTextParam) =>
                    {
                        this.BusyManager.HideBusy = true;
                        MessageBoxResult mbr;
                        // Before a MainWindow exists, for example early in startup, the box is
                        // shown without an owner.
                        if (_application.MainWindow != null)
                        {
                            mbr = Controls.MessageBox.Show(_application.MainWindow, messageBoxText, string.Empty);
                        }
                        else
                        {
                            mbr = Controls.MessageBox.Show(messageBoxText, string.Empty);
                        }

                        this.BusyManager.HideBusy = false;

                        return mbr;
                    }),
                messageBoxText);
        }

        /// <summary>
        /// Show a messageBox with the text in input.
        /// </summary>
        /// <param name="owner">Owner window.</param>
        /// <param name="messageBoxText">Message box text.</param>
        /// <returns>The result of the message box.</returns>
        public MessageBoxResult ShowMessageBox(Window owner, string messageBoxText)
        {
            // Owner precedence is the explicit owner first, then MainWindow, then no owner at all.
            return (MessageBoxResult)_application.Dispatcher.Invoke(
                new Func<string, MessageBoxResult>(
                    (string messageBoxTextParam) =>
                    {
                        this.BusyManager.HideBusy = true;
                        MessageBoxResult mbr;
                        if (owner != null)
                        {
                            mbr = Controls.MessageBox.Show(owner, messageBoxText, string.Empty);
                        }
                        else if (_application.MainWindow != null)
                        {
                            mbr = Controls.MessageBox.Show(_application.MainWindow, messageBoxText, string.Empty);
                        }
                        else
                        {
                            mbr = Controls.MessageBox.Show(messageBoxText, string.Empty);
                        }

                        this.BusyManager.HideBusy = false;

                        return mbr;
                    }),
                messageBoxText);
        }

        /// <summary>
        /// Show a messageBox with the text in input.
        /// </summary>
        /// <param name="messageBoxText">Message box text.</param>
        /// <param name="caption">The caption of the message box.</param>
        /// <returns>The result of the message box.</returns>
        public MessageBoxResult ShowMessageBox(string messageBoxText, string caption)
        {
            // Same owner fallback as the one-argument overload, with the caption added.
            return (MessageBoxResult)_application.Dispatcher.Invoke(
                new Func<string, string, MessageBoxResult>(
                    (string messageBoxTextParam, string captionParam) =>
                    {
                        this.BusyManager.HideBusy = true;

                        MessageBoxResult mbr;
                        if (_application.MainWindow != null)
                        {
                            mbr = Controls.MessageBox.Show(_application.MainWindow, messageBoxText, caption);
                        }
                        else
                        {
                            mbr = Controls.MessageBox.Show(messageBoxText, caption);
                        }

                        this.BusyManager.HideBusy = false;

                        return mbr;
                    }),
                messageBoxText,
                caption);
        }

        /// <summary>
        /// Show a messageBox with the text in input.
        /// </summary>
        /// <param name="messageBoxText">Message box text.</param>
        /// <param name="caption">The caption of the message box.</param>
        /// <param name="width">The width of the message box.</param>
        /// <param name="heigth">The height of the message box.</param>
        /// <returns>The result of the message box.</returns>
        public MessageBoxResult ShowMessageBox(string messageBoxText, string caption, double width, double heigth)
        {
            // Width and height are passed on to the custom MessageBox in both the owned and the
            // ownerless case.
            return (MessageBoxResult)_application.Dispatcher.Invoke(
                new Func<string, string, MessageBoxResult>(
                    (string messageBoxTextParam, string captionParam) =>
                    {
                        this.BusyManager.HideBusy = true;

                        MessageBoxResult mbr;
                        if (_application.MainWindow != null)
                        {
                            mbr = Controls.MessageBox.Show(_application.MainWindow, messageBoxText, caption, width, heigth);
                        }
                        else
                        {
                            mbr = Controls.MessageBox.Show(messageBoxText, caption, width, heigth);
                        }

                        this.BusyManager.HideBusy = false;

                        return mbr;
                    }),
                messageBoxText,
                caption);
        }

        /// <summary>
        /// Show a messageBox with the text in input.
        /// </summary>
        /// <param name="messageBoxText">Message box text.</param>
        /// <param name="caption">The caption of the message box.</param>
        /// <param name="button">The button enum for the message box.</param>
        /// <returns>The result of the message box.</returns>
        public MessageBoxResult ShowMessageBox(string messageBoxText, string caption, MessageBoxButton button)
        {
            // This overload always passes MainWindow as the owner and has no fallback to an
            // ownerless box.
            return (MessageBoxResult)_application.Dispatcher.Invoke(
                new Func<string, string, MessageBoxButton, MessageBoxResult>(
                    (string messageBoxTextParam, string captionParam, MessageBoxButton buttonParam) =>
                    {
                        this.BusyManager.HideBusy = true;

                        MessageBoxResult mbr = Controls.MessageBox.Show(_application.MainWindow, messageBoxText, caption, button);
                        
                        this.BusyManager.HideBusy = false;

                        return mbr;
                    }),
                messageBoxText,
                caption,
                button);
        }

        /// <summary>
        /// Show a messageBox with the text in input.
        /// </summary>
        /// <param name="owner">Owner window</param>
        /// <param name="messageBoxText">Message box text.</param>
        /// <param name="caption">The caption of the message box.</param>
        /// <param name="button">The button enum for the message box.</param>
        /// <returns>The result of the message box.</returns>
        public MessageBoxResult ShowMessageBox(Window owner, string messageBoxText, string caption, MessageBoxButton button)
        {
            // The owner is passed as given, without falling back to MainWindow.
            return (MessageBoxResult)_application.Dispatcher.Invoke(
                new Func<Window, string, string, MessageBoxButton, MessageBoxResult>(
                    (Window ownerParam, string messageBoxTextParam, string captionParam, MessageBoxButton buttonParam) =>
                    {
                        this.BusyManager.HideBusy = true;

                        MessageBoxResult mbr = Controls.MessageBox.Show(owner, messageBoxText, caption, button);

                        this.BusyManager.HideBusy = false;

                        return mbr;
                    }),
                owner,
                messageBoxText,
                caption,
                button);
        }

        /// <summary>
        /// Show a messageBox with the text in input.
        /// </summary>
        /// <param name="messageBoxText">Message box text.</param>
        /// <param name="caption">The caption of the message box.</param>
        /// <param name="button">The button enum for the message box.</param>
        /// <param name="icon">The icon enum for the message box.</param>
        /// <returns>The result of the message box.</returns>
        public MessageBoxResult ShowMessageBox(string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            // Adds an icon and, like the button-only overload, always uses MainWindow as the
            // owner.
            return (MessageBoxResult)_application.Dispatcher.Invoke(
                new Func<string, string, MessageBoxButton, MessageBoxImage, MessageBoxResult>(
                    (string messageBoxTextParam, string captionParam, MessageBoxButton buttonParam, MessageBoxImage iconParam) =>
                    {
                        this.BusyManager.HideBusy = true;

                        MessageBoxResult mbr = Controls.MessageBox.Show(_application.MainWindow, messageBoxText, caption, button, icon);

                        this.BusyManager.HideBusy = false;

                        return mbr;
                    }),
                messageBoxText,
                caption,
                button,
                icon);
        }

        /// <summary>
        /// Show an open file dialog box.
        /// </summary>
        /// <param name="filter">The filter to search the file for.</param>
        /// <param name="fileNames">The output full path list of the file found. Null if not found.</param>
        /// <param name="multiselect">If the multiple found file are returns in the filenames list.</param>
        /// <param name="settingToManage">The setting to manage with the path and to persist.</param>
        /// <param name="customPlaces">List of custom shortcuts included in the dialog</param>
        /// <returns>True if some file found, false otherwise.</returns>
        public bool ShowOpenFileDialogBox(string filter, out IList<string> fileNames, bool multiselect, SettingsManager.KnownProperties? settingToManage = null, IList<FileDialogCustomPlace> customPlaces = null, bool updateSetting = true)
        {
            // fileNames stays null unless the user confirms the dialog.
            fileNames = null;

            // HideBusy is set before the dialog is created and cleared on both return paths below.
            this.BusyManager.HideBusy = true;

            OpenFileDialog openDialog = null;

            // The dialog object is created on the UI thread. The captured reference lets the
            // calling thread configure it afterwards, and processDialog marshals only ShowDialog
            // back to the dispatcher.
            this._application.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        openDialog = new OpenFileDialog();
                    }));

            // customPlaces is optional. Each entry becomes a shortcut in the dialog's side panel.
            if (customPlaces != null)
            {
                foreach (FileDialogCustomPlace fdCustomPlace in customPlaces)
                {
                    openDialog.CustomPlaces.Add(fdCustomPlace);
                }
            }

            openDialog.Multiselect = multiselect;

            // processDialog applies the filter and starting folder and shows the dialog. It
            // returns false when the user cancels. The save flag is false, so no file name is
            // suggested. With Multiselect on, FileNames holds every selected path.
            if (this.processDialog(openDialog, settingToManage, filter, updateSetting, false))
            {
                // req is ok
                fileNames = openDialog.FileNames;
                this.BusyManager.HideBusy = false;
                return true;
            }
            else
            {
                // req not ok
                fileNames = null;
                this.BusyManager.HideBusy = false;
                return false;
            }
        }

        /// <summary>
        /// Show a save file dialog box.
        /// </summary>
        /// <param name="filter">The filter to save the file for.</param>
        /// <param name="fileName">The output path to file fullname.</param>
        /// <param name="settingToManage">The setting to manage with the path and to persist.</param>
        /// <returns>True if the file should be saved, false otherwise.</returns>
        public bool ShowSaveFileDialogBox(string filter, out string fileName, SettingsManager.KnownProperties? settingToManage = null, bool updateSetting = true)
        {
            // fileName stays null unless the user confirms.
            fileName = null;

            this.BusyManager.HideBusy = true;

            SaveFileDialog saveFileDialog = null;

            // Created on the UI thread for the same reason as in ShowOpenFileDialogBox.
            this._application.Dispatcher.Invoke(
                new Action(
                    () =>
                    {
                        saveFileDialog = new SaveFileDialog();
                    }));

            // The save flag is true, so processDialog may pre-fill a backup file name based on the
            // filter.
            if (this.processDialog(saveFileDialog, settingToManage, filter, updateSetting, true))
            {
                // req is ok
                fileName = saveFileDialog.FileName;
                this.BusyManager.HideBusy = false;
                return true;
            }
            else
            {
                // req not ok
                fileName = null;
                this.BusyManager.HideBusy = false;
                return false;
            }
        }

        /// <summary>
        /// Shared by the open and save pickers. It sets the filter, picks a starting folder,
        /// optionally suggests a name, shows the dialog modally on the dispatcher and, on success,
        /// stores the chosen folder back into the setting.
        /// </summary>
        private bool processDialog(FileDialog dialog, SettingsManager.KnownProperties? settingToManage, string filter, bool updateSetting, bool save)
        {
            dialog.Filter = filter;

            string startingPath = null;
            
            // Without a settingToManage, no setting is read here and none is written after the
            // dialog closes.
            if (settingToManage != null)
            {
                startingPath = (string)WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue((SettingsManager.KnownProperties)settingToManage);
            }

            // The stored folder is used only if it still exists. For example, a setting pointing
            // to a deleted folder makes the dialog open in the process's current directory
            // instead.
            if (!string.IsNullOrEmpty(startingPath) && System.IO.Directory.Exists(startingPath))
            {
                dialog.InitialDirectory = startingPath;
            }
            else
            {
                dialog.InitialDirectory = System.IO.Directory.GetCurrentDirectory();
            }

            //add automatic file name suggestion
            if (save)
            {
                // Name suggestion happens only for two filter texts, matched by substring. Other
                // filters leave FileName empty. The timestamp pattern gives the four-digit year,
                // the culture's abbreviated month name, the day, then the 24-hour time with
                // seconds.
                DateTime timeStamp = System.DateTime.Now;
                if (filter.Contains("Cluster replacement package (*.zip)|*.zip"))
                {
                    dialog.FileName = "backup_cluster_" + timeStamp.ToString("yyyyMMMdd_HHmmss");
                }
                else if (filter.Contains("Backup package (*.zip)|*.zip"))
                {
                    dialog.FileName = "backup_singledevice_" + timeStamp.ToString("yyyyMMMdd_HHmmss");
                }
            }

            // Only ShowDialog is marshalled to the UI thread. Cancelling, or closing without a
            // result, yields false.
            bool result = (bool)_application.Dispatcher.Invoke(new Func<bool>(() => dialog.ShowDialog() ?? false));

            if (result)
            {
                if (updateSetting && settingToManage != null)
                {
                    // The folder is derived by removing a backslash plus SafeFileName from
                    // FileName. For example, "D:\data\job.zip" with SafeFileName "job.zip" becomes
                    // "D:\data". With updateSetting false the stored folder is used to open the
                    // dialog but is not updated.
                    string newUpdatedPath = dialog.FileName.Replace(string.Format(@"\{0}", dialog.SafeFileName), "");
                    WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue((SettingsManager.KnownProperties)settingToManage, newUpdatedPath);
                }
            }

            return result;
        }

        /// <summary>
        /// Returns false only when File.Create throws, for example on a bad path or missing
        /// permission, which lets the caller show the "cannot save" message. File.Create replaces
        /// an existing file.
        /// </summary>
        private bool SaveJobFileStreamToFile(string path, MemoryStream jobFileStream)
        {
            FileStream fileStrem = null;
            try
            {
                fileStrem = File.Create(path);
            }
            catch (Exception)
            {
                return false;
            }

            // ToArray copies the whole stream content regardless of its current Position, and that
            // many bytes are written.
            fileStrem.Write(jobFileStream.ToArray(), 0, (int)jobFileStream.Length);
            fileStrem.Close();

            return true;
        }

        /// <summary>
        /// Lets the user choose a .dlcfg target, remembers its folder in SaveJobToPcPath, asks
        /// SynchronizationManager for the job stream and writes it out. It returns true only when
        /// the file was written. The two branches differ only in the help control type attached to
        /// the dialog.
        /// </summary>
        public bool AskUserForValidFileName()
        {
            // The first branch runs when there is no user device or when the device has no
            // serial-port connection. The else branch covers a device reached through a serial
            // port.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice == null || WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsSerialPortConnection == null)
            {
                return (bool)_application.Dispatcher.Invoke(new Func<bool>(() =>
                {
                    this.BusyManager.HideBusy = true;
                    SaveFileDialog<SaveFileDialogHelpControl> dlg = new SaveFileDialog<SaveFileDialogHelpControl>();

                    dlg.Filter = "Configuration file (*.dlcfg)|*.dlcfg";
                    dlg.FileDlgStartLocation = AddonWindowLocation.Bottom;
                    dlg.FileDlgEnableOkBtn = true;
                    // The dialog's own name validation is switched off, overwrite checking stays
                    // on, and names are checked by ValidateFileNameChars, which is attached below.
                    dlg.ValidateNames = false;
                    dlg.ValidateRewriting = true;
                    // The starting folder is the one remembered from the previous successful job
                    // save.
                    dlg.InitialDirectory = (string)WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(SettingsManager.KnownProperties.SaveJobToPcPath);

                    dlg.RestoreDirectory = true;

                    dlg.ValidateFileNameChars += ValidateFileNameChars;

                    bool? res = dlg.ShowDialog();

                    // A cancelled or closed dialog gives null or false, and the method returns
                    // false after restoring the busy indicator.
                    if (!res.GetValueOrDefault(false))
                    {
                        this.BusyManager.HideBusy = false;
                        return false;
                    }

                    // Folder derived the same way as in processDialog, by removing a backslash
                    // plus the bare file name from the full path.
                    string pathToSave = dlg.FileName.Replace(string.Format(@"\{0}", dlg.SafeFileName), "");

                    // The extension is appended when missing: "line1" becomes "line1.dlcfg", while
                    // "line1.dlcfg" is kept as it is.
                    string fullPath = dlg.FileName.EndsWith(".dlcfg") ? dlg.FileName : string.Format("{0}.dlcfg", dlg.FileName);

                    // The folder is stored before the job stream is fetched, so it is remembered
                    // even if the save then fails.
                    WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(SettingsManager.KnownProperties.SaveJobToPcPath, pathToSave);
                    // The help control's check box state is passed to GetJobFileStream. A null
                    // stream means nothing can be saved, and the user gets the "cannot save"
                    // message.
                    MemoryStream jobFileStream = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetJobFileStream(dlg.ChildWnd.IsChacked);
                    if (jobFileStream == null)
                    {
                        Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Cannot save job."));
                        this.BusyManager.HideBusy = false;
                        return false;
                    }

                    // A file-creation failure shows the same translated message as a missing
                    // stream.
                    if (!SaveJobFileStreamToFile(fullPath, jobFileStream))
                    {
                        Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Cannot save job."));
                        this.BusyManager.HideBusy = false;
                        return false;
                    }
                    this.BusyManager.HideBusy = false;
                    return true;
                }));
            }
            else
            {
                // Serial-port device branch. The steps match the first branch exactly, only the
                // help control type differs.
                return (bool)_application.Dispatcher.Invoke(new Func<bool>(() =>
                {
                    this.BusyManager.HideBusy = true;
                    SaveFileDialog<SaveFileDialogNoImageHelpControl> dlg = new SaveFileDialog<SaveFileDialogNoImageHelpControl>();

                    dlg.Filter = "Configuration file (*.dlcfg)|*.dlcfg";
                    dlg.FileDlgStartLocation = AddonWindowLocation.Bottom;
                    dlg.FileDlgEnableOkBtn = true;
                    dlg.ValidateNames = false;
                    dlg.ValidateRewriting = true;
                    dlg.InitialDirectory = (string)WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(SettingsManager.KnownProperties.SaveJobToPcPath);

                    dlg.RestoreDirectory = true;

                    dlg.ValidateFileNameChars += ValidateFileNameChars;

                    bool? res = dlg.ShowDialog();

                    if (!res.GetValueOrDefault(false))
                    {
                        this.BusyManager.HideBusy = false;
                        return false;
                    }

                    string pathToSave = dlg.FileName.Replace(string.Format(@"\{0}", dlg.SafeFileName), "");

                    string fullPath = dlg.FileName.EndsWith(".dlcfg") ? dlg.FileName : string.Format("{0}.dlcfg", dlg.FileName);

                    WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(SettingsManager.KnownProperties.SaveJobToPcPath, pathToSave);
                    MemoryStream jobFileStream = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetJobFileStream(dlg.ChildWnd.IsChacked);
                    if (jobFileStream == null)
                    {
                        Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Cannot save job."));
                        this.BusyManager.HideBusy = false;
                        return false;
                    }

                    if (!SaveJobFileStreamToFile(fullPath, jobFileStream))
                    {
                        Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Cannot save job."));
                        this.BusyManager.HideBusy = false;
                        return false;
                    }
                    this.BusyManager.HideBusy = false;
                    return true;
                }));
            }
        }

        /// <summary>
        /// Collects every character from Path.GetInvalidFileNameChars that occurs in the name, each
        /// prefixed by a space, in the order of that array. For example "a:b" yields " :", which is
        /// appended to the translated message, and the method returns false.
        /// </summary>
        private bool ValidateFileNameChars(string safeFileName)
        {
            char[] invalidFileNameChars = Path.GetInvalidFileNameChars();
            string invalidFound = string.Empty;
            for (int i = 0; i < invalidFileNameChars.Length; i++)
            {
                if (safeFileName.Contains(invalidFileNameChars[i]))
                {
                    invalidFound += " " + invalidFileNameChars[i];
                }
            }
            // Any() on the string is true as soon as one invalid character has been collected.
            if (invalidFound.Any())
            {
                Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.JobNameNotValidCharsNotValid") + invalidFound);
                return false;
            }

            // As a second check, any exception from the FileInfo constructor for this name is
            // treated as an invalid name and reported with a general message.
            try
            {
                new FileInfo(safeFileName);
            }
            catch (Exception)
            {
                Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.JobNameNotValid"));
                return false;
            }
            return true;
        }


        /// <summary>
        /// Close the mainWindow application.
        /// </summary>
        public void CloseMainWindow(ExitCommand c)
        {
            // BeginInvoke queues the close and returns immediately, so the shutdown steps run
            // later on the UI thread. If disconnection returns false because the user cancelled
            // the save prompt, the application stays open.
            _application.Dispatcher.BeginInvoke(
                new Action(
                    () =>
                    {
                        if (false == this.disconnection())
                        {
                            return;
                        } 
                        
                        // Exiting is true only while the main window closes, which lets the
                        // window tell this programmatic close apart from a user close.
                        ExitCommand.Exiting = true;
                        
                        // The main window is hidden before the component is disposed, so it is not
                        // seen while the infrastructure is torn down.
                        _application.MainWindow.Visibility = System.Windows.Visibility.Collapsed;
                        // Dispose removes the shutdown-event handler and disposes the component
                        // before the window is actually closed.
                        this.Dispose();

                        _application.MainWindow.Close();
                        ExitCommand.Exiting = false;

                        // After closing, every simulated device in the catalogue is marked as not
                        // started, and each started serial connection is stopped. Null connection
                        // entries are skipped.
                        foreach (ISimulatorDevice model in WindowManager.Instance.UIControllerComponent.Managers.ModelsManager.Catalogue)
                        {
                            model.IsStarted = false;
                        }
                        foreach (ISerialPortConnection conn in WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.SerialPortConnections)
                        {
                            if (null != conn && conn.IsStarted)
                            {
                                conn.IsStarted = false;
                            }
                        }
                    }));
        }

        /// <summary>
        /// Dispose all the infrastracture of the app. In this case, it assures that the communication pipes are closed.
        /// </summary>
        private void Dispose()
        {
            // The null check covers a call from shutDown before the component has been created.
            if (this.UIControllerComponent != null)
            {
                // The handler is removed first, so a device shutdown raised during disposal is no
                // longer routed to OnDeviceShutdownEvent.
                this.UIControllerComponent.Managers.SynchronizationManager.DeviceShutdownEvent -= this.OnDeviceShutdownEvent;

                this.UIControllerComponent.Dispose();
            }
        }

        /// <summary>
        /// Get the startup view in the current content placeholder.
        /// </summary>
        /// <param name="askForSaveChanges">pass false to skip the "save job before closing" popup</param>
        /// <returns>True if the action is successful, false otherwise.</returns>
        public bool GoToStartup(bool askForSaveChanges = true)
        {
            // Synchronous navigation back to the job selection view. It returns false only when
            // the user cancels the save prompt. A failed user-task reset throws
            // NotImplementedException before anything is disconnected.
            return (bool)_application.Dispatcher.Invoke(
                new Func<bool>(() =>
                {
                    if (false == this.UIControllerComponent.Managers.UserTaskManager.Reset())
                    {
                        throw new NotImplementedException("Cannot reset user task");
                    }

                    // With askForSaveChanges false the prompt is skipped, but the device is still
                    // disconnected.
                    if (false == this.disconnection(askForSaveChanges))
                    {
                        return false;
                    }

                    WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.ClearSerialPortConnection();
                    // The placeholder is cleared, with args {0, null} handed to
                    // ChangeContentPlaceholder, and null is recorded. The next line then loads the
                    // job selection view.
                    WindowManager.Instance.ResetContentPlaceholder(null, isMonitorWindow: false, args: new object[] { 0, null });
                    this.SetContentPlaceholder(typeof(IDeviceJobSelectionView));

                    return true;
                }));
        }

        /// <summary>
        /// Queued counterpart of GoToStartup that returns immediately. Its prompt offers only Yes
        /// and No, so there is no way to cancel, and the device is always disconnected afterwards.
        /// </summary>
        public void GoToStartupAsync()
        {
            _application.Dispatcher.BeginInvoke(
                new Action(() =>
                {
                    if (false == this.UIControllerComponent.Managers.UserTaskManager.Reset())
                    {
                        throw new NotImplementedException("Cannot reset user task");
                    }

                    if (isUserDisconnectionConfirmationNeeded())
                    {
                        MessageBoxResult result = this.ShowMessageBox(
                                        this.UIControllerComponent.LanguagesManager.Translate("PopupMessage.want to save this job configuration?"),
                                        string.Empty,
                                        MessageBoxButton.YesNo);
                        switch (result)
                        {
                            case MessageBoxResult.No:
                                break;
                            case MessageBoxResult.Yes:
                                // Yes opens the job list dialog in SaveOnDevice mode, and
                                // navigation continues whatever that dialog returns.
                                this.ShowAsDialog(
                                    typeof(IJobListDialogWindow),
                                    false,
                                    false,
                                    ConfigurationPopupType.SaveOnDevice);
                                break;
                            default:
                                // With YesNo buttons only Yes or No are expected, and any other
                                // result throws.
                                throw new NotImplementedException();
                        }
                    }
                    
                    // A disconnect failure is handed to DeviceSelectionHelper.ManageException, and
                    // navigation to the startup view still proceeds.
                    try
                    {
                        this.UIControllerComponent.Managers.SynchronizationManager.Disconnect(false);
                    }
                    catch (Exception ex)
                    {
                        DeviceSelectionHelper.ManageException(ex);
                    }                    

                    WindowManager.Instance.UIControllerComponent.Managers.SerialPortConnectionManager.ClearSerialPortConnection();
                    WindowManager.Instance.ResetContentPlaceholder(null, isMonitorWindow: false, args: new object[] { 0, null });
                    WindowManager.Instance.SetContentPlaceholder(typeof(IDeviceJobSelectionView));
                }));
        }

        /// <summary>
        /// A prompt is needed only when all three hold: a device is connected, no shutdown
        /// information is recorded, and temporary changes exist since configuration was entered.
        /// For example, once the device has shut down, ShutdownInformation is set and no prompt
        /// appears.
        /// </summary>
        private bool isUserDisconnectionConfirmationNeeded()
        {
            if (this.UIControllerComponent.Managers.SynchronizationManager.UserDevice != null
                && Instance.UIControllerComponent.Managers.SynchronizationManager.ShutdownInformation == null
                && this.UIControllerComponent.Managers.SynchronizationManager.TemporaryChangesExistsOnDeviceAfterEnteringConfiguration)
            {
                return true;
            }
            return false;
        }

        private bool togglePlayPause(
            ConnectionModes? connectionModes,
            MonitorModes? monitorModes,
            ConfigurationModes? configurationModes)
        {
            if (connectionModes == ConnectionModes.Configuration
                && connectionModes != null)
            {
                if (monitorModes != null)
                {                    
                    if (this.UIControllerComponent.Managers.SynchronizationManager.UserDevice.LastDeviceMonitorMode != monitorModes)
                    {
                        MonitorSettings monitorSettings = new MonitorSettings()
                        {
                            StatisticsDiagnosticsTransferEnabled = (bool)Instance.UIControllerComponent.SettingsManager.GetValue(SettingsManager.KnownProperties.EnabledStatisticsDiagnostics),
                            StatisticsDiagnosticsPollTimeout = (uint)Instance.UIControllerComponent.SettingsManager.GetValue(SettingsManager.KnownProperties.StatisticsDiagnosticsPollTimeout),
                            ImagesAndResultsTransferEnabled = (bool)Instance.UIControllerComponent.SettingsManager.GetValue(SettingsManager.KnownProperties.EnabledImgAndResTransfer),
                            PercentScaleFactor = (byte)Instance.UIControllerComponent.SettingsManager.GetValue(SettingsManager.KnownProperties.ImgScalingFactor),
                        };

                        try
                        {
                            this.UIControllerComponent.Managers.SynchronizationManager.ChangeDeviceMonitorSessionMode(
                                  (MonitorModes)monitorModes,
                                  monitorSettings);
                        }
                        catch (Exception e)
                        {
                            DeviceSelectionHelper.ManageException(e);
                        }
                    }
                }
            }
            else if (configurationModes != null)
            {
                if (this.UIControllerComponent.Managers.SynchronizationManager.UserDevice.LastDeviceConfigurationMode != configurationModes)
                {
                    try
                    {
                        this.UIControllerComponent.Managers.SynchronizationManager.ChangeDeviceConfigurationSessionMode(this.UIControllerComponent.Managers.SynchronizationManager.CurrentIar,
                           (ConfigurationModes)configurationModes);
                    }
                    catch (Exception e)
                    {
                        DeviceSelectionHelper.ManageException(e);
                    }
                }

            }
            return false;
        }



        /// <summary>
        /// Asks with Yes, No and Cancel and returns whether disconnecting may continue. A cluster
        /// master (AsMaster not null) gets a different message text. Cancel returns false, Yes
        /// returns true, and No opens the job list dialog in SaveOnDevice mode, continuing only if
        /// that dialog returns true.
        /// </summary>
        private bool userDisconnectionConfirmationResult()
        {
            if (Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsMaster == null)
            {
                MessageBoxResult result = this.ShowMessageBox(
                                        this.UIControllerComponent.LanguagesManager.Translate("PopupMessage.SaveChangesToDeviceRequest"),
                                        string.Empty,
                                        MessageBoxButton.YesNoCancel);
                switch (result)
                {
                    case MessageBoxResult.No:
                        if (!this.ShowAsDialog(
                            typeof(IJobListDialogWindow),
                           false,
                            false,
                           ConfigurationPopupType.SaveOnDevice))
                        {
                            return false;
                        }
                        break;
                    case MessageBoxResult.Yes:
                        break;
                    case MessageBoxResult.Cancel:
                        return false;
                    default:

                        // With YesNoCancel buttons any other result throws.
                        throw new NotImplementedException();
                }
            }
            else
            {
                MessageBoxResult result = this.ShowMessageBox(
                                        this.UIControllerComponent.LanguagesManager.Translate("PopupMessage.PopupMessage.SaveChangesToClusterRequest"),
                                        string.Empty,
                                        MessageBoxButton.YesNoCancel);
                switch (result)
                {
                    case MessageBoxResult.No:
                        if (!this.ShowAsDialog(
                           typeof(IJobListDialogWindow),
                           false,
                           false,
                           ConfigurationPopupType.SaveOnDevice))
                        {
                            return false;
                        }
                        break;
                    case MessageBoxResult.Yes:
                        break;
                    case MessageBoxResult.Cancel:
                        return false;
                    default:
                        throw new NotImplementedException();
                }
            }

            return true;
        }

        /// <summary>
        /// Shared by CloseMainWindow and GoToStartup. A false result means the user backed out
        /// before anything was disconnected. Disconnect exceptions are passed to ManageException
        /// and still count as success.
        /// </summary>
        private bool disconnection(bool askForSaveChanges = true)
        {
            if (askForSaveChanges && 
                this.isUserDisconnectionConfirmationNeeded())
            {
                if (false == this.userDisconnectionConfirmationResult())
                {
                    return false;
                }
            }

            try
            {
                this.UIControllerComponent.Managers.SynchronizationManager.Disconnect(false);
            }
            catch (Exception e)
            {
                DeviceSelectionHelper.ManageException(e);
            }
            return true;
        }

        /// <summary>
        /// Manages a device shutdown inside the WindowManager. It notifies the user the need to reset the current state of the application with a message and manages the device shutdown. 
        /// </summary>
        private void OnDeviceShutdownEvent(ShutdownInformation sdi)
        {
            // The handling is queued on the dispatcher, so the code raising the event does not
            // wait for the prompts below.
            _application.Dispatcher.BeginInvoke(
                new Action(
                    () =>
                    {
                        // For a serial-port device the user is only told to reconnect, and no
                        // automatic reconnect is attempted.
                        if (sdi.ShutdownDevice != null && sdi.ShutdownDevice.AsSerialPortConnection != null)
                        {
                            Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.SerialDeviceShutdownReconnectRequest"));
                        }
                        else
                        {
                            IImageAcquisitionRecipeBase recipe;
                            // Reconnect is retried while the user answers Yes. A successful
                            // reconnect returns at once, which skips the save prompt and the
                            // navigation to the startup view. Any answer other than Yes stops
                            // retrying.
                            while (true)
                            {
                                if (DeviceSelectionHelper.Reconnect(out recipe))
                                {
                                    return;
                                }

                                if (Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.DeviceShutdownReconnectRequest"), "", MessageBoxButton.YesNo) != MessageBoxResult.Yes)
                                {
                                    break;
                                }
                            }
                        }

                        // With unsaved device changes, the user is asked repeatedly to save the
                        // job on the PC until a save succeeds or the user answers No.
                        if (this.UIControllerComponent.Managers.SynchronizationManager.TemporaryChangesExistsOnDeviceAfterEnteringConfiguration)
                        {                        
                            while (Instance.ShowMessageBox(
                                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.SaveJobOnPCCommandRequest"),
                                string.Empty,
                                MessageBoxButton.YesNo) == MessageBoxResult.Yes)
                            {
                                bool success = SaveJobOnPCCommand.AskUserForValidFileName();
                                if (success)
                                {
                                    break;
                                }
                            }
                        }

                        // Exceptions from GoToStartup, such as the one from a failed user-task
                        // reset, are logged at Error level and not rethrown inside this dispatcher
                        // callback.
                        try
                        {
                            this.GoToStartup();
                        }
                        catch (Exception e)
                        {
                            Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, e.ToString());
                        }
                    }));
        }

        /// <summary>
        /// Shutdown the application.
        /// </summary>
        private void shutDown()
        {
            // Disposes the component, which is skipped if it was never created, and then ends the
            // WPF application when one is still held.
            Instance.Dispose();

            if (this._application != null)
            {
                this._application.Shutdown();
            }
        }

        /// <summary>
        /// Called when an unhandled exception is thrown through the appDomain. It logs it and do nothing else.
        /// </summary>
        /// <param name="sender">Object that raised the exception.</param>
        /// <param name="e">Event arguments.</param>
        private void OnUnhandledException(object sender, UnhandledExceptionEventArgs e)
        {
            // Logs the full exception text and then its stack trace as two separate Error entries.
            Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "\nAPPDOMAIN UNHANDLED EXCEPTION:\n" + (e.ExceptionObject as Exception).ToString());
            Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "\nAPPDOMAIN UNHANDLED EXCEPTION STACK TRACE:\n" + (e.ExceptionObject as Exception).StackTrace);
            // Clearing the reference makes a later shutDown skip Application.Shutdown.
            this._application = null;
        }

        /// <summary>
        /// Called when an unhandled exception is thrown through the application dispatcher. It handles it and performs an exit of the application.
        /// </summary>
        /// <param name="sender">Object that raised the exception.</param>
        /// <param name="e">Event arguments.</param>
        private void OnDispatcherUnhandledException(object sender, DispatcherUnhandledExceptionEventArgs e)
        {
            // Marking the exception handled stops WPF's default termination so this method can
            // report it and run its own shutdown.
            e.Handled = true;

            // The handler is removed, so an exception raised during this shutdown sequence is not
            // routed back into this method.
            this._application.DispatcherUnhandledException -= this.OnDispatcherUnhandledException;

            string message = Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CriticalError");
            // The log folder path is added in parentheses on a new line after the translated
            // critical-error text.
            message = message + "\n(" + LogFolderPath + ")";

            Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "\nAPPLICATION DISPATCHER UNHANDLED EXCEPTION:\n" + e.Exception.ToString());
            Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "\nAPPLICATION DISPATCHER EXCEPTION STACK TRACE:\n" + e.Exception.StackTrace);
            // The composed message is handed to the ErrorManager as the description of an
            // unrecoverable error before shutting down.
            Instance.UIControllerComponent.Diagnostics.ErrorManager.UnrecoverableError(new ErrorInformation() { Description = message });
            e.Handled = true;
            this.shutDown();
        }

        /// <summary>
        /// Calls straight into the main window without the dispatcher. Application.MainWindow
        /// checks thread access, so this method has to be called on the UI thread.
        /// </summary>
        public void RestoreCurrentUI()
        {
            (_application.MainWindow as IMainWindow).RestoreCurrentUI();
        }
    }
}
