/*
 * Backs the job configuration screen with WPF-bound properties and builds its starting state. Most
 * setters store a backing field and raise a change notification, and many properties read through
 * to the synchronization manager's user device rather than keeping their own copy. The play and
 * continuous-play setters first disable their command. They then queue a device mode change on the
 * dispatcher and commit the new flag only after that call returns. The constructor initializes
 * properties and commands, then loads the initial job and recipe, trims serial baud-rate options
 * to what the hardware allows, and picks the selected cluster device.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Media.Imaging;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using UIController.Base;
using UIController.Commands;
using UIController.Commands.Menu.File;
using UIController.Helpers;
using UIController.ViewModels.Base;
using UIController.ViewModels.CodeAutolearn;
using UIController.ViewModels.Popups;
using UIController.ViewModels.Popups.UiSettingsViewModel;
using UIController.WindowsInterfaces;

namespace UIController.ViewModels.JobConfigurationMode
{
	public partial class JobConfigurationModeViewModel : IvsSessionWindowViewModelBase, ICanChangeJobViewModel
	{
		#region INTERNAL PROPERTIES

		private bool _startStep = true;
		private bool _isCroppingGridVisible = true;
		/// <summary>
		/// Holds the text form of the Standalone role until a caller assigns another role.
		/// </summary>
		private string _clusterRole = EnumDeviceRole.Standalone.ToString();
		private bool _isDeviceTreeEnabled = true;
		/// <summary>
		/// Maps step number to upper-tab visibility. The IsUpperTabsVisible getter falls back to
		/// key 1 for steps without an entry, so key 1 must exist (UpperTabsUiReset adds it) before
		/// that getter runs.
		/// </summary>
		private Dictionary<int, bool> _upperTabVisibility = new Dictionary<int, bool>();

		#endregion



		#region PROPERTIES

		public double OutputSetupZoom
		{
			get
			{
				return _outputSetupZoom;
			}
			set
			{
				_outputSetupZoom = value;
				RaisePropertyChanged("OutputSetupZoom");
			}
		}

		/// <summary>
		/// Read live from the user device on every get and never notified here, so bindings refresh
		/// only when a change notification for this name is raised elsewhere.
		/// </summary>
		public bool IsMaster
		{
			get
			{
				return WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.IsMaster;
			}
		}
		public string ClusterRole
		{
			get
			{
				return _clusterRole;
			}
			set
			{
				_clusterRole = value;
				RaisePropertyChanged("ClusterRole");
			}
		}

		public IJobListItem CurrentJobListItem
		{
			get
			{
				return _currentJobListItem;
			}
			set
			{
				_currentJobListItem = value;
				RaisePropertyChanged("CurrentJobListItem");
			}
		}

		public int SelectedStepNumber
		{
			get
			{
				return _selectedStepNumber;
			}
			// The SelectedStepNumberChanged handlers fire before the helper tools are hidden and before the
			// notifications, so they see the new step number.
			set
			{
				_selectedStepNumber = value;
				if (SelectedStepNumberChanged != null)
				{
					SelectedStepNumberChanged(this, EventArgs.Empty);
				}

				// Collapsing the helper tools goes through that property's setter, which also
				// clears the autolearn flag on the dialog view model.
				VisionControlHelperToolsPresenterVisibility = Visibility.Collapsed;

				RaisePropertyChanged("SelectedStepNumber");
				// IsUpperTabsVisible is looked up by SelectedStepNumber, so it must be re-notified
				// whenever the step changes.
				RaisePropertyChanged("IsUpperTabsVisible");
			}
		}

		public double FocusCalibrationPosition
		{
			get
			{
				return _focusCalibrationPosition;
			}
			set
			{
				_focusCalibrationPosition = value;

				// The focus line is pushed to the device only over a serial-port connection, and
				// only while step 1 shows the Focus bottom tab.
				if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice != null
					&& WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsSerialPortConnection != null)
				{
					if (SelectedStepNumber == 1)
					{
						if (SelectedBottomTab[SelectedStepNumber] == ConfigurationBottomTabs.Focus)
						{
							double focusPosition;
							// With the First orientation the position is made relative to the
							// cropping region top, for example 300 with Y of 100 sends 200.
							if (CurrentIar.CroppingRegionOrientation.Value == (int)CroppingRegionOrientations.First)
							{
								focusPosition = _focusCalibrationPosition - CurrentIar.CroppingRegion.Y;
							}
							else
							{
								focusPosition = _focusCalibrationPosition;
							}

							WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsSerialPortConnection.FocusLine = (int)focusPosition;

							if (FilmStripSelectedItem != null && FilmStripSelectedItem.Image != null)
							{
								// Recomputes the focus line on the selected filmstrip image, which
								// needs both an item and its image.
								WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.GetImageFocusLine(FilmStripSelectedItem.Image as BitmapSource, CurrentIar);
							}
						}
					}
				}
				else
				{
					// These notifications are raised only in the branch without a serial-port
					// connection.
					RaisePropertyChanged("FocusCalibrationPosition");
					RaisePropertyChanged("CrFocusCalibrationPosition");
				}
			}
		}
		public double CrFocusCalibrationPosition
		{
			get
			{
				return _crFocusCalibrationPosition;
			}
			set
			{
				// Raises both names so bindings to either focus property refresh together.
				_crFocusCalibrationPosition = value;

				RaisePropertyChanged("FocusCalibrationPosition");
				RaisePropertyChanged("CrFocusCalibrationPosition");
			}
		}

		public ObservableCollection<ICroppingRegionType> CroppingRegions
		{
			get
			{
				if (CurrentIar != null)
				{
					// Returns null both when there is no recipe and when its collection is not an
					// ObservableCollection, because of the as-cast.
					return CurrentIar.CroppingRegions as ObservableCollection<ICroppingRegionType>;
				}

				return null;
			}
		}

		public object CurrentTreeItem
		{
			get
			{
				return _currentTreeItem;
			}
			set
			{
				// Reference comparison: assigning the same object does nothing, including no
				// reprocessing.
				if (_currentTreeItem == value)
					return;

				// On step 4, a slave in synchronized cluster mode always gets the abstract task
				// tree, whatever value was passed.
				if (IsSynchronizedSlave(4))
				{
					_currentTreeItem = AbstractTaskTree;
				}
				else if (value is IImageProcessingToolType)
				{
					// A tool is replaced by its wrapping tree item. If no item wraps it, the
					// previous selection stays, but the notification and processing below still
					// run.
					if (Task.Att.AbstractTaskTree.ImageProcessingToolTreeItems.Any(s => s.ImageProcessingTool == value))
					{
						_currentTreeItem = Task.Att.AbstractTaskTree.ImageProcessingToolTreeItems.First(s => s.ImageProcessingTool == value);
					}
				}
				else
				{
					_currentTreeItem = value;
				}

				RaisePropertyChanged("CurrentTreeItem");

				// Processes the stored item, which may differ from the value passed in.
				ProcessAbstractTreeItem(_currentTreeItem);
			}
		}

		public Visibility VisionControlToolsPresenterVisibility
		{
			get
			{
				return _visionControlToolsPresenterVisibility;
			}
			set
			{
				_visionControlToolsPresenterVisibility = value;

				RaisePropertyChanged("VisionControlToolsPresenterVisibility");
			}
		}

		public Visibility VisionControlHelperToolsPresenterVisibility
		{
			get
			{
				return _visionControlHelperToolsPresenterVisibility;
			}
			set
			{
				_visionControlHelperToolsPresenterVisibility = value;
				// Visible marks a tool autolearn as in progress, and any other value clears that
				// flag.
				DpmCodeAutolearnDialogViewModel.Current.IsPerformingToolAutolearn = value == Visibility.Visible;

				RaisePropertyChanged("VisionControlHelperToolsPresenterVisibility");
			}
		}

		public Visibility VisionControlCroppingGridVisibility
		{
			get
			{
				return _visionControlCroppingGridVisibility;
			}
			set
			{
				_visionControlCroppingGridVisibility = value;
				RaisePropertyChanged("VisionControlCroppingGridVisibility");
			}
		}

		public ObservableCollection<IIVSDevice> ConnectedDevicesModels
		{
			get
			{
				return _connectedDevicesModels;
			}
			set
			{
				_connectedDevicesModels = value;
				RaisePropertyChanged("ConnectedDevicesModels");
			}
		}

		public IImageAcquisitionRecipeType CurrentIar
		{
			get
			{
				return _currentIar;
			}

			private set
			{
				// Unhooks the old recipe so it stops calling OnRoiChanged. Only the first cropping
				// region is watched, and First() requires each recipe to have at least one region.
				if (_currentIar != null)
				{
					_currentIar.CroppingRegions.First().CroppingRegionRoi.RoiChange -= OnRoiChanged;
				}

				_currentIar = value;

				if (_currentIar != null)
				{
					_currentIar.CroppingRegions.First().CroppingRegionRoi.RoiChange += OnRoiChanged;

					//set sensor type before image capture
					_currentIar.CroppingRegions.First().CroppingRegionRoi.AcquisitionSensor = AcquisitionSensor;

					// A new recipe hides the autolearn helper tools.
					VisionControlHelperToolsPresenterVisibility = Visibility.Collapsed;
				}

				try
				{
					// Passes the value, null included, to the synchronization manager and the
					// autolearn view model. Any exception is swallowed, and if the first
					// assignment throws the second is skipped.
					WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CurrentIar = value;
					DpmCodeAutolearnViewModel.CurrentIar = value;

				}
				catch (Exception)
				{
				}

				// CroppingRegions is derived from CurrentIar, so both are notified.
				RaisePropertyChanged("CroppingRegions");
				RaisePropertyChanged("CurrentIar");
			}
		}
		public string SelectedStepName
		{
			get
			{
				return _selectedStepName;
			}
			set
			{
				_selectedStepName = value;
				RaisePropertyChanged("SelectedStepName");
			}
		}

		/// <summary>
		/// Has no local field: the value lives in the shared UI settings, and an unchanged value
		/// returns without notifying.
		/// </summary>
		public string FilmstrtipImageSavePath
		{
			get
			{
				return UiSettingsViewModel.Current.FilmstripImageSavePath.Value;
			}
			set
			{
				if (UiSettingsViewModel.Current.FilmstripImageSavePath.Value == value)
					return;

				UiSettingsViewModel.Current.FilmstripImageSavePath.Value = value;

				RaisePropertyChanged("FilmstrtipImageSavePath");
			}
		}

		public IImageAndToolResult FilmStripSelectedItem
		{
			get
			{
				return _filmStripSelectedItem;
			}

			set
			{
				// The outgoing item loses its image results and Results before it is replaced, so
				// a deselected item keeps no result data.
				if (_filmStripSelectedItem != null)
				{
					if (_filmStripSelectedItem.ImagesResult != null)
					{
						_filmStripSelectedItem.ImagesResult.Clear();
					}
					_filmStripSelectedItem.Results = null;
				}

				_filmStripSelectedItem = value;

				RaisePropertyChanged("FilmStripSelectedItem");

				if (value != null)
				{
					// For a new item, clearing and the change handler run synchronously on the UI
					// thread through Invoke. For null, only the clearing runs, on the calling
					// thread.
					System.Windows.Application.Current.Dispatcher.Invoke(new Action(() => { ClearToolResults(); OnFilmstrtipSelectedItemChanged(); }));
				}
				else
				{
					ClearToolResults();
				}
			}
		}

		public IImageProcessingToolType AutolearningArea
		{
			get
			{
				return _autolearningArea;
			}
			set
			{
				_autolearningArea = value;

				RaisePropertyChanged("AutolearningArea");
			}
		}

		public IIVSDevice OnlineDeviceSelectedItem
		{
			get
			{
				// Same object as the synchronization manager's user device, not an independent
				// selection.
				return WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;
			}
		}

		public Stream TerminalStream
		{
			get
			{
				return _terminalStream;
			}
			private set
			{
				_terminalStream = value;

				RaisePropertyChanged("TerminalStream");
			}
		}

		public bool IsImageCropped
		{
			get
			{
				return _isImageCropped;
			}
			set
			{
				_isImageCropped = value;
				// Mirrors the flag onto the current recipe, so CurrentIar must be set before this
				// is assigned.
				CurrentIar.OneCroppingRegionIsChecked = value;
				RaisePropertyChanged("IsImageCropped");
			}
		}
		public bool IsPlaying
		{

			get
			{
				return _isPlaying;
			}
			set
			{
				if (_isPlaying == value)
					return;

				CanPlayPause = false;										//make sure cannot play twice

				// Only a configuration session changes the device mode. In any other session the
				// setter returns with CanPlayPause still false and _isPlaying unchanged.
				if (UIController.Base.WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType == ConnectionModes.Configuration)
				{
					if (value)
					{
						VisionControlHelperToolsPresenterVisibility = Visibility.Collapsed;			//make sure the auto learn tool is not displayed when in order to show results/image

						// The image parameters step plays in LiveOffline mode, and every other
						// step uses Run.
						if (SelectedStepName == IMAGE_PARAMETERS_STEP_SUB_ITEM_NAME)
						{
                            // BeginInvoke makes the setter return before the device call runs.
                            // Until the queued action succeeds, _isPlaying keeps its old value and
                            // bindings read that.
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
    							try
    							{
    								WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ChangeDeviceConfigurationSessionMode(CurrentIar, ConfigurationModes.LiveOffline);
    							}
    							catch (Exception ex)
    							{
    								WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Information, ex.ToString());
    								WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CannotChangeDeviceMode", "Text"), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK);
    								// Re-raising with an unchanged _isPlaying makes a bound toggle
    								// snap back to its previous state.
    								RaisePropertyChanged("IsPlaying");
    								CanPlayPause = true;
    								return;
    							}
    							_isPlaying = true;
    							CanPlayPause = true;
    							RaisePropertyChanged("IsPlaying");
                            }));
						}
						else
						{
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
    							try
    							{
    								WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ChangeDeviceConfigurationSessionMode(CurrentIar, ConfigurationModes.Run);
    							}
    							catch (Exception ex)
    							{
    								WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Information, ex.ToString());
    								WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CannotChangeDeviceMode", "Text"), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK);
    								CanPlayPause = true;
    								RaisePropertyChanged("IsPlaying");
    								return;
    							}
    							CanPlayPause = true;
    							_isPlaying = true;
    							RaisePropertyChanged("IsPlaying");
                            }));
						}
					}
					else
					{
                        // Stopping requests Offline mode whatever step is selected.
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
    						try
    						{
    							WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ChangeDeviceConfigurationSessionMode(CurrentIar, ConfigurationModes.Offline);
    						}
    						catch (Exception ex)
    						{
    							WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Information, ex.ToString());
    							WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CannotChangeDeviceMode", "Text"), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK);
    							CanPlayPause = true;
    							RaisePropertyChanged("IsPlaying");
    						}
    						CanPlayPause = true;
    						_isPlaying = false;
    						RaisePropertyChanged("IsPlaying");
                        }));
					}
				}

				// Runs immediately, while CanPlayPause is still false, so command states re-query
				// before the queued mode change re-enables them.
				CommandManager.InvalidateRequerySuggested();
			}
		}


		public bool IsContinuousPlaying
		{

			get
			{
				return _isContinuousPlaying;
			}
			set
			{
				// Mirrors IsPlaying: ContinuousLiveOffline on the image parameters step,
				// ContinuousOffline on the code settings step.
				if (_isContinuousPlaying == value)
					return;
				CanContinuousPlayPause = false;

				if (UIController.Base.WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.SessionType == ConnectionModes.Configuration)
				{
					// On any other step a true value queues no mode change and leaves
					// CanContinuousPlayPause false.
					if (value)
					{
						if (SelectedStepName == IMAGE_PARAMETERS_STEP_SUB_ITEM_NAME)
						{
							VisionControlHelperToolsPresenterVisibility = Visibility.Collapsed;
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
    							try
    							{
    								WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ChangeDeviceConfigurationSessionMode(CurrentIar, ConfigurationModes.ContinuousLiveOffline);
    							}
    							catch (Exception ex)
    							{
    								WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Information, ex.ToString());
    								WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CannotChangeDeviceMode", "Text"), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK);
    								RaisePropertyChanged("IsContinuousPlaying");
    								CanContinuousPlayPause = true;
    								return;
    							}
    							_isContinuousPlaying = true;
    							CanContinuousPlayPause = true;
    							RaisePropertyChanged("IsContinuousPlaying");
                            }));
						}
						else if (SelectedStepName == CODE_SETTINGS_STEP_SUB_ITEM_NAME)
						{
							VisionControlHelperToolsPresenterVisibility = Visibility.Collapsed;
                            System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                            {
    							try
    							{
    								WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ChangeDeviceConfigurationSessionMode(CurrentIar, ConfigurationModes.ContinuousOffline);
    							}
    							catch (Exception ex)
    							{
    								WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Information, ex.ToString());
    								WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CannotChangeDeviceMode", "Text"), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK);
    								CanContinuousPlayPause = true;
    								RaisePropertyChanged("IsContinuousPlaying");
    								return;
    							}
    							CanContinuousPlayPause = true;
    							_isContinuousPlaying = true;
    							RaisePropertyChanged("IsContinuousPlaying");
                            }));
						}
					}
					else
					{
                        System.Windows.Application.Current.Dispatcher.BeginInvoke(new Action(() =>
                        {
						    try
						    {
							    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.ChangeDeviceConfigurationSessionMode(CurrentIar, ConfigurationModes.Offline);
						    }
						    catch (Exception ex)
						    {
							    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Information, ex.ToString());
							    WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.CannotChangeDeviceMode", "Text"), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK);
							    CanContinuousPlayPause = true;
							    RaisePropertyChanged("IsContinuousPlaying");
						    }
						    CanContinuousPlayPause = true;
						    _isContinuousPlaying = false;
						    RaisePropertyChanged("IsContinuousPlaying");
                        }));
					}
				}

				CommandManager.InvalidateRequerySuggested();
			}
		}

		public bool IsClusterJob
		{
			get
			{
				return _isClusterJob;
			}
			set
			{
				_isClusterJob = value;

				RaisePropertyChanged("IsClusterJob");
			}
		}
		public bool IsLedVisible
		{
			get
			{
				// The getter always returns true. The setter persists the value to settings and
				// applies it to the LEDs without raising a notification.
				return true;
			}
			set
			{
				UIController.Base.WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(ApplicationConfiguration.SettingsManager.KnownProperties.IsLedVisible, value);
				ManageLedsVisibility(value, true);
			}
		}

		public bool IsCroppingGridVisible
		{
			get
			{
				return _isCroppingGridVisible;
			}
			set
			{
				if (_isCroppingGridVisible == value)
				{
					return;
				}

				_isCroppingGridVisible = value;
				RaisePropertyChanged("IsCroppingGridVisible");
			}
		}

        /// <summary>
        /// Used for multiple IARs, prevent editing multiple canvases for multiple IARs
        /// </summary>
        public bool IsResultCollectionCanvasEditable
        {
            get
            {
                return _isResultCollectionCanvasEditable;
            }
            set
            {
                if (_isResultCollectionCanvasEditable == value)
                {
                    return;
                }

                _isResultCollectionCanvasEditable = value;
                RaisePropertyChanged("IsResultCollectionCanvasEditable");
            }
        }

		public bool IsGridViewMode
		{
			get
			{
				return _isGridViewMode;
			}
			set
			{
				if (_isGridViewMode == value)
				{
					return;
				}

				_isGridViewMode = value;

				try
				{
					// A change re-acquires image and results for every recipe of the current task.
					// An exception is logged and stops the loop at that recipe, but the flag is
					// still updated and notified.
					foreach (var iar in CurrentJob.Task.AttBase.Iars)
					{
						WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.AcquireImageAndResults(iar, true);
					}
				}
				catch (Exception e)
				{
					WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Information, e.ToString());
				}

				RaisePropertyChanged("IsGridViewMode");
			}
		}

		public bool IsAllowGridView
		{
			get
			{
				if (ImageAcquisitionSettings == null)
					return false;

				// Grid view needs more than one acquisition recipe, and is false when no
				// acquisition settings exist.
				return ImageAcquisitionSettings.ImageAcquisitionRecipes.Count > 1;
			}
		}

		public bool IsRecordMode
		{
			get
			{
				return _isRecordMode;
			}
			set
			{
				if (_isRecordMode == value)
				{
					return;
				}

				_isRecordMode = value;
				RaisePropertyChanged("IsRecordMode");
			}
		}

		public bool IsUpperTabsVisible
		{
			get
			{
				// Uses the entry for the current step, or the entry for step 1 when this step has
				// none.
				if (_upperTabVisibility.Keys.Contains(SelectedStepNumber))
				{
					return _upperTabVisibility[SelectedStepNumber];
				}
				return _upperTabVisibility[1];
			}
			set
			{
				// Only the current step's entry changes.
				_upperTabVisibility[SelectedStepNumber] = value;
				RaisePropertyChanged("IsUpperTabsVisible");
			}
		}

		public void UpperTabsUiReset()
		{
			// Marks steps 1 to 6 visible. This also creates the key-1 entry that the getter falls
			// back to.
			for (int i = 1; i <= 6; i++)
			{
				_upperTabVisibility[i] = true;
			}
			RaisePropertyChanged("IsUpperTabsVisible");
		}

		public bool IsJobTabItemHidden
		{
			get
			{
				return _isJobTabItemHidden;
			}
			set
			{
				if (_isJobTabItemHidden == value)
				{
					return;
				}

				_isJobTabItemHidden = value;
				RaisePropertyChanged(IS_JOB_TAB_ITEM_HIDDEN_PROPERTY_NAME);
			}
		}

		public bool IsJobTabItemSelected
		{
			get
			{
				return _isJobTabItemSelected;
			}
			set
			{
				if (_isJobTabItemSelected == value)
				{
					return;
				}

				_isJobTabItemSelected = value;
				RaisePropertyChanged(IS_JOB_TAB_ITEM_SELECTED_PROPERTY_NAME);
			}
		}

		public bool IsNetworkTabItemSelected
		{
			get
			{
				return _isNetworkTabItemSelected;
			}
			set
			{
				if (_isNetworkTabItemSelected == value)
				{
					return;
				}

				_isNetworkTabItemSelected = value;
				RaisePropertyChanged("IsNetworkTabItemSelected");
			}
		}

		public bool ClearFilmstrip
		{
			get
			{
				return _clearFilmstrip;
			}
			set
			{
				// Stores the flag without a change notification, so bindings will not see updates.
				_clearFilmstrip = value;
			}
		}

		public bool IsUsbDevice
		{
			get
			{
				// True only when the family name contains the constant and the sixth character of
				// the model name equals the model constant. A model name shorter than six
				// characters throws.
				return WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.FamilyName.Contains(HARDCODED_COLLECTIONS_VISIBILITY_FAMILY_NAME_M210)
					&& WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.ModelName[5] == HARDCODED_COLLECTIONS_VISIBILITY_MODEL_NAME; // Model number is 210X..
			}
		}


		#endregion

		#region CONSTRUCTORS

		public JobConfigurationModeViewModel(IMainWindow mainWindow, IJobBase initialJob,
			IImageAcquisitionRecipeBase defaultRecipe, IIVSSlave startDevice = null)
			: base(mainWindow)
		{
			// Commands must exist before the next lines cast them to their concrete types to
			// subscribe. A command of another type would make those casts null.
			InitializeProperties();
			InitializeCommands();

			(SetSelectedDeviceCommand as SetSelectedClusterDeviceCommand).SelectedClusterDeviceFailed += OnSelectedClusterDeviceFailed;
			(SerialDeviceLoadImageCommand as LoadImageCommand).LoadImageCompleted += OnLoadImageCompleted;
			_isRefreshingClusterConfiguration = false;

			// Keeps the terminal stream only when the synchronization manager already has one.
			if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.TerminalStream != null)
			{
				TerminalStream = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.TerminalStream;
			}

			// Loads the initial job and recipe before tab visibility and baud-rate trimming, since
			// both read the resulting job state.
			CurrentUserJobModelChangedExecute(initialJob as IJobType, defaultRecipe);

			ManageTabAreaVisibility();

            IHardwareInfoBase hardwareInfo = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.HardwareInformation;
		    // Removes, for each serial channel, every baud-rate option the hardware does not allow
		    // for its physical id. A null allowed list leaves the options as they are.
		    foreach (var channel in Task.Channels.SerialChannels)
		    {
                IList<int> baudRates = hardwareInfo.AllowedBaudRateValues(channel.PhysicalId);
                if (baudRates == null)
                {
                    continue;
                }

                // Enumerates a copy because removing keys from a dictionary while enumerating it
                // throws. For example, options 9600, 19200 and 115200 with 9600 and 115200 allowed
                // drop 19200.
                Dictionary<int, string> tmpDictionary = new Dictionary<int, string>(channel.BaudRate.ItemsSource);
                foreach (var key in tmpDictionary.Keys)
                {
                    if (!baudRates.Contains(key))
                    {
                        channel.BaudRate.ItemsSource.Remove(key);
                    }
                }
		    }

			DpmCodeAutolearnDialogViewModel.Current.Reset();

			if (startDevice == null)
			{
				// Without a start device, the user device becomes the selected cluster device.
				_selectedClusterDevice = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;

				if ((_selectedClusterDevice as IIVSDevice).AsMaster != null)
				{
					// Each slave gets the cluster configuration at the same index, so
					// configurations must be at least as many as slaves and in the same order.
					for (int i = 0; i < (_selectedClusterDevice as IIVSDevice).AsMaster.ClusterSlaves.Count; i++)
					{
						(_selectedClusterDevice as IIVSDevice).AsMaster.ClusterSlaves[i].Info =
							(((_selectedClusterDevice as IIVSDevice).CurrentEnvironment.Cluster as IClusterType).ClusterArray.ClusterConfigurations as IList<INetworkDeviceType>)[i];
					}
				}
			}
			else
			{
				// A caller-supplied slave is selected as is, with no slave info refresh.
				_selectedClusterDevice = startDevice;
			}

			// Applies visibility for the current user type last, after the job and device are set.
			ApplyHardcodedVisibility(CurrentUserType);
		}

		#endregion

		#region METHODS
		/// <summary>
		/// Returns true when the selected step is one of the given steps, the selected device is a slave and the cluster operating mode is local.
		/// </summary>
		private bool IsSynchronizedSlave(params int[] steps)
		{
			// Called as IsSynchronizedSlave(4) on step 4, this checks the device. On any step not
			// listed it returns false at once.
			if (steps.Contains(SelectedStepNumber))
			{
				// Counts as a slave either when given as an IIVSSlave or when the user device
				// reports IsSlave.
				if (_selectedClusterDevice is IIVSSlave || (_selectedClusterDevice as IIVSDevice).IsSlave)
				{
					// Reads the cluster mode from the first task's general settings and compares
					// it with Synchronized.
					return (CurrentJob.Tasks[0].OperatingMode.GeneralSettings.ClusterOperatingMode == (int)EnumClusterOperatingMode.Synchronized);
				}
			}
			return false;
		}

		#endregion
	}
}
