namespace UIController.ViewModels.MainWindow
{
	using System;
	using System.Collections.Generic;
	using System.IO;
	using System.Reflection;
	using System.Windows;
	using System.Windows.Input;
	using System.Windows.Threading;
	using static ApplicationConfiguration.SettingsManager;
	using ApplicationDiagnostics;
	using BaseInterfaces;
	using BaseInterfaces.Enums;
	using Common.Interfaces.Device;
	using Common.Interfaces.DomainObjects;
	using Common.PopupManager;
	using GalaSoft.MvvmLight.CommandWpf;
	using Managers.PackTrack;
	using UIController.Base;
	using UIController.Commands.Menu.File;
	using UIController.UIControllerManagers;
	using UIController.UIControllerManagers.PopupManager;
	using UIController.ViewModels.Base;
	using UIController.WindowsInterfaces;

	/// <summary>
	/// Interaction logic for MainWindowViewModel
	/// </summary>
	public class MainWindowViewModel : IvsWindowViewModelBase
	{
		#region Fields

		/// <summary>
		/// Name of the dependency property displaying is normal button visible.
		/// </summary>
		private const string IS_NORMAL_BUTTON_VISIBILITY_PROPERTY_NAME = "IsNormalButtonVisibility";

		/// <summary>
		/// Name of the dependency property displaying is maximize button visible.
		/// </summary>
		private const string IS_MAXIMIZE_BUTTON_VISIBILITY_PROPERTY_NAME = "IsMaximizeButtonVisibility";

		/// <summary>
		/// Prefix of label descibing the currently logged user.
		/// </summary>
		private const string USER_LABEL_KEY_PREFIX = "MainMenu.Options.ChangeUser.";

		/// <summary>
		/// ICommand close command.
		/// </summary>
		private readonly ICommand _closeMainWindow;

		/// <summary>
		/// ICommand maximize main window command.
		/// </summary>
		private readonly ICommand _maximizeMainWindow;

		/// <summary>
		/// ICommand minimize main window command.
		/// </summary>
		private readonly ICommand _minimizeMainWindow;

		/// <summary>
		/// ICommand normal main window command.
		/// </summary>
		private readonly ICommand _normalMainWindow;

		/// <summary>
		/// Is normal button visible.
		/// </summary>
		private bool _isNormalButtonVisibility;

		/// <summary>
		/// Is maximize button visible.
		/// </summary>
		private bool _isMaximizeButtonVisibility;

		/// <summary>
		/// Device listed in MainWindow.
		/// </summary>
		private IIVSDevice _mainOnlineDevice;

		/// <summary>
		/// Current Job (in pre-operative mode field).
		/// </summary>
		private IJobType _job;

		/// <summary>
		/// Current Job List Item (in operative mode field).
		/// </summary>
		private IJobListItem _currentJobListItem;

		/// <summary>
		/// Is device calibrated?
		/// </summary>
		private bool _isCalibrated;

		/// <summary>
		/// Busy indicator message.
		/// </summary>
		private string _busyMessage;

		/// <summary>
		/// Busy indicator visibility.
		/// </summary>
		private Visibility _busyVisibility;

		/// <summary>
		/// Value representing device window state.
		/// </summary>
		private WindowState _viewModelWindowState;

		/// <summary>
		/// Resize window mode.
		/// </summary>
		private ResizeMode _viewModelResizeMode;

		/// <summary>
		/// Has pack track functionality.
		/// </summary>
		private bool _hasPackTrackFunctionality;

		#endregion Fields

		#region Constructors

