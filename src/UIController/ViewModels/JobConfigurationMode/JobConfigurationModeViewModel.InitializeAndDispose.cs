/*
 * Drives the job configuration view model's setup, filmstrip reaction and teardown.
 * InitializeProperties seeds state from the SynchronizationManager's user device and wires
 * VisionTools so that each tool added or removed gains or loses its ImageProcessingTool handler. A
 * SelectedParent change on a tool is routed through SetVisionToolChild to the add-child command.
 * GetPropertyView picks the device environment and hardware information, slave first, for the
 * property panel. Dispose undoes the subscriptions, releases every tool and sets VisionTools to
 * null, so it has to be the last call on the instance.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Diagnostics.CodeAnalysis;
using System.Linq;
using System.Windows;
using System.Windows.Media.Imaging;
using ApplicationDiagnostics;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common;
using Common.Helpers;
using Common.Helpers.Converters;
using Common.Helpers.SelectableCollection;
using Common.Interfaces;
using Common.Interfaces.Controls;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects;
using GalaSoft.MvvmLight.CommandWpf;
using Managers.Exceptions;
using UIController.Base;
using UIController.Commands;
using UIController.Commands.Menu.File;
using UIController.Controls;
using UIController.Helpers;
using UIController.ViewModels.Base;
using UIController.ViewModels.CodeAutolearn;
using UIController.ViewModels.Popups;
using Utilities;
using Application = System.Windows.Application;
using IParamId = Common.Interfaces.DomainObjects.IParamId;
using IToolResultType = Common.Interfaces.DomainObjects.IToolResultType;

namespace UIController.ViewModels.JobConfigurationMode
{
    public partial class JobConfigurationModeViewModel : IvsSessionWindowViewModelBase, ICanChangeJobViewModel
    {
        /// <summary>
        /// How a new selection is handled depends on CanChangeJob: when it is false, the frame's
        /// image and tool results are shown in place; when it is true, the image is sent to the
        /// device as the offline configuration image. In both cases a just-added item then has its
        /// flag cleared and its results drawn.
        /// </summary>
        private void OnFilmstrtipSelectedItemChanged()
        {
            if (CanChangeJob == false)
            {
                // The image goes onto the current recipe only when the frame was captured for that
                // same recipe, matched by comparing ParamId with IarId.
                if (CurrentIar != null && FilmStripSelectedItem != null &&
                    CurrentIar.ParamId == FilmStripSelectedItem.IarId)
                {
                    CurrentIar.SelectedBitmapSource = (BitmapSource)FilmStripSelectedItem.Image;
                }

                // When Results is missing, the event is only logged at Information level, and an
                // image already applied above stays in place.
                if (FilmStripSelectedItem?.Results != null)
                {
                    VisualiseToolResult(ToolResultHelper.GetVisualResults(
                        FilmStripSelectedItem.Results.ToolResults.ToObservableCollection(), true));
                }
                else
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Information,
                        "Filmstrip: received null image or tool results.");
                }
            }
            else
            {
                // A null selection returns here, so the IsJustAdded handling at the end is skipped
                // as well.
                if (FilmStripSelectedItem == null)
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Information,
                        "ImageAndToolResults is null.");
                    return;
                }

                // A just-added item is not sent on this pass. The final block only clears its flag
                // and draws its results, so a later selection of the same item is what sends its
                // image.
                if (!FilmStripSelectedItem.IsJustAdded && FilmStripSelectedItem.Image != null)
                {
                    try
                    {
                        WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager
                            .SetConfigurationOfflineImage(FilmStripSelectedItem.Image as BitmapSource, false);
                    }
                    catch (Exception exception)
                    {
                        // Device errors are handed to DeviceSelectionHelper rather than thrown out
                        // of the selection handler.
                        DeviceSelectionHelper.ManageException(exception);
                    }
                }
            }

            // Clearing the flag here makes the item count as an ordinary frame the next time it is
            // selected.
            if (FilmStripSelectedItem != null && FilmStripSelectedItem.IsJustAdded)
            {
                FilmStripSelectedItem.IsJustAdded = false;
                if (FilmStripSelectedItem.Results != null)
                {
                    VisualiseToolResult(ToolResultHelper.GetVisualResults(
                        FilmStripSelectedItem.Results.ToolResults.ToObservableCollection(), true));
                }
            }
        }

       
        /// <summary>
        /// Selects the vision tool whose ImageProcessingTool ParamId equals the tree item's. Other
        /// kinds of tree item, or an item with no matching tool, leave the selection unchanged.
        /// </summary>
        private void ProcessAbstractTreeItem(object abstractTreeItem)
        {
            IImageProcessingToolTreeItemType iptTreeItem = abstractTreeItem as IImageProcessingToolTreeItemType;
            if (iptTreeItem != null
                && VisionTools.Any(s => s.ImageProcessingTool.ParamId == iptTreeItem.ImageProcessingTool.ParamId))
            {
                IVisionTool visionTool =
                    VisionTools.FirstOrDefault(s => s.ImageProcessingTool.ParamId == iptTreeItem.ImageProcessingTool.ParamId);
                if (visionTool != null)
                {
                    visionTool.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Fills in the defaults for a new session. ConnectedDevicesModels holds at most one entry,
        /// the user device, so IsClusterJob is true only when that device exists and is a master.
        /// </summary>
        private void InitializeProperties()
        {
            CanChangeJob = true;

            ConnectedDevicesModels = new ObservableCollection<IIVSDevice>();
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice != null)
            {
                ConnectedDevicesModels.Add(WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager
                    .UserDevice);
            }

            IsClusterJob = ConnectedDevicesModels.Count > 0 && ConnectedDevicesModels[0].IsMaster;

            // With no user device, ClusterRole, CurrentJobListItem, focus calibration and the
            // session mode all keep their existing values.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice != null)
            {
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.IsMaster)
                {
                    ClusterRole = EnumDeviceRole.Master.ToString();
                }

                // This check runs after the master check, so when it also matches, its label
                // replaces "Master".
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.IsSlave ||
                    SelectedClusterDevice is IIVSSlave)
                {
                    // The slave number is the cluster reading point address, or "1" when Theorical
                    // is null. For example, an address of "3" gives the label "Slave 3".
                    string digit = (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager
                        .UserDevice.AsSlave.Theorical == null)
                        ? "1"
                        : WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice
                            .AsSlave.Theorical.ClusterIdentifier.ClusterReadingPointNetAddress;

                    ClusterRole = String.Format("{0} {1}", EnumDeviceRole.Slave, digit);
                }

                CurrentJobListItem = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager
                    .UserDevice.CurrentJobListItem;
                // Focus calibration is enabled only for a lens of type AutomatedAdjust.
                IsFocusCalibrationEnabled = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager
                                                .UserDevice.HardwareInformation.LensType == EnumLensType.AutomatedAdjust;

                CurrenSessionMode = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager
                    .UserDevice.LastDeviceConfigurationMode;
            }

            IarFocusAutolearnFovValues = new Dictionary<int, string>();
            IarFocusAutolearnDencityValues = new Dictionary<int, string>();
            IsResultCollectionCanvasEditable = true;
            IsControlTabItemSelected = true;
            IsControlTabItemHidden = false;
            IsJobTabItemSelected = true;
            IsJobTabItemHidden = false;
            // AdjustabilityConverter.Current is shared state, so every binding that uses the
            // converter switches to Offline here.
            AdjustabilityConverter.Current.CurrentConfigurationMode = ConfigurationModes.Offline;
            // Upper tabs 1 to 6 all start visible.
            _upperTabVisibility = new Dictionary<int, bool>
            {
                {1, true},
                {2, true},
                {3, true},
                {4, true},
                {5, true},
                {6, true}
            };
            CurrentUserType =
                WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type;
            VisionTools = new SelectableCollection<IVisionTool>();
            // The handler is attached before any tool is added, so every tool that enters the
            // collection gets its ImageProcessingTool subscription.
            VisionTools.CollectionChanged += VisionTools_CollectionChanged;

            DpmCodeAutolearnViewModel = DpmCodeAutolearnDialogViewModel.Current;

            OperatingModeZoom = 1.0;
            OutputSetupZoom = 1.0;
            GenericMode = false;
        }

        public bool IsFocusCalibrationEnabled
        {
            get { return _isFocusCalibrationEnabled; }
            set
            {
                _isFocusCalibrationEnabled = value;
                RaisePropertyChanged("IsFocusCalibrationEnabled");
            }
        }

        /// <summary>
        /// Keeps tool subscriptions in step with the collection. Removed tools are unsubscribed,
        /// their CroppingRegionRoi is cleared and they are disposed. Added tools are subscribed.
        /// When OldItems is null, this handler releases no tools.
        /// </summary>
        private void VisionTools_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (IVisionTool visionTool in e.OldItems)
                {
                    visionTool.ImageProcessingTool.PropertyChanged -= ImageProcessingTool_PropertyChanged;
                    visionTool.CroppingRegionRoi = null;
                    visionTool.Dispose();
                }
            }

            if (e.NewItems != null)
            {
                foreach (IVisionTool visionTool in e.NewItems)
                {
                    visionTool.ImageProcessingTool.PropertyChanged += ImageProcessingTool_PropertyChanged;
                }
            }
        }

        /// <summary>
        /// Only a SelectedParent change is acted on. The parent is cast to IReferencable, and its
        /// RefKey becomes the parent key while the tool's own ParamId becomes the child key.
        /// </summary>
        private void ImageProcessingTool_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (sender is IImageProcessingToolType && e.PropertyName == "SelectedParent")
            {
                SetVisionToolChild(((IReferencable)((IImageProcessingToolType)sender).SelectedParent).RefKey,
                    ((IImageProcessingToolType)sender).ParamId);
            }
        }

        /// <summary>
        /// Starts only normal playback. Continuous playback is left as it is.
        /// </summary>
        public void RunFilmstrip()
        {
            IsPlaying = true;
        }

        /// <summary>
        /// Clears both play modes, each only when it is currently set.
        /// </summary>
        public void PauseFilmstripIfNeeded()
        {
            if (IsPlaying)
            {
                IsPlaying = false;
            }

            if (IsContinuousPlaying)
            {
                IsContinuousPlaying = false;
            }
        }

        public ConfigurationModes? CurrenSessionMode
        {
            get { return _currentSessionMode; }
            set
            {
                _currentSessionMode = value;
                RaisePropertyChanged("CurrenSessionMode");
            }
        }

        /// <summary>
        /// The recipe comes from the object when it is an IAR tree item and otherwise from
        /// CurrentIar. A new KernelCommands is built and stored on every call, before the device
        /// branch is chosen.
        /// </summary>
        public IPropertiesViewBase GetPropertyView(object choiceDomainObject, string family, string model)
        {

            var thisIar = choiceDomainObject is IIarTreeItemType
                ? ((IIarTreeItemType)choiceDomainObject).ImageAcquisitionRecipe
                : CurrentIar;

            Kc = new KernelCommands(thisIar, IarFocusAutolearnDencityValues, IarFocusAutolearnFovValues,
                CaptureFromDecodedImageCommand, MessageCommand, OnHyperlinkClickedCommand, AcquirePpiCommand, this);

            // With no slave device, a clone of the device environment is used. If cloning throws,
            // the error is logged and null is returned, so callers must cope with having no view.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDevice == null)
            {
                IEnvironmentBase devEnv;
                try
                {
                    devEnv = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager
                        .GetDeviceEnvironmentClone();
                }
                catch (Exception ex)
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, ex.ToString());
                    return null;
                }
                return GetPropertyViewHelper.GetDomainObjectPropertyView(_mainWindow, CurrentJob,
                    devEnv,
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice
                        .HardwareInformation as IHardwareInfo,
                    Kc, choiceDomainObject, SelectedStepNumber);
            }
            else
            {
                // With a slave device, its current environment and hardware information are passed
                // as they are, without cloning.
                return GetPropertyViewHelper.GetDomainObjectPropertyView(_mainWindow, CurrentJob,
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDevice
                        .CurrentEnvironment,
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDevice
                        .HardwareInformation as IHardwareInfo,
                    Kc, choiceDomainObject, SelectedStepNumber);
            }
        }

        /// <summary>
        /// Does nothing while the command is unset. The payload list is ordered with the parent key
        /// first and the child key second.
        /// </summary>
        public void SetVisionToolChild(int parentIptKey, int childIptKey)
        {
            if (VisionControlAddToolChildCommand != null)
            {
                VisionControlAddToolChildCommand.Execute(new List<int> { parentIptKey, childIptKey });
            }
        }

        /// <summary>
        /// Each popup ID is mapped to the identical translation ID.
        /// </summary>
        public override IDictionary<string, string> GetPopupInformationIDsTranslationIDsDictionary()
        {
            return new Dictionary<string, string>
            {
                {"PopupMessage.MaxOccurs", "PopupMessage.MaxOccurs"},
                {"PopupMessage.MinOccurs", "PopupMessage.MinOccurs"},
                {"PopupMessage.DeleteIpt", "PopupMessage.DeleteIpt"},
                {"PopupMessage.AddHMS", "PopupMessage.AddHMS"},
                {"PopupMessage.AddToolToCluster", "PopupMessage.AddToolToCluster"},
                {"PopupMessage.OutputExchangeAreaSizeValueHasBeenChangedDueToTheSumRule", "PopupMessage.OutputExchangeAreaSizeValueHasBeenChangedDueToTheSumRule"},
                {"PopupMessage.InputExchangeAreaSizeValueHasBeenChangedDueToTheSumRule", "PopupMessage.InputExchangeAreaSizeValueHasBeenChangedDueToTheSumRule"}
            };
        }

        /// <summary>
        /// Writes the field rather than the SelectedClusterDevice property, then raises the change
        /// notification itself.
        /// </summary>
        private void SelectMaster()
        {
            _selectedClusterDevice = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice;
            RaisePropertyChanged("SelectedClusterDevice");
        }

        /// <summary>
        /// Teardown runs in this order: command events are detached, the autolearn dialog is closed
        /// and the shared RAM image buffer is emptied. Then the handlers on the recipe, the first
        /// task and the vision tools are removed, the commands are disposed and finally the base
        /// class is disposed.
        /// </summary>
        public void Dispose()
        {
            ((SetSelectedClusterDeviceCommand)SetSelectedDeviceCommand).SelectedClusterDeviceFailed -= OnSelectedClusterDeviceFailed;
            ((LoadImageCommand)SerialDeviceLoadImageCommand).LoadImageCompleted -= OnLoadImageCompleted;
            DpmCodeAutolearnViewModel.Close();
            RamImagesBufferPopupViewModel.Current.ClearAllImages();
            if (_currentIar != null)
            {
                // First() requires the current recipe to have at least one cropping region.
                _currentIar.CroppingRegions.First().CroppingRegionRoi.RoiChange -= OnRoiChanged;
            }
            if (CurrentJob != null)
            {
                // Only the first task's handlers are detached, matching the single task these
                // handlers are attached to.
                CurrentJob.Tasks[0].PropertyChanged -= onJobTaskPropertyChanged;
                CurrentJob.Tasks[0].Att.ParentChanged -= OnParentChanged;
                CurrentJob.Tasks[0].ParamChangedEvent -= OnParamChangedEvent;
                CurrentJob.Tasks[0].ObjectChangedEvent -= OnObjectChangedEvent;
            }
            // The tools are released directly because they stay in the collection, so the
            // CollectionChanged handler never sees them as removed.
            foreach (IVisionTool visionTool in VisionTools)
            {
                visionTool.ImageProcessingTool.PropertyChanged -= ImageProcessingTool_PropertyChanged;
                visionTool.CroppingRegionRoi = null;
                visionTool.Dispose();
            }
            VisionTools.CollectionChanged -= VisionTools_CollectionChanged;
            // From this point VisionTools is null, so any later access to it on this instance
            // fails.
            VisionTools = null;
            ((IDisposable)SetSelectedDeviceCommand).Dispose();
            ((IDisposable) Task).Dispose();
            // The base class is disposed last, after every handler owned by this view model has
            // been detached.
            base.Dispose();
        }
    }
}
