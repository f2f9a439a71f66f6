/*
 * Command handlers and command predicates for the job configuration screen, as one part of the
 * view model class. The add handlers ask the task to create an acquisition recipe, channel,
 * fieldbus, message, image destination, passthrough or protocol index entry, select the new item
 * through SetSelectedItemCommand, and otherwise show a MaxOccurs warning popup. The image loading
 * path checks the pixel format, converts to 96 dpi, fits the image to the first cropping region's
 * size, and sends it either over the serial command or as the offline configuration image. The
 * autolearn handlers fill the shared DpmCodeAutolearnDialogViewModel.Current with tool counts and
 * settings before they open a dialog. The predicates combine CanChangeJob, the helper tools
 * overlay, recording, playing and the cluster slave state.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces;
using Common.Interfaces.Controls;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using Common.PopupManager;
using Localization;
using UIController.Base;
using UIController.Commands;
using UIController.Helpers;
using UIController.ViewModels.Base;
using UIController.ViewModels.CodeAutolearn;
using UIController.WindowsInterfaces;

namespace UIController.ViewModels.JobConfigurationMode
{
    public partial class JobConfigurationModeViewModel : IvsSessionWindowViewModelBase, ICanChangeJobViewModel
    {
        #region Command methods

        private void OnAddIar()
        {
            // The hardware information comes from the slave device when one is set, and from the
            // user device otherwise, so the new recipe is built for the device that will acquire
            // it.
            UIControllerComponent component = WindowManager.Instance.UIControllerComponent;
            IHardwareInfoBase hardwareInfo = null;
            if (component.Managers.SynchronizationManager.UserSlaveDevice == null)
                hardwareInfo = component.Managers.SynchronizationManager.UserDevice.HardwareInformation;
            else
                hardwareInfo = component.Managers.SynchronizationManager.UserSlaveDevice.HardwareInformation;
            // A recipe is added only while the number of recipe tree items is below the schema's
            // MaxOccurs; at the limit the user gets the MaxOccurs warning instead.
            if (this.Task.Att.AbstractTaskTree.IarTreeItems.Count < this.Task.Att.ImageAcquisitionSettings.ImageAcquisitionRecipes.MaxOccurs)
            {
                this.Task.AddImageAcquisitionRecipe(this.AcquisitionSensor, hardwareInfo);
                // The new recipe's tree item is the last one in IarTreeItems, so it is selected
                // right after the add.
                this.SetSelectedItemCommand.Execute(this.Task.Att.AbstractTaskTree.IarTreeItems.Last());
                // Grid view availability depends on how many recipes exist, so the binding is
                // refreshed after the count changes.
                this.RaisePropertyChanged("IsAllowGridView");
                // An image is acquired for the new recipe automatically only when no slave device
                // is in use.
                if (component.Managers.SynchronizationManager.UserSlaveDevice == null)
                    component.Managers.SynchronizationManager.AcquireImageAndResults(this.CurrentIar);
            }
            else
            {
                var popupMessage = new PopupManagerClientPopupEventArgs
                {
                    InformationId = "PopupMessage.MaxOccurs",
                    InformationLevel = PopupInformationLevels.Warning,
                };

                this.ShowPopupMessage(popupMessage);
            }
        }

        private void OnAddChannel(KeyValuePair<string, string> newChannelTag)
        {
            // AddChannel returns null when no channel could be added, which this handler treats as
            // the MaxOccurs limit.
            IChannel channel = Task.AddChannel(newChannelTag.Key);
            if (channel != null)
            {
                this.SetSelectedItemCommand.Execute(channel);
            }
            else
            {
                var popupMessage = new PopupManagerClientPopupEventArgs
                {
                    InformationId = "PopupMessage.MaxOccurs",
                    InformationLevel = PopupInformationLevels.Warning,
                };

                this.ShowPopupMessage(popupMessage);
            }
        }

        private void OnAddFieldbus(KeyValuePair<string, string> newChannelTag)
        {
            bool canAdd = true;
            UIControllerComponent component = WindowManager.Instance.UIControllerComponent;
            // Adding a key that contains "hmsfieldbuschannel" first needs a Yes in a confirmation
            // box; any other answer leaves the task unchanged.
            if (newChannelTag.Key.Contains("hmsfieldbuschannel"))
            {
                string message = component.LanguagesManager.Translate("PopupMessage.AddHMS", "Text");
                canAdd = WindowManager.Instance.ShowMessageBox(message,"", System.Windows.MessageBoxButton.YesNo) == System.Windows.MessageBoxResult.Yes;
            }
            if (!canAdd)
                return;

            // A null result from AddFieldbus is reported as the MaxOccurs limit, the same as for
            // channels.
            IFieldbus channel = Task.AddFieldbus(newChannelTag.Key);
            if (channel != null)
            {
                this.SetSelectedItemCommand.Execute(channel);
            }
            else
            {
                var popupMessage = new PopupManagerClientPopupEventArgs
                {
                    InformationId = "PopupMessage.MaxOccurs",
                    InformationLevel = PopupInformationLevels.Warning,
                };
                this.ShowPopupMessage(popupMessage);
            }
        }

        private void OnDeleteIar()
        {
            // When no tree item is selected but a recipe is current, the tree item is found by
            // matching its RefKey with the recipe's ParamId, so the type check below can succeed.
            if (this.CurrentTreeItem == null && this.CurrentIar != null)
            {
                this.CurrentTreeItem = this.Task.Att.AbstractTaskTree.IarTreeItems.FirstOrDefault(s => s.RefKey == this.CurrentIar.ParamId);
            }
            // The recipe is removed only while more tree items exist than its MinOccurs; at the
            // minimum nothing is removed and no popup is shown here.
            if (this.CurrentTreeItem is IIarTreeItemType && this.AbstractTaskTree.IarTreeItems.Count > this.CurrentIar.MinOccurs)
            {
                this.Task.RemoveImageAcquisitionRecipe(this.CurrentIar, this.SelectedIarTreeItem);
                // Without a slave device the last offline image set for this recipe is also
                // cleared on the user device.
                if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserSlaveDevice == null)
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.ClearLastSetConfigurationOfflineImage(this.CurrentIar.ParamId);
                // With a single recipe left, grid view is turned off and its availability binding
                // refreshed.
                if (this.AbstractTaskTree.IarTreeItems.Count == 1)
                {
                    this.IsGridViewMode = false;
                    this.RaisePropertyChanged("IsAllowGridView");
                }
            }
            // Whether or not anything was removed, the selection moves to the first recipe tree
            // item, or to null when there is none.
            this.CurrentTreeItem = this.Task.Att.AbstractTaskTree.IarTreeItems.FirstOrDefault();
        }

        private void OnAddMessage()
        {
            // AddNewMessage returns null when no message could be added, which leads to the
            // MaxOccurs warning.
            IDiagnosticMessageType newMessage = Task.AddNewMessage();
            if (newMessage != null)
            {
                SetSelectedItemCommand.Execute(newMessage);
            }
            else
            {
                var popupMessage = new PopupManagerClientPopupEventArgs
                {
                    InformationId = "PopupMessage.MaxOccurs",
                    InformationLevel = PopupInformationLevels.Warning,
                };

                ShowPopupMessage(popupMessage);
            }
        }

        private void OnDeleteToolOrIar()
        {
            // Recipe deletion is handed to OnDeleteIar, which does its own MinOccurs check.
            if (this.CurrentTreeItem is IIarTreeItemType)
            {
                this.OnDeleteIar();
            }
            else if (this.CurrentTreeItem is IImageProcessingToolTreeItemType && (this.CurrentTreeItem as IImageProcessingToolTreeItemType).ParentItems.First().ChildItems.Count > (this.CurrentTreeItem as IImageProcessingToolTreeItemType).MinOccurs)
            {
                // A tool is deleted only when its first parent holds more child items than the
                // tool's MinOccurs; with MinOccurs 1, two tools allow a delete and one tool leads
                // to the MinOccurs popup.
                this.OnDeleteSelectedTool();
            }
            else
            {
                var popupMessage = new PopupManagerClientPopupEventArgs
                {
                    InformationId = "PopupMessage.MinOccurs",
                    InformationLevel = PopupInformationLevels.Warning,
                };

                ShowPopupMessage(popupMessage);
            }

        }

        private void OnAddImageDestination()
        {
            // AddImageDestination reports success as a bool; the new destination is the last in
            // ImagesDestination and is selected, then the result collection canvas is reloaded to
            // show it.
            if (Task.AddImageDestination())
            {
                this.SetSelectedItemCommand.Execute(Task.ImagesDispatcher.ImagesDestination.Last());
                this.ReloadResultCollectionCanvasCommand.Execute(null);
            }
            else
            {
                var popupMessage = new PopupManagerClientPopupEventArgs
                {
                    InformationId = "PopupMessage.MaxOccurs",
                    InformationLevel = PopupInformationLevels.Warning,
                };

                ShowPopupMessage(popupMessage);
            }
        }

        private void OnAddPassthrougConfig()
        {
            // On success the new passthrough channel is the last entry in ChannelsPassthrough; the
            // result collection canvas is reloaded afterwards.
            if (Task.AddPassthroughChannel())
            {
                this.SetSelectedItemCommand.Execute(Task.ChannelsPassthrough.Last());
                this.ReloadResultCollectionCanvasCommand.Execute(null);
            }
            else
            {
                var popupMessage = new PopupManagerClientPopupEventArgs
                {
                    InformationId = "PopupMessage.MaxOccurs",
                    InformationLevel = PopupInformationLevels.Warning,
                };

                ShowPopupMessage(popupMessage);
            }
        }

        private void OnAddProtocolIndex()
        {
            // On success the new protocol index is selected and the operating mode canvas items
            // are rearranged, not the result collection canvas.
            if (Task.AddProtocolIndex())
            {
                this.SetSelectedItemCommand.Execute(Task.ProtocolIndexChannels.Last());
                this.ArrangeOperatingModeCanvasItemsCommand.Execute(null);
            }
            else
            {
                var popupMessage = new PopupManagerClientPopupEventArgs
                {
                    InformationId = "PopupMessage.MaxOccurs",
                    InformationLevel = PopupInformationLevels.Warning,
                };

                ShowPopupMessage(popupMessage);
            }
        }

        private void OnCodeAutolearnDpm(bool isDpmTrain)
        {
            // DPM training needs an image selected in the film strip; the test record path
            // (isDpmTrain false) skips this check.
            if ((FilmStripSelectedItem == null || FilmStripSelectedItem.Image == null) && isDpmTrain)
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.To start Code Autolearn procedure you have to acquire at least an image", "Text"));
            else
            {
                // The dialog view model is a shared instance, so both counts are reset before the
                // loop accumulates them.
                DpmCodeAutolearnDialogViewModel.Current.CurrentIar = CurrentIar;
                DpmCodeAutolearnDialogViewModel.Current.CurrentIarToolsCount = 0;
                DpmCodeAutolearnDialogViewModel.Current.AllIarToolsCount = 0;

                foreach (var item in Task.Att.AbstractTaskTree.IarTreeItems)
                {
                    // AllIarToolsCount sums the tools of every recipe, while CurrentIarToolsCount
                    // is taken only from the tree item whose RefKey matches the current recipe.
                    DpmCodeAutolearnDialogViewModel.Current.AllIarToolsCount += Task.Att.AbstractTaskTree.GetIarToolsCount(item);
                    if (item.RefKey == this.CurrentIar.ParamId)
                    {
                        DpmCodeAutolearnDialogViewModel.Current.CurrentIarToolsCount = Task.Att.AbstractTaskTree.GetIarToolsCount(item);
                        if (item.ImageProcessingTools != null)
                        {
                            DpmCodeAutolearnDialogViewModel.Current.GeneralAttSettings = item.GeneralAttSettings;
                            // The label is the ItemsSource entry indexed by the "processingmode"
                            // parameter's integer value; a value of 2 yields ItemsSource[2].
                            DpmCodeAutolearnDialogViewModel.Current.ProcessingModeLabel =
                                    (item.GeneralAttSettings["processingmode"] as Common.Interfaces.DomainObjects.IParam<int>).ItemsSource[(item.GeneralAttSettings["processingmode"] as Common.Interfaces.DomainObjects.IParam<int>).Value];
                        }
                        else
                        {
                            // Without processing tools the dialog gets no settings and shows "-"
                            // as the processing mode.
                            DpmCodeAutolearnDialogViewModel.Current.GeneralAttSettings = null;
                            DpmCodeAutolearnDialogViewModel.Current.ProcessingModeLabel = "-";
                        }
                    }
                }
                // Play and Pause commands are static on the dialog view model and are set only
                // when still null, so the first view model to open the dialog provides them.
                if (DpmCodeAutolearnDialogViewModel.PlayCommand == null)
                    DpmCodeAutolearnDialogViewModel.PlayCommand = this.PlayCommand;
                if (DpmCodeAutolearnDialogViewModel.PauseCommand == null)
                    DpmCodeAutolearnDialogViewModel.PauseCommand = this.PauseCommand;
                if (isDpmTrain)
                {
                    // DPM training opens the autolearn dialog with the selected film strip image.
                    if (!WindowManager.Instance.ShowAsDialog(typeof(ICodeAutolearnDpmDialogWindow), FilmStripSelectedItem.Image))
                        return;
                }
                else
                {
                    // The test record path starts recording on the dialog view model before the
                    // configuration test popup opens.
                    DpmCodeAutolearnDialogViewModel.Current.StartConfigurationTestRecord();
                    WindowManager.Instance.ShowAsDialog(typeof(IConfigurationTestPopup));
                }
            }
        }

         public static BitmapSource ConvertBitmapTo96DPI(BitmapImage bitmapImage)
        {
            // The pixels are copied out and a new BitmapSource is created with the same size,
            // format and palette but 96 dpi on both axes.
            Double dpi = 96;
             int width = bitmapImage.PixelWidth;
             int height = bitmapImage.PixelHeight;
             int stride = width * bitmapImage.Format.BitsPerPixel;
             var bits = new byte[stride * height];
             bitmapImage.CopyPixels(bits, stride, 0); 
             return BitmapSource.Create(width, height, dpi, dpi, bitmapImage.Format, bitmapImage.Palette,bits, stride);
        }
        private void VisionControlOnLoadImageFromDisk(object imgParams)
        {
            ImageSource srcImg;
            string imageName;

            // The parameter must be a List<object> holding the image at index 0 and the file name
            // at index 1; any other argument makes the handler return without loading.
            if (imgParams is System.Collections.Generic.List<object>)
            {
                srcImg = (ImageSource)(imgParams as System.Collections.Generic.List<object>)[0];
                imageName = (imgParams as System.Collections.Generic.List<object>)[1].ToString();
            }
            else
                return;

            // Images with more than 8 bits per pixel are rejected with a wrong format message.
            if ((srcImg as BitmapImage).Format.BitsPerPixel > 8)
            {
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.FailedToLoadImage.TheSelectedImageHasAWrongFormat", "Text"));
                return;
            }
            // DPI values are truncated to int before the comparison, so only images that are not
            // 96 dpi on both axes are converted.
            if ((int)((BitmapImage)srcImg).DpiX != 96 || (int)((BitmapImage)srcImg).DpiY != 96)
            {
                srcImg = ConvertBitmapTo96DPI((BitmapImage)srcImg);
            }
            // An image smaller than the first cropping region in either dimension goes to
            // NormalizeImage with each target dimension set to the larger of image and region; a
            // 320x480 image with a 640x480 region yields 640 by 480.
            if ((srcImg.Width < this.CroppingRegions[0].CroppingRegionRoi.Size.Width) || (srcImg.Height < this.CroppingRegions[0].CroppingRegionRoi.Size.Height))
            {
                srcImg = ImageTools.NormalizeImage(srcImg as BitmapSource, (srcImg.Width < this.CroppingRegions[0].CroppingRegionRoi.Size.Width ? this.CroppingRegions[0].CroppingRegionRoi.Size.Width : (Int32)srcImg.Width), (srcImg.Height < this.CroppingRegions[0].CroppingRegionRoi.Size.Height ? this.CroppingRegions[0].CroppingRegionRoi.Size.Height : (Int32)srcImg.Height));
            }
            // A tolerance of one pixel applies: an image up to one pixel larger than the region is
            // kept, larger images need the user's consent to be cropped and a No ends the load.
            if ((srcImg.Width - this.CroppingRegions[0].CroppingRegionRoi.Size.Width) > 1 || (srcImg.Height - this.CroppingRegions[0].CroppingRegionRoi.Size.Height) > 1)
            {
                if (WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.FailedToLoadImage.OversizedImage", "Text"), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), System.Windows.MessageBoxButton.YesNo, System.Windows.MessageBoxImage.Exclamation) == System.Windows.MessageBoxResult.No)
                    return;
                Int32 width, left, height, top;
                // Each oversized dimension is cut to the region size and centred; for a 1280x960
                // image and a 640x480 region, left is (1280-640)/2 = 320 and top is (960-480)/2 =
                // 240.
                if ((srcImg.Width - this.CroppingRegions[0].CroppingRegionRoi.Size.Width) > 1)
                {
                    width = this.CroppingRegions[0].CroppingRegionRoi.Size.Width;
                    left = ((int)srcImg.Width - this.CroppingRegions[0].CroppingRegionRoi.Size.Width) / 2;
                }
                else
                {
                    // A dimension within tolerance keeps its full size from offset zero.
                    width = ((Int32)srcImg.Width);
                    left = 0;
                }
                if ((srcImg.Height - this.CroppingRegions[0].CroppingRegionRoi.Size.Height) > 1)
                {
                    top = ((Int32)srcImg.Height - this.CroppingRegions[0].CroppingRegionRoi.Size.Height) / 2;
                    height = this.CroppingRegions[0].CroppingRegionRoi.Size.Height;
                }
                else
                {
                    top = 0;
                    height = (Int32)srcImg.Height;
                }
                System.Windows.Int32Rect cropRectangle = new System.Windows.Int32Rect(left, top, width, height);
                srcImg = ImageTools.CropImage((BitmapSource)srcImg, cropRectangle);
            }
            UIControllerComponent component = WindowManager.Instance.UIControllerComponent;
            // A serial port connection gets the image through SerialDeviceLoadImageCommand,
            // together with its file name after the last backslash, so C:\img\a.bmp becomes a.bmp.
            if (component.Managers.SynchronizationManager.UserDevice.AsSerialPortConnection != null)
            {
                // Freezing makes the image read-only, which WPF requires before a freezable is
                // used from another thread.
                srcImg.Freeze();

                (SerialDeviceLoadImageCommand as LoadImageCommand).Path = imageName.Substring(imageName.LastIndexOf('\\') + 1);
                SerialDeviceLoadImageCommand.Execute(srcImg as BitmapSource);
            }
            else
            {
                // Otherwise the image becomes the device's offline configuration image; an
                // exception is handed to DeviceSelectionHelper and the image is not added to the
                // list.
                try
                {
                    component.Managers.SynchronizationManager.SetConfigurationOfflineImage(srcImg as BitmapSource);
                }
                catch (Exception ex)
                {
                    DeviceSelectionHelper.ManageException(ex);
                    return;
                }
                // The result object ties the image and its short file name to the current recipe's
                // ParamId before AddNewImageCommand, when bound, adds it.
                IImageAndToolResult imageProperties = CreateImageAndToolResults(this.CurrentIar.ParamId, null, null, srcImg as BitmapSource, false, null, null, null, imageName.Substring(imageName.LastIndexOf('\\') + 1));

                if (this.AddNewImageCommand != null)
                    this.AddNewImageCommand.Execute(imageProperties);
            }
        }

        private void OnVisionControlToolRemoved(IVisionTool visiontool)
        {
            // Removing a tool in the vision control removes the matching tree item by the tool's
            // ParamId.
            RemoveItemCommand.Execute(visiontool.ImageProcessingTool.ParamId);
        }

        private void OnVisionControlToolAdded(IVisionTool visiontool)
        {
            // The new tool is editable only while the job may be changed.
            visiontool.IsEditable = CanChangeJob;
            var newIptTreeItem = SelectedIarTreeItem.CreateIptTreeItem(visiontool.ImageProcessingTool);
            // The tool object already exists in the vision control; only its tree item is new.
            Task.AddImageProcessingTool(newIptTreeItem, SelectedIarTreeItem);
            // Selecting the new tree item keeps the tree and the vision control in step.
            SetSelectedItemCommand.Execute(newIptTreeItem);
        }

        private void OnVisionControlToolSelectionChanged(Common.Helpers.SelectableCollection.ISelectable sender)
        {
            var tool = ((IVisionTool)sender);
            // Selection is forwarded only for a selected tool, outside a current recipe change, on
            // the code settings step, and when a listener is set.
            if (tool.IsSelected && !_isChangingCurrentIar && SelectedStepName == CODE_SETTINGS_STEP_SUB_ITEM_NAME && _currentIptChanged != null)
            {
                _currentIptChanged(tool.ImageProcessingTool.ParamId);
            }

        }
        #endregion

        #region Command predicate

        private bool CanAddAttGroup()
        {
            // A group can be added only when the job is editable, groups are not chosen by
            // external event, fewer than 10 groups exist and at least one group has more than one
            // tree item.
            if(IsNotMonitor() 
                && this.Task.OperatingMode.GeneralSettings.GroupSelectionCriteria != (int)GroupSelectionCriterion.ExternalEvent
                && this.Task.OperatingMode.GeneralSettings.AttGroups.Count < 10
                && this.Task.OperatingMode.GeneralSettings.AttGroups.Any(s=>s.TreeItemsList.Count > 1))
            {
                return true;
            }
            return false;
        }

        protected override bool AcquireImageCommandCanExecute()
        {
            // Acquisition is blocked while playing once or continuously, while the helper tools
            // overlay is visible, and while the autolearn dialog records.
            return !IsPlaying && !IsContinuousPlaying && VisionControlHelperToolsPresenterVisibility != Visibility.Visible && !DpmCodeAutolearnDialogViewModel.Current.IsRecord;
        }

        private bool IsNotMonitor(KeyValuePair<string, string> arg)
        {
            // Unlike the parameterless overload, this check does not look at continuous playing.
            return this.CanChangeJob && VisionControlHelperToolsPresenterVisibility != Visibility.Visible && !DpmCodeAutolearnDialogViewModel.Current.IsRecord;
        }

        public bool IsNotMonitor()
        {
            // Editable job, hidden helper tools overlay, no recording and no continuous playing:
            // the base condition most predicates below build on.
            return this.CanChangeJob && VisionControlHelperToolsPresenterVisibility != Visibility.Visible && !DpmCodeAutolearnDialogViewModel.Current.IsRecord && !IsContinuousPlaying;
        }

        public bool IsNotMonitorAndNotSlaveIDNet()
        {
            // Adds the condition that the selected cluster device is not an IIVSSlave.
            return this.IsNotMonitor() && !((this.SelectedClusterDevice is IIVSSlave));
        }

        public bool IsNotMonitorAndNotSynchronizedSlave()
        {
            // A device counts as slave when it is an IIVSSlave or an IIVSDevice with IsSlave set.
            bool isSlave = false;
            if (this.SelectedClusterDevice is IIVSSlave)
                isSlave = true;
            else if (this.SelectedClusterDevice is IIVSDevice && (this.SelectedClusterDevice as IIVSDevice).IsSlave)
                isSlave = true;
            // A slave is blocked only when the first task's cluster mode is Synchronized; in other
            // modes the base condition alone decides.
            return this.IsNotMonitor() && !(this.CurrentJob.Tasks[0].OperatingMode.GeneralSettings.ClusterOperatingMode == (int)EnumClusterOperatingMode.Synchronized && isSlave);
        }

        public bool IsNotMonitorAndNotSynchronizedSlave(Type param)
        {
            // Same slave check as the parameterless overload, for callers that pass a Type.
            bool isSlave = false;
            if (this.SelectedClusterDevice is IIVSSlave)
                isSlave = true;
            else if (this.SelectedClusterDevice is IIVSDevice && (this.SelectedClusterDevice as IIVSDevice).IsSlave)
                isSlave = true;
            return this.IsNotMonitor() && !(this.CurrentJob.Tasks[0].OperatingMode.GeneralSettings.ClusterOperatingMode == (int)EnumClusterOperatingMode.Synchronized && isSlave);
        }

        private bool IsNotMonitor(Type param)
        {
            // This overload checks only CanChangeJob, without the overlay, recording or playing
            // conditions.
            return this.CanChangeJob;
        }

        private bool IsNotMonitor(string param)
        {
            // Same conditions as the KeyValuePair overload, without continuous playing.
            return this.CanChangeJob && VisionControlHelperToolsPresenterVisibility != Visibility.Visible && !DpmCodeAutolearnDialogViewModel.Current.IsRecord;
        }
        
        private bool CanAddLabel()
        {
            bool canAddLabel = false;
            // With more than one result analysis allowed the selected tree item is tested,
            // otherwise the first result analysis.
            var selectedItem = Task.ResultAnalysis.MaxOccurs > 1 ? this.CurrentTreeItem : this.Task.ResultAnalysis.FirstOrDefault();
            // Labels are allowed only for collections whose item is an expression or a match code
            // data type.
            if (selectedItem is IResultAnalysisType && (
                (selectedItem as IResultAnalysisType).CollectionType.Item is IResultExpressionDataType ||
                (selectedItem as IResultAnalysisType).CollectionType.Item is IResultMatchCodeDataType
                ))
            {
                canAddLabel = IsNotMonitorAndNotSynchronizedSlave();
            }
            return canAddLabel;
        }

        private bool CanChangeToCollectionOrParcel(Type arg)
        {
            // Not while pack tracking: there the parcel takes the results of a pack.
            return this.IsNotMonitorAndNotSynchronizedSlave() && !(this.Task.OperatingMode.GeneralSettings.OpModeType == (int)EnumOpModeType.PackTrackMode);
        }

        private bool CanDeleteCollection()
        {
            // A collection can be deleted only while more result analyses exist than the selected
            // one's MinOccurs.
            return IsNotMonitor() && this.CurrentTreeItem is IResultAnalysisType && (this.CurrentTreeItem as IResultAnalysisType).MinOccurs < this.Task.ResultAnalysis.Count;
        }

        private bool CanChangeToPresentation(Type type)
        {
            // A presentation analysis belongs to the triggered (continuous, one shot) reading.
            return this.IsNotMonitorAndNotSynchronizedSlave() && this.Task.OperatingMode.GeneralSettings.OpModeType == (int)EnumOpModeType.TriggerMode;
        }

        private bool IsAddMessageEnabled()
        {
            // Enabled while the number of diagnostic messages stays below their MaxOccurs,
            // matching the limit AddNewMessage enforces.
            return IsNotMonitor() && Task.OutputDataFormat.DiagnosticMessages.Count < Task.OutputDataFormat.DiagnosticMessages.MaxOccurs;
        }

        private void AddVisionTool(IVisionTool visionTool)
        {
            // The vision control command may not be bound yet; in that case the tool is not added.
            if (this.VisionControlAddToolCommand != null)
            {
                this.VisionControlAddToolCommand.Execute(visionTool);
            }
        }

        private void TestRecoreCommandExecuted()
        {
            // The view zooms to fit before the test record dialog opens.
            if (VisionControlZoomToFitCommand != null)
            {
                VisionControlZoomToFitCommand.Execute(null);
            }
            // Passing false takes the test record path, which needs no film strip image.
            OnCodeAutolearnDpm(false);
        }

        private bool TestRecoreCommandCanExecuted()
        {
            // Test recording needs processing tools and no playing, continuous playing or visible
            // helper tools overlay.
            return this.AbstractTaskTree.ImageProcessingTools != null && !IsPlaying && VisionControlHelperToolsPresenterVisibility != Visibility.Visible && !IsContinuousPlaying;
        }

        private void CodeAutolearnInitCommandExecuted(string typeAutolearn)
        {
            if (VisionControlZoomToFitCommand != null)
            {
                this.VisionControlZoomToFitCommand.Execute(null);
            }

            ToolBarAutolearn autolearnEx;

            // The parse is case sensitive; an unknown string does nothing apart from the zoom and
            // the expansion below.
            bool isAutolearnRecognized = Enum.TryParse<ToolBarAutolearn>(typeAutolearn, false, out autolearnEx);

            if (isAutolearnRecognized && autolearnEx == ToolBarAutolearn.CodeAutolearn)
            {
                ExecuteCodeAutolearnInit();
            }
            else if (isAutolearnRecognized && autolearnEx == ToolBarAutolearn.DmpTrain)
            {
                OnCodeAutolearnDpm(true);
            }

            // The expansion is queued on the dispatcher, so it runs after the work already queued
            // there.
            Application.Current.Dispatcher.BeginInvoke(new Action(() => Task.ExpandCurrentIar()));
        }

        private void OnStartDpmTrainFromImageDb()
        {
            // Counts and settings are prepared the same way as in OnCodeAutolearnDpm, but without
            // an image check or Play and Pause setup.
            DpmCodeAutolearnDialogViewModel.Current.CurrentIarToolsCount = 0;
            DpmCodeAutolearnDialogViewModel.Current.AllIarToolsCount = 0;
            DpmCodeAutolearnDialogViewModel.Current.CurrentIar = CurrentIar;
             foreach (var item in Task.Att.AbstractTaskTree.IarTreeItems)
             {
                 DpmCodeAutolearnDialogViewModel.Current.AllIarToolsCount += Task.Att.AbstractTaskTree.GetIarToolsCount(item);
                 if (item.RefKey == this.CurrentIar.ParamId)
                {
                    DpmCodeAutolearnDialogViewModel.Current.CurrentIarToolsCount = Task.Att.AbstractTaskTree.GetIarToolsCount(item);
                    if (item.ImageProcessingTools != null)
                    {
                        DpmCodeAutolearnDialogViewModel.Current.GeneralAttSettings = item.GeneralAttSettings;
                        DpmCodeAutolearnDialogViewModel.Current.ProcessingModeLabel =
                        (item.GeneralAttSettings["processingmode"] as Common.Interfaces.DomainObjects.IParam<int>).ItemsSource[(item.GeneralAttSettings["processingmode"] as Common.Interfaces.DomainObjects.IParam<int>).Value];
                    }
                    else
                    {
                        DpmCodeAutolearnDialogViewModel.Current.GeneralAttSettings = null;
                        DpmCodeAutolearnDialogViewModel.Current.ProcessingModeLabel = "-";
                    }
                }
            }

            // The autolearn dialog opens with no image, in contrast to DPM training from the film
            // strip.
            WindowManager.Instance.ShowAsDialog(typeof(ICodeAutolearnDpmDialogWindow));
        }
        #endregion
    }
}