		/// <summary>
		/// Initializes a new instance of the <see cref = "MainWindowViewModel" /> class.
		/// </summary>
		/// <param name = "mainWindow">MainWindow value to use.</param>
		public MainWindowViewModel(IMainWindow mainWindow)
			: base(mainWindow)
		{
			this.ViewModelWindowState = WindowState.Maximized;
			this.ViewModelResizeMode = ResizeMode.CanResizeWithGrip;

			// Subscribed before the busy fields are set, so busy events raised at once are not
			// lost; the initial values below still overwrite any they set.
			WindowManager.Instance.BusyManager.BusyChanged += OnBusyChanged;

			this.BusyMessage = string.Empty;
			this.BusyVisibility = Visibility.Collapsed;

			this._closeMainWindow = new ExitCommand();

			this._minimizeMainWindow = new RelayCommand(MinimizeMainWindowCommandExecuted, CanMinimizeMainWindowCommandExecute);

			this._normalMainWindow = new RelayCommand(NormalMainWindowCommandExecuted, CanNormalMainWindowCommandExecute);

			this._maximizeMainWindow = new RelayCommand(MaximizeMainWindowCommandExecuted, CanMaximizeMainWindowCommandExecute);

			// Maximizes the real application window directly, unlike the minimize and normal
			// commands which only change the bound ViewModelWindowState; this also sets the button
			// visibilities, which are repeated below.
			this.MaximizeMainWindowCommandExecuted();
			this.IsNormalButtonVisibility = true;
			this.IsMaximizeButtonVisibility = false;
			// Calibration counts as present whenever any last calibration info exists; the same
			// rule is applied again each time it changes.
			this.IsCalibrated = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackCalibrationManager.LastPackTrackCalibrationInfo != null;
			WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDeviceChanged += this.OnOnlineDeviceChanged;
			WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentUserJobModelChanged += this.CurrentOnJobChange;
			WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentJobListItemChanged += this.OnCurrentJobListItemChanged;
			WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackCalibrationManager.LastPackTrackCalibrationInfoChanged += this.PackTrackCalibrationInfoChanged;
			// The user name text is computed on read, so only a change notification is needed
			// here; the handler is never removed.
			WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUserChanged += new Action<IUser>(
				(user) =>
				{
					this.RaisePropertyChanged("CurrentUser");
				});
		}

		#endregion Constructors

		#region Properties

		/// <summary>
		/// Gets or sets a value indicating whether is calibrated.
		/// </summary>
		public bool IsCalibrated
		{
			get
			{
				return this._isCalibrated;
			}

			set
			{
				this._isCalibrated = value;
				RaisePropertyChanged("IsCalibrated");
			}
		}

		/// <summary>
		/// Gets or sets information about current job list item.
		/// </summary>
		public IJobListItem CurrentJobListItem
		{
			get
			{
				return this._currentJobListItem;
			}

			set
			{
				this._currentJobListItem = value;
				RaisePropertyChanged("CurrentJobListItem");
			}
		}

		/// <summary>
		/// Gets the current user.
		/// </summary>
		/// <value>
		/// The current user.
		/// </value>
		public string CurrentUser
		{
			get
			{
				if (WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser != null)
				{
					// Returns a resource key, not display text; for example a user type Operator
					// gives "MainMenu.Options.ChangeUser.Operator". It is null when nobody is
					// logged in.
					return string.Format(
						"{0}{1}",
						USER_LABEL_KEY_PREFIX,
						WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type.ToString());
				}

				return null;
			}
		}

		/// <summary>
		/// Subscribes to the events.
		/// </summary>
		public void SubscribeToEvents()
		{
			this.SubscribeToBaseEvents();
		}

		/// <summary>
		/// Unsubscribes from the events.
		/// </summary>
		public void UnsubscribeFromEvents()
		{
			this.UnsubscribeFromBaseEvents();
		}

