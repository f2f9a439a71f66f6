/*
 * Backs a popup that shows the job's task tree and the current selection in it. The constructor
 * first removes gain-increasing options that the device hardware does not allow from every
 * image-area entry of the first task. It then exposes that task's tree and applies hard-coded
 * collection visibility, first by user type and then by device family. Save warns the user and
 * hands the editing info to the synchronization manager. Printing sends a tree view to the printer
 * helper and then forces garbage collection.
 */
using BaseInterfaces.Enums;
using Common.Interfaces.DomainObjects;
using GalaSoft.MvvmLight.CommandWpf;
using Managers;
using ApplicationDiagnostics;
using System;
using System.Windows.Controls;
using System.Windows.Input;
using UIController.Base;
using UIController.Helpers;
using UIController.ViewModels.Base;
using System.Linq;
using BaseInterfaces;
using System.Collections.Generic;
using Common.Interfaces.Device;

namespace UIController.ViewModels.Popups
{
    public class EscapeSequenceViewModel : IvsPopupViewModelBase
    {
        private const string HARDCODED_COLLECTIONS_VISIBILITY_FAMILY_NAME_M120 = "M120";
        private const string HARDCODED_COLLECTIONS_VISIBILITY_FAMILY_NAME_M210 = "M210";
        /// <summary>
        /// Checked against the sixth character of the device model name, and only when the family
        /// name contains the M210 value.
        /// </summary>
        private const char HARDCODED_COLLECTIONS_VISIBILITY_MODEL_NAME = '2';

        #region Declarations

        private IAbstractTaskTreeType _abstractTaskTree;

        /// <summary>
        /// Holds the raw selected tree node; the getter unwraps tool nodes.
        /// </summary>
        private object _currentTreeItem;

        private IDomainObjectEditingInfo<IJobBase> _jobInfo;

        #endregion

        #region Properties

        public IJobType Job { get; set; }

        public IAbstractTaskTreeType AbstractTaskTree
        {
            get { return _abstractTaskTree; }
            set
            {
                if (_abstractTaskTree != value)
                {
                    _abstractTaskTree = value;
                    RaisePropertyChanged("AbstractTaskTree");
                    // A change of tree also notifies "Task", so bindings to that name refresh
                    // together with the tree.
                    RaisePropertyChanged("Task");
                }
            }
        }

        public object CurrentTreeItem
        {
            get
            {
                // Tool tree items are unwrapped to their image processing tool, so bindings get
                // the tool itself; any other item is returned unchanged.
                if (_currentTreeItem is IImageProcessingToolTreeItemType)
                    return (_currentTreeItem as IImageProcessingToolTreeItemType).ImageProcessingTool;
                return _currentTreeItem;
            }
            set
            {
                if (_currentTreeItem != value)
                {
                    _currentTreeItem = value;
                    RaisePropertyChanged("CurrentTreeItem");
                }
            }
        }

        #endregion

        public EscapeSequenceViewModel(object jobInfo)
        {
            _jobInfo = jobInfo as IDomainObjectEditingInfo<IJobBase>;
            IJobType job = _jobInfo.DomainObject as IJobType;
            // The pruning edits the job in place and returns the same instance, so Job and the
            // editing info share the trimmed values.
            Job = RemoveUnallovedValues(job);
            // The popup's tree shows the job's recipes and their tools.
            AbstractTaskTree = Job.Tasks[0].Att.AbstractTaskTree;

            SaveCommand = new RelayCommand(ConfirmSettings);

            ApplyHardcodedVisibility();
        }

        #region Methods

        /// <summary>
        /// Visibility is set twice on the first task: first by the current user's type and then by
        /// device family. M210 is tested first; a family containing "M210" whose model's sixth
        /// character is not '2' falls through to the M120 test. Because of the short-circuit
        /// &amp;&amp;, ModelName is indexed only when the family contains "M210".
        /// </summary>
        void ApplyHardcodedVisibility()
        {
            // First() throws on a job with no tasks, so the null check below does not cover an
            // empty task list.
            var task = Job.Tasks.First();
            {
                if (task != null)
                {
                    // hardcoded visibility due to user type
                    task.SetHardcodedCollectionsVisibility(WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type);

                    // hardcoded visibility due to device
                     if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.FamilyName.Contains(HARDCODED_COLLECTIONS_VISIBILITY_FAMILY_NAME_M210) && 
                            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.ModelName[5] == HARDCODED_COLLECTIONS_VISIBILITY_MODEL_NAME)
                    {
                        task.SetHardcodedCollectionsDueToDeviceVisibility(HARDCODED_COLLECTIONS_VISIBILITY_FAMILY_NAME_M210);
                    }
                    else if (WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.FamilyName.Contains(HARDCODED_COLLECTIONS_VISIBILITY_FAMILY_NAME_M120))
                    {
                        task.SetHardcodedCollectionsDueToDeviceVisibility(HARDCODED_COLLECTIONS_VISIBILITY_FAMILY_NAME_M120);
                    }
                }
            }
        }

        private IJobType RemoveUnallovedValues(IJobType job)
        {
            var hardware = WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.UserDevice.HardwareInformation;
            
            // Only the first task's image-area entries are pruned.
            foreach (var iar in job.Tasks[0].Att.Iars)
            {
                // The key loop runs over a copy, so entries can be removed from the live
                // ItemsSource without changing the dictionary being enumerated. For example, with
                // keys {1, 2, 4} and allowed values {1, 2}, only key 4 is removed.
                var toRemove = new Dictionary<int, string>(iar.CroppingRegion.GainIncreasing.ItemsSource);
                foreach (var item in toRemove.Keys)
                {
                    if (!hardware.AllowedGainIncreasingValues.Contains(item))
                    {
                        iar.CroppingRegion.GainIncreasing.ItemsSource.Remove(item);
                    }
                }
            }

            return job;
        }

        public void ConfirmSettings()
        {
            // The warning is shown before the save; a failure then shows a second message, and the
            // exception details are dropped.
            WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ChangesWillBeAppliedToDeviceTemporaryConfiguration", "Text"), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"));
            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SetCurrentSynchronizationManagerJobCopy(_jobInfo);
            }
            catch (System.Exception)
            {
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ShortcutChangesCannotBeSaved", "Text"), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"));
            }
        }

        #endregion

        #region ICommands

        public ICommand CancelCommand { get; set; }

        public ICommand SaveCommand { get; set; }

        #endregion

        #region Print

        /// <summary>
        /// Any printing exception is reported as the "too many codes" message. The finally block
        /// drops the helper and runs a full collection, waits for pending finalizers, then collects
        /// again, so objects freed by finalizers are also reclaimed.
        /// </summary>
        public void PrintControl(TreeView treeView)
        {
            var printHelper = new Printer();
            try
            {
                printHelper.Print(treeView);
            }
            catch (Exception)
            {
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.TooManyCodesToPrint", "Text", "PopupMessage.TooManyCodesToPrint"), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"));
            }
            finally
            {
                printHelper = null;
                GC.Collect();
                GC.WaitForPendingFinalizers();
                GC.Collect();
            }
        }

        #endregion
    }
}
