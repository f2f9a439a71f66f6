/*
 * Handles the add and delete actions of the job configuration tree. It removes inputs, channels,
 * fieldbuses, sequence groups, protocol indexes, output messages and result analyses, and adds
 * sequence groups, image processing tools, labels and result analyses. The delete handlers first
 * turn away hardware-dependent elements and items the task refuses to remove, showing a translated
 * message box. Otherwise they ask for Yes/No confirmation, run the removal commands, and move the
 * selection to the first remaining item of the same collection. Tool addition checks cluster mode
 * and tool count limits, then places the new tool as a child, as a sibling or under
 * SelectedIarTreeItem, keeping VisionTools parent links in step with the task tree. Every handler
 * works on CurrentTreeItem and Task, shared state of the partial class.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Printing;
using System.Reflection;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Media.Media3D;
using System.Xml.XPath;
using BaseInterfaces;
using BaseInterfaces.Enums;
using Common;
using Common.Enums;
using Common.Helpers;
using Common.Helpers.SelectableCollection;
using Common.Interfaces;
using Common.Interfaces.Controls;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using Common.PopupManager;
using GeneralRulesManager;
using UIController.Base;
using UIController.Helpers;
using UIController.ViewModels.Base;
using UIController.ViewModels.JobConfigurationMode.UserControls;
using UIController.ViewModels.Popups;
using UIController.ViewModels.Popups.UiSettingsViewModel;
using Utilities;

namespace UIController.ViewModels.JobConfigurationMode
{
    public partial class JobConfigurationModeViewModel : IvsSessionWindowViewModelBase, ICanChangeJobViewModel
    {
        #region Methods

        /// <summary>
        /// Method executes when Delete from input or channel dropdown is clicked
        /// </summary>
        private void OnDeleteInputOrChannel()
        {
            // Hardware-dependent elements are turned away before any type check, so they never
            // reach the confirmation dialog whatever their concrete type.
            if (CurrentTreeItem is IHardwareDependentElement)
            {
                WindowManager.Instance.ShowMessageBox(
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                        "PopupMessage.The selected element can't be deleted from current configuration.", "Text"),
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                        "PopupMessage.Delete Item", "Text"), MessageBoxButton.OK, MessageBoxImage.Information);
                return;
            }
            // Monitor users may still delete inputs, channels and sequence groups; only fieldbuses
            // and protocol indexes are blocked for them here.
            if (CurrentUserType == UserClassTypesEnum.Monitor)
            {
                if (CurrentTreeItem is IFieldbus || CurrentTreeItem is IProtocolIndexType)
                {
                    WindowManager.Instance.ShowMessageBox(
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                            "PopupMessage.The selected element can't be deleted from current configuration.", "Text"),
                        WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                            "PopupMessage.Delete Item", "Text"), MessageBoxButton.OK, MessageBoxImage.Information);
                    return;
                }
            }
            // The as cast yields null for anything that is not a domain object, and null fails
            // every type test below, so the method returns without a message.
            var itemToDelete = CurrentTreeItem as IDomainObjectBase;
            // Only these five kinds are handled; any other selected tree item is ignored silently.
            if (!(itemToDelete is IInputType || itemToDelete is IChannel || itemToDelete is IFieldbus || itemToDelete is IAttGroupsType || itemToDelete is IProtocolIndexType))
                return;
            // Keeps the first task's sequence group collection at its MinOccurs; e.g. with
            // MinOccurs 1 and one group left, Count 1 <= 1 shows the warning and nothing is
            // deleted.
            if (itemToDelete is IAttGroupsType && CurrentJob.Tasks.First().OperatingMode.GeneralSettings.AttGroups.Contains((IAttGroupsType)itemToDelete) && CurrentJob.Tasks.First().OperatingMode.GeneralSettings.AttGroups.Count <= CurrentJob.Tasks.First().OperatingMode.GeneralSettings.AttGroups.MinOccurs)
            {
                WindowManager.Instance.ShowMessageBox(
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                        "MessageBox.SequenceCannotBeDeleted", "Text"),
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                        "PopupMessage.Delete Item", "Text"), MessageBoxButton.OK, MessageBoxImage.Exclamation);

                return;
            }

            // After confirmation, protocol indexes are removed only through
            // RemoveSelectedInputOrChannelCommand, without the output canvas command or
            // Task.RemoveItem, and the selection then moves to the first sequence group.
            if (itemToDelete is IProtocolIndexType)
            {
                var messageBoxResult = WindowManager.Instance.ShowMessageBox(
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                    "PopupMessage.Are you sure you want to delete current item? All events related to this item will be deleted.", "Text"),
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Delete Item", "Text"),
                MessageBoxButton.YesNo, MessageBoxImage.Question);

                if (messageBoxResult != MessageBoxResult.Yes)
                    return;

                RemoveSelectedInputOrChannelCommand.Execute(itemToDelete);
                SetSelectedItemCommand.Execute(Task.OperatingMode.GeneralSettings.AttGroups.FirstOrDefault());
                return;
            }

            // Each case requires the item to be in the first task's matching collection and to
            // pass its removal rule. Inputs need Count above MinOccurs: MinOccurs 1 with 2 inputs
            // allows deletion, with 1 input it does not. Channels must be in the reading phase set
            // and fieldbuses must pass IsPossibleToRemove. Sequence groups only need membership,
            // because their minimum was checked above.
            if ((itemToDelete is IInputType && CurrentJob.Tasks.First().Inputs.Contains((IInputType)itemToDelete) && itemToDelete.MinOccurs < CurrentJob.Tasks.First().Inputs.Count) || (itemToDelete is IChannel && CurrentJob.Tasks.First().Channels.ReadingPhaseChannelsSet.Contains((IChannel) itemToDelete) && Task.Channels.IsPossibleToRemove(itemToDelete)) || (itemToDelete is IFieldbus && CurrentJob.Tasks.First().Fieldbuses.AllFieldbuses.Contains(itemToDelete) && Task.Fieldbuses.IsPossibleToRemove(itemToDelete) && Task.Fieldbuses.IsPossibleToRemove(itemToDelete)) || (itemToDelete is IAttGroupsType && CurrentJob.Tasks.First().OperatingMode.GeneralSettings.AttGroups.Contains((IAttGroupsType)itemToDelete)))
            {
                var messageBoxResult = WindowManager.Instance.ShowMessageBox(
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                    "PopupMessage.Are you sure you want to delete current item? All events related to this item will be deleted.", "Text"),
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Delete Item", "Text"),
                MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (messageBoxResult != MessageBoxResult.Yes)
                    return;

                // Both view commands run before the task model removal, and the selection is moved
                // only afterwards, so it points at an item still in the collection.
                RemoveSelectedInputOrChannelCommand.Execute((itemToDelete));
                RemoveSelectedInputOrChannelOutputCanvasCommand.Execute(itemToDelete);
                Task.RemoveItem(itemToDelete);

                // FirstOrDefault gives null once the collection is empty, and the selection
                // command then receives null.
                if (itemToDelete is IChannel)
                    SetSelectedItemCommand.Execute(Task.Channels.ReadingPhaseChannelsSet.FirstOrDefault());

                if (itemToDelete is IInputType)
                    SetSelectedItemCommand.Execute(Task.Inputs.FirstOrDefault());

                if (itemToDelete is IAttGroupsType)
                    SetSelectedItemCommand.Execute(Task.OperatingMode.GeneralSettings.AttGroups.FirstOrDefault());
            }
            else
            {
                // Reached for inputs at their minimum count, items not found in the first task,
                // and channels or fieldbuses the task refuses to remove.
                WindowManager.Instance.ShowMessageBox(
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                        "PopupMessage.The selected element can't be deleted from current configuration.", "Text"),
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                        "PopupMessage.Delete Item", "Text"), MessageBoxButton.OK, MessageBoxImage.Information);
            }
        }

        /// <summary>
        /// Refresh Vision tools
        /// </summary>
        protected override void OnRefreshVisionTools()
        {
            // Rebuilds the vision tool list for SelectedIarTreeItem before choosing a selection
            // from it.
            AddCroopingRegionsAndTools(SelectedIarTreeItem);
            // The last tool becomes selected; with an empty list nothing is selected.
            if (VisionTools.Any())
                VisionTools.Last().IsSelected = true;
        }

        /// <summary>
        /// Method executes when Delete from output message dropdown is clicked
        /// </summary>
        private void OnDeleteMessage()
        {
            // Unlike the input and channel delete handler, hardware-dependent elements are skipped
            // here with no message at all.
            var hardwareDependentElement = CurrentTreeItem as IHardwareDependentElement;
            if (hardwareDependentElement != null)
                return;

            var itemToDelete = CurrentTreeItem as IDomainObjectBase;

            // Image destinations, pass-through channels and diagnostic messages are deleted
            // through RemoveSelectedChannelCommand with a null argument, so itemToDelete itself is
            // never passed to that command.
            if (itemToDelete is IImagesDestinationType)
            {
                var messageBoxResult = WindowManager.Instance.ShowMessageBox(
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                    "PopupMessage.Are you sure you want to delete current item? All events related to this item will be deleted.", "Text"),
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Delete Item", "Text"),
                MessageBoxButton.YesNo, MessageBoxImage.Question);

                if (messageBoxResult != MessageBoxResult.Yes)
                    return;

                RemoveSelectedChannelCommand.Execute(null);
                // The selection moves to the first remaining image destination, or to null when
                // none are left.
                SetSelectedItemCommand.Execute(Task.ImagesDispatcher.ImagesDestination.FirstOrDefault());
            }
            else if (itemToDelete is IChannelsPassThroughType)
            {
                var messageBoxResult = WindowManager.Instance.ShowMessageBox(
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                    "PopupMessage.Are you sure you want to delete current item? All events related to this item will be deleted.", "Text"),
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Delete Item", "Text"),
                MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (messageBoxResult != MessageBoxResult.Yes)
                    return;

                RemoveSelectedChannelCommand.Execute(null);
                // Pass-through channels are output messages, so the selection falls back to the
                // first output message.
                SetSelectedItemCommand.Execute(Task.OutputDataFormat.OutputMessages.FirstOrDefault());
            }
            else if (itemToDelete is IDiagnosticMessageType)
            {
                var messageBoxResult = WindowManager.Instance.ShowMessageBox(
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                    "PopupMessage.Are you sure you want to delete current item? All events related to this item will be deleted.", "Text"),
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Delete Item", "Text"),
                MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (messageBoxResult != MessageBoxResult.Yes)
                    return;

                RemoveSelectedChannelCommand.Execute(null);
                // The selection falls back to the first remaining diagnostic message.
                SetSelectedItemCommand.Execute(Task.OutputDataFormat.DiagnosticMessages.FirstOrDefault());
            }
            else if ((itemToDelete is IChannel && CurrentJob.Tasks.First().Channels.DataformatChannelsSet.Contains((IChannel)itemToDelete) && Task.Channels.IsPossibleToRemove(itemToDelete)) || (itemToDelete is IFieldbus && CurrentJob.Tasks.First().Fieldbuses.AllFieldbuses.Contains(itemToDelete) && Task.Fieldbuses.IsPossibleToRemove(itemToDelete)))
            {
                // Data format channels and fieldbuses get here only when found in the first task
                // and accepted by IsPossibleToRemove; everything else falls to the refusal message
                // below.
                var messageBoxResult = WindowManager.Instance.ShowMessageBox(
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                    "PopupMessage.Are you sure you want to delete current item? All events related to this item will be deleted.", "Text"),
                WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Delete Item", "Text"),
                MessageBoxButton.YesNo, MessageBoxImage.Question);
                if (messageBoxResult != MessageBoxResult.Yes)
                    return;
                // Here all three removal commands run in sequence, while the input-side handler
                // uses Task.RemoveItem instead of RemoveSelectedChannelCommand.
                RemoveSelectedInputOrChannelCommand.Execute(itemToDelete);
                RemoveSelectedInputOrChannelOutputCanvasCommand.Execute(itemToDelete);
                RemoveSelectedChannelCommand.Execute(null);
                SetSelectedItemCommand.Execute(Task.Channels.DataformatChannelsSet.FirstOrDefault());
            }
            else
            {
                // Shown for hardware-independent items of other types and for channels or
                // fieldbuses that failed the checks above.
                WindowManager.Instance.ShowMessageBox(
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                        "PopupMessage.The selected element can't be deleted from current configuration.", "Text"),
                    WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                        "PopupMessage.Delete Item", "Text"), MessageBoxButton.OK, MessageBoxImage.Information);
            }

        }

        /// <summary>
        /// Method executes when new att group dropdown element is clicked
        /// </summary>
        private void OnAddAttGroup()
        {
            // When Task.AddAttGroup returns null the tree selection stays unchanged; otherwise the
            // new group becomes the current tree item.
            var addedAttGroup = Task.AddAttGroup();
            if (addedAttGroup != null)
            {
                CurrentTreeItem = addedAttGroup;
            }
        }

        /// <summary>
        /// Method executes when Iput tool is double clicked
        /// </summary>
        private void OnAddTool(KeyValuePair<string, string> tool)
        {
            // The pair's Value is passed first and its Key second; keep this order if the tool
            // list source changes.
            var ipt = Task.Att.GetImageProcessingTool(tool.Value, tool.Key);

            AddIpt(ipt);

        }

        /// <summary>
        /// Initialize filmstrip with image
        /// </summary>
        private void InitFilmstripImage()
        {
            // Runs only when the device holds offline images and AddNewImageCommand has been
            // bound; otherwise the filmstrip stays empty.
            if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.LastSetConfigurationOfflineImage.Count > 0 && AddNewImageCommand != null)
            {
                foreach (IImageAcquisitionRecipeBase iar in CurrentJob.Task.AttBase.Iars)
                {
                    MemoryStream ms;
                    // TryGetValue leaves ms null for recipes with no stored image, and those
                    // recipes are skipped.
                    WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.LastSetConfigurationOfflineImage.TryGetValue(iar.ParamId, out ms);
                    if (ms != null)
                    {
                        var imageSource = Utilities.ImagesUtilities.GetImageAsBitmapSource(ms);

                        // The last argument is true only when the device has a serial port
                        // connection.
                        IImageAndToolResult imageAndToolResult = CreateImageAndToolResults(iar.ParamId, null, null, imageSource, WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.AsSerialPortConnection != null);
                        AddNewImageCommand.Execute(imageAndToolResult);
                    }
                }
            }
        }

        /// <summary>
        /// Method for add tool in <see cref="TaskType.Att"/>
        /// </summary>
        /// <param name="ipt"><see cref="ImageProcessingToolType"/></param>
        private void AddIpt(IImageProcessingToolType ipt)
        {
            // In synchronized cluster mode, adding a non-filter tool while a slave is selected
            // only shows an information popup; the method still goes on to add the tool.
            if (Task.OperatingMode.GeneralSettings.ClusterOperatingMode == (int)EnumClusterOperatingMode.Synchronized)
            {
                if (SelectedClusterDevice is IIVSSlave || (SelectedClusterDevice is IIVSDevice && (SelectedClusterDevice as IIVSDevice).AsSlave != null))
                {
                    if (!ipt.IsFilter)
                    {
                        ShowPopupMessage(new PopupManagerClientPopupEventArgs { InformationId = "PopupMessage.AddToolToCluster", InformationLevel = PopupInformationLevels.Information });
                    }
                }
            }


            // A negative MaxNumberOfTools lets the tool's own MaxOccurs set the limit; e.g. -1
            // with MaxOccurs 5 gives 5, while an expander value of 10 gives 10.
            var maxNumber = JcmExpanderViewModel.MaxNumberOfTools < 0 ? ipt.MaxOccurs : JcmExpanderViewModel.MaxNumberOfTools;

            // At or above the limit a warning is shown and no tree item or vision tool is created.
            if (Task.Att.AbstractTaskTree.GetIptsCount(null) >= maxNumber)
            {
                ShowPopupMessage(new PopupManagerClientPopupEventArgs { InformationId = "PopupMessage.MaxOccurs", InformationLevel = PopupInformationLevels.Warning });
                return;
            }

            bool isToolAdded = false;

            // Null when the current tree item is not a tool, which sends control to the branch
            // that adds directly under SelectedIarTreeItem.
            var currentIptTreeItem = CurrentTreeItem as IImageProcessingToolTreeItemType;

            // With no SelectedIarTreeItem the method does nothing further and shows no message.
            if (SelectedIarTreeItem != null)
            {
                // The tree item is created before the task is asked to accept it, so a rejected
                // item is simply dropped.
                var newIptTreeItem = SelectedIarTreeItem.CreateIptTreeItem(ipt, -1);

                // VisionToolInstance is read right after this command runs, so the request has to
                // come first when the command is bound.
                if (VisionControlRequestNewToolCommand != null)
                {
                    VisionControlRequestNewToolCommand.Execute(ipt);
                }

                var visionToolInstance = VisionToolInstance;

                // The new vision tool is editable only when the job can be changed.
                visionToolInstance.IsEditable = CanChangeJob;
                visionToolInstance.IsMonitorView = UiSettingsViewModel.Current.IsMonitorSreen;

                #region child IPt add

                if (currentIptTreeItem != null)
                {
                    // The child path needs the current tool to accept the new one while the new
                    // one does not accept the current one; otherwise the new tool is added as a
                    // sibling.
                    if (currentIptTreeItem.CheckIsCompatible(newIptTreeItem, false) && !newIptTreeItem.CheckIsCompatible(currentIptTreeItem, false))
                    {
                        if (CurrentJob.Tasks.First().AddImageProcessingTool(newIptTreeItem, currentIptTreeItem))
                        {
                            isToolAdded = true;
                            // The parent link is set only when the task accepted the child, but
                            // AddVisionTool runs either way.
                            visionToolInstance.Parent = VisionTools.First(s => s.ImageProcessingTool == currentIptTreeItem.ImageProcessingTool);
                        }
                        AddVisionTool(visionToolInstance);
                    }
                    else
                    {
                        // A sibling of a top-level tool gets no parent vision tool; otherwise it
                        // takes the vision tool of the current tool's first parent.
                        if (!(((IAbstractTreeItem)currentIptTreeItem).ParentItems.First() is IIarTreeItemType))
                        {
                            visionToolInstance.Parent = VisionTools.First(s => s.ImageProcessingTool == ((IImageProcessingToolTreeItemType)currentIptTreeItem.ParentItems.First()).ImageProcessingTool);
                        }

                        AddVisionTool(visionToolInstance);

                        // Inserts the new tool under the current tool's first parent, positioned
                        // relative to the current tool.
                        if (CurrentJob.Tasks.First().AddImageProcessingTool(newIptTreeItem, currentIptTreeItem.ParentItems.First(), currentIptTreeItem)) // add sibling
                        {
                            isToolAdded = true;
                        }

                        // When a filter is added as a sibling, the existing tool's vision tool is
                        // re-parented under the new filter.
                        if (newIptTreeItem.ImageProcessingTool.SetupParameters.Item is ISetupParameterFilterType)
                        {
                            if (isToolAdded)
                            {
                                VisionTools.First(s => s.ImageProcessingTool.ParamId == currentIptTreeItem.ImageProcessingTool.ParamId).Parent = visionToolInstance;
                            }
                        }
                    }
                #endregion

                    if (isToolAdded)
                    {
                        // The first child is selected before the tool itself, so the new tool ends
                        // up as the selected item.
                        if (newIptTreeItem.ChildItems.Any())
                        {
                            SetSelectedItemCommand.Execute(newIptTreeItem.ChildItems.First());
                        }
                        SetSelectedItemCommand.Execute(newIptTreeItem);
                    }
                }
                else if (SelectedIarTreeItem.CheckIsCompatible(newIptTreeItem, false))
                {
                    // No tool is selected, so the new tool goes directly under SelectedIarTreeItem
                    // if that item accepts it.
                    AddVisionTool(visionToolInstance);
                    if (CurrentJob.Tasks.First().AddImageProcessingTool(newIptTreeItem, SelectedIarTreeItem))
                    {
                        isToolAdded = true;
                        SetSelectedItemCommand.Execute(newIptTreeItem);
                    }
                }
                else
                {
                    // This message is plain text and is not passed through the languages manager.
                    WindowManager.Instance.ShowMessageBox("Not supported child item or maximum number of childs exceeded");

                }
                // Every failure, including the incompatible case above, also shows the MaxOccurs
                // warning.
                if (!isToolAdded)
                {
                    ShowPopupMessage(new PopupManagerClientPopupEventArgs { InformationId = "PopupMessage.MaxOccurs", InformationLevel = PopupInformationLevels.Warning });
                }
            }

        }

        /// <summary>
        /// Method executes when Label dropdown is clicked
        /// </summary>
        private void OnAddLabel()
        {
            //if result analysis has only one collection item add Label event to it
            var selectedItem = Task.ResultAnalysis.MaxOccurs > 1 ? CurrentTreeItem : Task.ResultAnalysis.FirstOrDefault();
            // With MaxOccurs above 1 the label goes to the current tree item, otherwise to the
            // first analysis; only expression or match code collections accept a label.
            var selectedType = selectedItem as IResultAnalysisType;
            if (selectedType != null && (selectedType.CollectionType.Item is IResultExpressionDataType || selectedType.CollectionType.Item is IResultMatchCodeDataType))
                Task.AddLabel((IResultAnalysisType)selectedItem);
        }

        /// <summary>
        /// Method executes when Result analysis output message dropdown is clicked
        /// </summary>
        private void OnAddResultAnalisis(Type type)
        {
            // Nothing happens when the first analysis item already implements the requested type.
            // An empty collection always gets the new analysis.
            if (!Task.ResultAnalysis.Any() || Task.ResultAnalysis.First().CollectionType.Item.GetType().GetInterfaces().All(s => s != type))
            {
                // When the single allowed analysis already exists (MaxOccurs 1), its type is
                // changed in place instead of a second one being added, and the selection is
                // cleared and then set back to it.
                if (Task.ResultAnalysis.Any() && Task.ResultAnalysis.First().MaxOccurs == 1)
                {
                    Task.ChangeResultExpressionType(type);
                    SetSelectedItemCommand.Execute(null);
                    SetSelectedItemCommand.Execute(Task.ResultAnalysis.FirstOrDefault());
                }
                else
                    SetSelectedItemCommand.Execute(Task.AddResultAnalysis(type));
            }
        }

        /// <summary>
        /// Method executes when Delete from output message dropdown is clicked
        /// </summary>
        private void OnDeleteCollection()
        {
            // Only result analyses are removed; for any other current item the selection still
            // moves to the first analysis.
            if (CurrentTreeItem is IResultAnalysisType)
            {
                Task.RemoveResultAnalysis(CurrentTreeItem);
            }
            // The selection becomes null when no analysis remains.
            SetSelectedItemCommand.Execute(Task.ResultAnalysis.FirstOrDefault());
        }
        #endregion
    }
}