		/// <summary>
		/// Logs the default user.
		/// </summary>
		public void UserLogin()
		{
			IList<IUser> availableUsers = WindowManager.Instance.UIControllerComponent.Managers.UserManager.AvailableUsers;
			IUser defUser = null;
			foreach (IUser user in availableUsers)
			{
				// The stored setting is cast to the user type enum on every pass; it must hold a
				// value of that enum or the cast throws.
				if (user.Type == (UserClassTypesEnum)WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(KnownProperties.LastStartupUser))
				{
					defUser = user;
					break;
				}
			}

			// If no available user matches the stored type, defUser stays null and the login is
			// logged as failed without calling ChangeCurrentUser.
			if (defUser == null || !WindowManager.Instance.UIControllerComponent.Managers.UserManager.ChangeCurrentUser(defUser, defUser.Type.ToString()))
			{
				WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Cannot log.");
				// The user's password was changed: the startup password dialog asks for a user and
				// its password (shown before the main window, so without owner). Closed without a
				// login, the program ends, its managers (discovery thread) first.
				this._mainWindow.GetWindow(typeof(IStartupPasswordDialogWindow)).ShowDialog();
				if (WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser == null)
				{
					WindowManager.Instance.UIControllerComponent.Dispose();
					Application.Current.Shutdown();
				}
			}
		}

		/// <summary>
		/// Called when current domain object changed.
		/// </summary>
		/// <param name="job">Object changed parameter.</param>
		private void CurrentOnJobChange(IJobBase job)
		{
			// Any job that is not an IJobType clears Job to null and raises no OnJobChanged.
			this.Job = job as IJobType;

			// check if the task has adden custom parameters and send this info the UI in order to show the right toolbar
			if (this.Job != null && this.Job.Tasks[0] != null)
			{
				OnJobChanged(Job.Tasks[0].IsCustomParametersPresent);
			}
		}

		/// <summary>
		/// Called when online device in device manager changed.
		/// </summary>
		/// <param name="device">Device value.</param>
		private void OnOnlineDeviceChanged(IIVSDevice device)
		{
			// Set before the dispatch so HasPackTrackFunctionality is updated even when the menu
			// rebuild has not run yet.
			this.DevicesManagerMainOnlineDevice = device;

			// A null device means no device is online: the operative-mode job list item is cleared
			// and the plain main menu is reloaded.
			if (device == null)
			{
				// Clear Current field in operative mode
                Application.Current.Dispatcher.Invoke(new Action(() =>
                                {
                                    this.CurrentJobListItem = null;
                                    this._mainWindow.LoadMainMenu();
                                }));
			}
			else
			{
				// Invoke blocks the raising thread until the menus are rebuilt on the UI thread,
				// so the device events cannot overlap a menu change.
				Application.Current.Dispatcher.Invoke(new Action(() =>
				{
					MemoryStream toolbarStream = device.ToolbarTasksStream;

					this._mainWindow.ChangeMenuAndToolBar(device, null);
					// The first call passes no stream, then the device's toolbar stream is
					// applied; the debug menu, when present, is applied last on top of both.
					this._mainWindow.ChangeMenuAndToolBar(device, toolbarStream);

					// The debug menu is loaded only when a file named DebuggerUser exists in the
					// common application data folder; its content is never read, only its
					// presence.
					if (File.Exists(WindowManager.Instance.UIControllerComponent.VersionManager.CommonApplicationDataFolder + "\\DebuggerUser"))
					{
						Assembly brandedResourceAssembly = BrandManager.Current.BrandAssembly;
						// The resource name is built from the brand assembly's own name, so each
						// brand must embed its debug menu under that name; a missing resource
						// returns null and is skipped below.
						Stream menuStream = brandedResourceAssembly.GetManifestResourceStream(brandedResourceAssembly.GetName().Name + ".Menu.IVS_UI_MenuDebug.xml");

						if (menuStream != null)
						{
							this._mainWindow.ChangeMenuAndToolBar(device, menuStream);
						}
					}
				}));
			}
		}

		#endregion Properties

		#region Properties with Backing Fields

		/// <summary>
		/// Gets the mainOnlineDevice.
		/// Property value of Device list in MainWindow, set at
		/// IDeviceManger observer OnlineDeviceChanged.
		/// </summary>
		public IIVSDevice DevicesManagerMainOnlineDevice
		{
			get
			{
				return this._mainOnlineDevice;
			}

			set
			{
				this._mainOnlineDevice = value;
				// Pack track support follows the device, and is false when there is no device.
				this.HasPackTrackFunctionality = this._mainOnlineDevice != null && this._mainOnlineDevice.HasPackTrackFunctionality;

				this.RaisePropertyChanged("DevicesManagerMainOnlineDevice");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether has pack track functionality.
		/// </summary>
		public bool HasPackTrackFunctionality
		{
			get
			{
				return _hasPackTrackFunctionality;
			}

			set
			{
				_hasPackTrackFunctionality = value;
				RaisePropertyChanged("HasPackTrackFunctionality");
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether is Normal Button visible?
		/// </summary>
		public bool IsNormalButtonVisibility
		{
			get
			{
				return _isNormalButtonVisibility;
			}

			set
			{
				// Equal values return early so no redundant change notification is raised; the
				// other setters here always raise one.
				if (_isNormalButtonVisibility == value)
				{
					return;
				}

				_isNormalButtonVisibility = value;
				RaisePropertyChanged(IS_NORMAL_BUTTON_VISIBILITY_PROPERTY_NAME);
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether is Maximize Button visible?
		/// </summary>
		public bool IsMaximizeButtonVisibility
		{
			get
			{
				return _isMaximizeButtonVisibility;
			}

			set
			{
				if (_isMaximizeButtonVisibility == value)
				{
					return;
				}

				_isMaximizeButtonVisibility = value;
				RaisePropertyChanged(IS_MAXIMIZE_BUTTON_VISIBILITY_PROPERTY_NAME);
			}
		}

		/// <summary>
		/// Gets the busy visibility property value.
		/// </summary>
		public Visibility BusyVisibility
		{
			get
			{
				return _busyVisibility;
			}

			private set
			{
				_busyVisibility = value;
				// Only the notification is marshalled to the UI thread, at Send priority, because
				// busy changes may come from worker threads; the field itself is written on the
				// calling thread.
				Application.Current.Dispatcher.BeginInvoke(DispatcherPriority.Send, new Action(() => { RaisePropertyChanged("BusyVisibility"); }));
			}
		}

		/// <summary>
		/// Gets the get busy message text.
		/// </summary>
		public string BusyMessage
		{
			get
			{
				return _busyMessage;
			}

			private set
			{
				_busyMessage = value;
				RaisePropertyChanged("BusyMessage");
			}
		}

		/// <summary>
		/// Gets the close main window command.
		/// </summary>
		public ICommand CloseMainWindowCommand
		{
			get
			{
				return _closeMainWindow;
			}
		}

		/// <summary>
		/// Gets the maximize main window command.
		/// </summary>
		public ICommand MaximizeMainWindowCommand
		{
			get
			{
				return _maximizeMainWindow;
			}
		}

		/// <summary>
		/// Gets the minimize main window command.
		/// </summary>
		public ICommand MinimizeMainWindowCommand
		{
			get
			{
				return _minimizeMainWindow;
			}
		}

		/// <summary>
		/// Gets the normal main window command.
		/// </summary>
		public ICommand NormalMainWindowCommand
		{
			get
			{
				return _normalMainWindow;
			}
		}


		/// <summary>
		/// Gets the kernelVersion.
		/// </summary>
		public string KernelVersion
		{
			get
			{
				return WindowManager.Instance.UIControllerComponent.VersionManager.BundleProductNameWithFullVersionInfo + " " + WindowManager.Instance.UIControllerComponent.VersionManager.Description;
			}
		}

		/// <summary>
		/// Gets or sets the job.
		/// </summary>
		public IJobType Job
		{
			get
			{
				return _job;
			}

			set
			{
				_job = value;
				RaisePropertyChanged("Job");
			}
		}

		#endregion Properties with Backing Fields

		#region Event handlers

		#region PopupMessage

		/// <summary>
		/// Called when [current dialog changed].
		/// </summary>
		public event EventHandler Popup
		{
			add
			{
				// The event forwards to the shared popup manager, so handlers added here live on
				// that manager and must be removed there as well.
				PopupManager.Current.Popup += value;
			}
			remove
			{
				PopupManager.Current.Popup -= value;
			}
		}

		#endregion PopupMessage

		/// <summary>
		/// Occurs when the current job changes; the argument tells whether its first task has custom parameters.
		/// </summary>
		public event Action<bool> OnJobChanged;

		#endregion Event handlers

		#region Commands Executed

		/// <summary>
		/// Executes action for the command minimize main window.
		/// </summary>
		private void MinimizeMainWindowCommandExecuted()
		{
			this.ViewModelWindowState = WindowState.Minimized;
		}

		/// <summary>
		/// Determines if the action specified as the command minimize main window command can be executed.
		/// </summary>
		/// <returns>true if the command minimize main window can be executed.</returns>
		private bool CanMinimizeMainWindowCommandExecute()
		{
			return true;
		}

		/// <summary>
		/// Executes action for the command normal main window.
		/// </summary>
		private void NormalMainWindowCommandExecuted()
		{
			// Restoring to normal also re-enables resizing and swaps the buttons, so that only
			// maximize shows in the normal state and only restore in the maximized state.
			this.ViewModelWindowState = WindowState.Normal;
			this.ViewModelResizeMode = ResizeMode.CanResizeWithGrip;
			this.IsNormalButtonVisibility = false;
			this.IsMaximizeButtonVisibility = true;
		}

		/// <summary>
		/// Determines if the action specified as the command normal main window command can be executed.
		/// </summary>
		/// <returns>true if the command normal main window command can be executed.</returns>
		private bool CanNormalMainWindowCommandExecute()
		{
			return true;
		}

		/// <summary>
		/// Executes action for the command maximize main window.
		/// </summary>
		private void MaximizeMainWindowCommandExecuted()
		{
			Application.Current.MainWindow.WindowState = WindowState.Maximized;
			this.IsNormalButtonVisibility = true;
			this.IsMaximizeButtonVisibility = false;
		}

		/// <summary>
		/// Determines if the action specified as the command maximize main window command can be executed.
		/// </summary>
		/// <returns>true if the command maximize main window can be executed.</returns>
		private bool CanMaximizeMainWindowCommandExecute()
		{
			return true;
		}

		/// <summary>
		/// Subscribe to popup message notification
		/// </summary>
		public void SubscribePopupManagerClient(IPopupManagerClient client)
		{
			if (!PopupManager.Current.Subscribe(client))
			{
				WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Cannot subscribe popup manager client.");
			}
		}

		/// <summary>
		/// Handle busy manager events.
		/// </summary>
		/// <param name="visibility">Visbility to set.</param>
		/// <param name="message">Message to set.</param>
		private void OnBusyChanged(Visibility visibility, string message)
		{
			// The message is set before the visibility so the indicator never appears showing the
			// previous message.
			this.BusyMessage = message;
			this.BusyVisibility = visibility;
		}

        private void PackTrackCalibrationInfoChanged(IPackTrackCalibrationInfo obj)
        {
			this.IsCalibrated = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.PackTrackCalibrationManager.LastPackTrackCalibrationInfo != null;
        }

        private void OnCurrentJobListItemChanged(IJobListItem item)
        {
            this.CurrentJobListItem = item;
        }

		/// <summary>
		/// Gets or sets the value representing wheter window is minimized, maximized or regular state.
		/// </summary>
		public WindowState ViewModelWindowState
		{
			get
			{
				return _viewModelWindowState;
			}

			set
			{
				_viewModelWindowState = value;
				RaisePropertyChanged("ViewModelWindowState");
			}
		}

		/// <summary>
		/// Gets or sets the value representing resize mode of the window.
		/// </summary>
		public ResizeMode ViewModelResizeMode
		{
			get
			{
				return _viewModelResizeMode;
			}

			set
			{
				_viewModelResizeMode = value;
				RaisePropertyChanged("ViewModelResizeMode");
			}
		}

		#endregion Commands Executed
	} // class MainWindowViewModel : IvsWindowViewModelBase
}
