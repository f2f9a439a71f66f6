/*
 * A single shared view model runs a two-step code autolearn dialog: a first step while learning
 * progresses and a second step where the user chooses how the found codes are kept. Its private
 * constructor, reached through Current, subscribes to the synchronization manager's progress,
 * next, end, abort and shutdown events. Progress events record the IAR parameter id and task,
 * which rebuilds FoundTools and sets which buttons are enabled. Stop, Next and OK send requests
 * back to the manager. Before OK sends the chosen EndMode, OnEndPressed checks the tool counts
 * against the tool limits to decide which end modes stay available.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Collections.ObjectModel;
using System.Windows.Input;
using System.Windows;
using ApplicationDiagnostics;

using GalaSoft.MvvmLight.CommandWpf;
using UIController.Base;
using Managers.DeviceCommunicationInterface.Base;
using Common.Interfaces.DomainObjects;
using UIController.ViewModels.Base;
using Managers;
using Common.Enums;
using System.Windows.Threading;
using UIController.ViewModels.JobConfigurationMode.UserControls;
using UIController.UIControllerManagers.PopupManager;
using Common.Helpers;
using Common;
using BaseInterfaces;

namespace UIController.ViewModels.CodeAutolearn
{
    public class CodeAutolearnDialogWindowViewModel : IvsPopupViewModelBase
    {
        #region Constants

        /// <summary>
        /// Names passed to RaisePropertyChanged by the three button-enabled setters, so they must
        /// match those property names.
        /// </summary>
        private const string IsStopButtonEnabledPropertyName = "IsStopButtonEnabled";
        private const string IsContinueButtonEnabledPropertyName = "IsContinueButtonEnabled";
        private const string IsFinishButtonEnabledPropertyName = "IsFinishButtonEnabled";

        /// <summary>
        /// Translation keys for the tip parts that CreateTipMessage joins according to which
        /// buttons are enabled.
        /// </summary>
        private const string STOP_BUTTON_TIP = "CodeAutolearn.CancelTip";
        private const string CONTINUE_BUTTON_TIP = "CodeAutolearn.ContinueTip";
        private const string FINISH_BUTTON_TIP = "CodeAutolearn.FinishTip";
        #endregion

        #region RelayCommands

        public ICommand NextCommand
        {
            // Created on first access; runs NextCommandExecuted, which asks the manager to
            // advance.
            get { return _nextCommand ?? (_nextCommand = new RelayCommand(NextCommandExecuted)); }
        }

        public ICommand StopCommand
        {
            // Its can-execute check always returns true, so enabling the button depends only on
            // IsStopButtonEnabled.
            get { return _stopCommand ?? (_stopCommand = new RelayCommand(StopCommandExecuted, StopCommandCanExecuted)); }
        }

        #endregion

        #region Properties

        public ICommand EndCommand
        {
            // Leads to OnEndPressed, which shows the second step and limits the end modes.
            get { return _endCommand ?? (_endCommand = new RelayCommand(OnEndPressed)); }
        }

        public bool IsSecondStepVisible
        {
            get { return _isSecondStepVisible; }
            // Only a true value hides the other step, and the other setter then receives false,
            // which stops the chain. For example, IsFirstStepVisible = true sets
            // IsSecondStepVisible to false, then raises both notifications.
            set
            {
                _isSecondStepVisible = value;
                if (value == true)
                {
                    IsFirstStepVisible = false;
                }
                RaisePropertyChanged("IsSecondStepVisible");
            }
        }

        public bool IsFirstStepVisible
        {
            get { return _isFirstStepVisible; }
            // Same rule as IsSecondStepVisible: setting false leaves the other step as it is.
            set
            {
                _isFirstStepVisible = value;
                if (value == true)
                {
                    IsSecondStepVisible = false;
                }
                RaisePropertyChanged("IsFirstStepVisible");
            }
        }

        public bool AreCodesVisible 
        {
            get
            {
                return _areCodesVisible;
            }
            set
            {
                _areCodesVisible = value;
                RaisePropertyChanged("AreCodesVisible");
            }
        }

        public ICommand OkButtonCommand
        {
            get { return _okButtonCommand ?? (_okButtonCommand = new RelayCommand(OnOkPressed)); }
        }

        public string TipMessage
        {
            get
            {
                return _tipMessage;
            }
            set
            {
                _tipMessage = value;
                RaisePropertyChanged("TipMessage");
            }
        }

        public bool IsStopButtonEnabled
        {
            get { return _isStopButtonEnabled; }
            // Each button-enabled setter rebuilds TipMessage before notifying, so the tip always
            // matches the current three flags, including the partial states set one after another
            // in ResetView.
            set
            {
                _isStopButtonEnabled = value;
                CreateTipMessage();
                base.RaisePropertyChanged(IsStopButtonEnabledPropertyName);
            }
        }

        public bool IsContinueButtonEnabled
        {
            get { return _isContinueButtonEnabled; }
            set
            {
                _isContinueButtonEnabled = value;
                CreateTipMessage();
                base.RaisePropertyChanged(IsContinueButtonEnabledPropertyName);
            }
        }

        public bool IsFinishButtonEnabled
        {
            get { return _isFinishButtonEnabled; }
            set
            {
                _isFinishButtonEnabled = value;
                CreateTipMessage();
                base.RaisePropertyChanged(IsFinishButtonEnabledPropertyName);
            }
        }

        public bool IsAddChecked
        {
            get
            {
                return _isAddChecked;
            }

            // Setting true selects the Add end mode. Setting false leaves EndMode unchanged, so
            // EndMode follows whichever of the three checks was last set to true.
            set
            {
                _isAddChecked = value;
                if (value == true)
                {
                    EndMode = enumCodeAutolearnEndModes.Add;
                }
                RaisePropertyChanged("IsAddChecked");
            }
        }

        public bool IsReplaceChecked
        {
            get
            {
                return _isReplaceChecked;
            }

            set
            {
                _isReplaceChecked = value;
                if (value == true)
                {
                    EndMode = enumCodeAutolearnEndModes.Replace;
                }
                RaisePropertyChanged("IsReplaceChecked");
            }
        }

        public bool IsDiscardChecked
        {
            get
            {
                return _isDiscardChecked;
            }

            set
            {
                _isDiscardChecked = value;
                if (value == true)
                {
                    EndMode = enumCodeAutolearnEndModes.Discard;
                }
                RaisePropertyChanged("IsDiscardChecked");
            }
        }

        /// <summary>
        /// Value sent to CodeAutolearnEnd when OK is pressed.
        /// </summary>
        public enumCodeAutolearnEndModes EndMode
        {
            get
            {
                return _endMode;
            }
            set
            {
                _endMode = value;
                RaisePropertyChanged("EndMode");
            }
        }

        #endregion

        #region Constructors
        /// <summary>
        /// Private, so the only instance comes from Current. FoundTools must exist before
        /// ResetView, which clears it. A failed popup subscription is only logged, and construction
        /// goes on.
        /// </summary>
        private CodeAutolearnDialogWindowViewModel()
        {
            FoundTools = new ObservableCollection<IImageProcessingToolType>();

            if (!PopupManager.Current.Subscribe(this))
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, "Cannot subscribe popup manager client.");
            }

            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CodeAutolearnProgressEvent += OnCodeAutolearnProgress;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CodeAutolearnNextEvent += OnCodeAutolearnNext;

            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CodeAutolearnEnds += OnCodeAutolearnEndEvent;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CodeAutoLearnAborted += OnCodeAutolearnAborted;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DeviceShutdownEvent += OnDeviceShutdownEvent;

            // Starts with the dialog closed and in the first step until autolearn runs.
            ClosePopup(false);

            ResetView();
        }

        private void OnDeviceShutdownEvent(ShutdownInformation sdi)
        {
            // The close is queued on the UI dispatcher because the event may arrive on another
            // thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate
            {
                ClosePopup(false);
            }));
        }

        private void OnCodeAutolearnAborted()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(delegate
            {
                ClosePopup(false);
            }));
            // The warning is requested at once and does not wait for the queued close to run.
            ShowPopupMessage("PopupMessage.CodeAutolearnAborted",
                PopupInformationLevels.Warning);
        }
    
        private void OnCodeAutolearnEndEvent(bool result)
        {
            // A true result needs nothing here. Only a run with no results closes the dialog and
            // warns the user.
            if (result == false)
            {
                Application.Current.Dispatcher.BeginInvoke(new Action(delegate
                {
                    ClosePopup(false);
                }));
                ShowPopupMessage("PopupMessage.CodeAutolearnNoResultsFound",
                PopupInformationLevels.Warning);
            }
        }
        
        /// <summary>
        /// Returns to the first step with Add selected, both radio buttons enabled, only Stop
        /// enabled, codes hidden and the found list emptied.
        /// </summary>
        public void ResetView()
        {
            EndMode = enumCodeAutolearnEndModes.Add;
            IsFirstStepVisible = true;

            IsAddRadioButtonEnabled = true;
            IsReplaceRadioButtonEnabled = true;

            IsAddChecked = true;

            IsStopButtonEnabled = true;
            IsContinueButtonEnabled = false;
            IsFinishButtonEnabled = false;

            AreCodesVisible = false;

            FoundTools.Clear();
        }

        /// <summary>
        /// Reads Task, which only OnCodeAutolearnProgress assigns, so the limits come from the
        /// latest progress event. The per-IAR limit is UserMaxOccurs for the current user type, and
        /// the overall limit is that or MaxNumberOfTools.
        /// </summary>
        private void OnEndPressed()
        {
            IsSecondStepVisible = true;
            
            // set valid radiobutton
            int iarMaxOccurs;
            if (JcmExpanderViewModel.MaxNumberOfTools == -1)
            {   // HMI admin selected.
                iarMaxOccurs = Task.Att.CurrentIarTools.UserMaxOccurs[WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type];
            }
            else
            {   // Supervisor selected.
                iarMaxOccurs = JcmExpanderViewModel.MaxNumberOfTools;
            }

            // set number of codes/tools that should be replaced
            if ((CurrentIarToolsCount + FoundTools.Count) > Task.Att.CurrentIarTools.UserMaxOccurs[WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type]
                 || (AllIarToolsCount + FoundTools.Count) > iarMaxOccurs)
            {
                // Add would push the current IAR or the whole task past a limit. Example: per-IAR
                // 5, overall 5, current 3, all 3, found 3 gives 3 + 3 = 6 > 5, so Add is disabled
                // and EndMode becomes Discard.
                IsDiscardChecked = true;
                IsAddRadioButtonEnabled = false;
            }

            // Replace drops the current IAR's tools, so only the found count and the tools outside
            // this IAR count. In the same example, 3 ≤ 5 and 3 - 3 + 3 = 3 ≤ 5, so Replace stays
            // enabled.
            if (FoundTools.Count > Task.Att.CurrentIarTools.UserMaxOccurs[WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type]
                || ((AllIarToolsCount - CurrentIarToolsCount + FoundTools.Count) > iarMaxOccurs))
            {
                IsDiscardChecked = true;
                IsReplaceRadioButtonEnabled = false;
            }
        }

        public bool IsAddRadioButtonEnabled
        {
            get
            {
                return _isAddRadioButtonEnabled;
            }
            set
            {
                _isAddRadioButtonEnabled = value;
                RaisePropertyChanged("IsAddRadioButtonEnabled");
            }
        }

        public bool IsReplaceRadioButtonEnabled
        {
            get
            {
                return _isReplaceRadioButtonEnabled;
            }
            set
            {
                _isReplaceRadioButtonEnabled = value;
                RaisePropertyChanged("IsReplaceRadioButtonEnabled");
            }
        }
        #endregion

        #region RelayCommands handlers
        /// <summary>
        /// A failed end request is logged and reported, but the popup still closes and the view
        /// returns to the first step.
        /// </summary>
        private void OnOkPressed()
        {
            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CodeAutolearnEnd(EndMode);
            }
            catch (Exception ex)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, ex.ToString());
                ShowPopupMessage("CodeAutolearn.EndAutolearnFailed", PopupInformationLevels.Error);
            }

            ClosePopup(true);
            IsFirstStepVisible = true;
        }

        /// <summary>
        /// There are three outcomes: failure or an exception shows an error and closes; success
        /// with readyToEndAutolearn moves to the second step and keeps the dialog open; any other
        /// success just closes.
        /// </summary>
        private void StopCommandExecuted()
        {
            try
            {
                bool readyToEndAutolearn;
                // readyToEndAutolearn is read only when the call returns true.
                if (!WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CodeAutolearnStop(out readyToEndAutolearn))
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error,
                        "CodeAutolearnManager.CodeAutolearnStop failed!");
                    // display failed information
                    ShowPopupMessage("CodeAutolearn.StopAutolearnFailed",
                        PopupInformationLevels.Error);
                }
                else if (readyToEndAutolearn)
                {
                    OnEndPressed();
                    return;
                }
            }
            catch (Exception)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error,
                    "CodeAutolearnManager.CodeAutolearnStop failed!");
                // display failed information
                ShowPopupMessage("CodeAutolearn.StopAutolearnFailed", 
                    PopupInformationLevels.Error);
            }

            // Reached after failure or after a stop that is not ready to end, but not after
            // OnEndPressed.
            ClosePopup(false);
        }

        private bool StopCommandCanExecuted()
        {
            return true;
        }

        /// <summary>
        /// Button states are not changed here. OnCodeAutolearnNext resets them when the manager
        /// raises its next event.
        /// </summary>
        private void NextCommandExecuted()
        {
            if (!WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.CodeAutolearnNext())
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error, 
                    "CodeAutolearnManager.CodeAutolearnNext failed!");
                // display failed information
                ShowPopupMessage("CodeAutolearn.NextAutolearnFailed",
                    PopupInformationLevels.Error);
            }
        }
        #endregion

        #region Fields
        private bool _isReplaceRadioButtonEnabled;
        private bool _isStopButtonEnabled;
        private bool _isContinueButtonEnabled;
        private bool _isFinishButtonEnabled;

        private string _tipMessage;

        private bool _areCodesVisible;

        /// <summary>
        /// Set only through the Task property, whose setter rebuilds FoundTools.
        /// </summary>
        private ITaskType _task;

        private ObservableCollection<IImageProcessingToolType> _foundTools;

        private string _processingModeLabel;
        private IGeneralAttSettingsType _generalAttSettings;

        /// <summary>
        /// The single instance created by Current.
        /// </summary>
        private static CodeAutolearnDialogWindowViewModel _instance;

        /// <summary>
        /// IAR parameter id from the latest progress event, used to choose the tree item in
        /// ExtractFoundTools and the current IAR.
        /// </summary>
        int _iarParamId;
        private ICommand _endCommand;
        private bool _isSecondStepVisible;
        private bool _isFirstStepVisible;
        private ICommand _okButtonCommand;
        private enumCodeAutolearnEndModes _endMode;
        private ICommand _stopCommand;
        private ICommand _nextCommand;
        private bool _isDiscardChecked;
        private bool _isReplaceChecked;
        private bool _isAddChecked;
        private bool _isAddRadioButtonEnabled;
        #endregion

        #region Properties

        /// <summary>
        /// Each enabled button adds its translated tip, and the continue and finish parts are
        /// prefixed by a space. With Stop disabled and the other two enabled, the tip starts with a
        /// space before the continue text.
        /// </summary>
        private void CreateTipMessage()
        {
            var tip = new StringBuilder();
            tip.Append(IsStopButtonEnabled ? WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(STOP_BUTTON_TIP, "Text") : string.Empty);
            tip.Append(IsContinueButtonEnabled ? " " + WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(CONTINUE_BUTTON_TIP, "Text") : string.Empty);
            tip.Append(IsFinishButtonEnabled ? " " + WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(FINISH_BUTTON_TIP, "Text") : string.Empty);
            TipMessage = tip.ToString();
        }

        public string ProcessingModeLabel
        {
            get
            {
                return _processingModeLabel;
            }
            set
            {
                _processingModeLabel = value;
                RaisePropertyChanged("ProcessingModeLabel");
            }
        }

        public IGeneralAttSettingsType GeneralAttSettings
        {
            get
            {
                return _generalAttSettings;
            }
            set
            {
                _generalAttSettings = value;
                RaisePropertyChanged("GeneralAttSettings");
            }
        }

        /// <summary>
        /// The instance is created on first access, so the event subscriptions and ResetView happen
        /// then.
        /// </summary>
        public static CodeAutolearnDialogWindowViewModel Current
        {
            get { return _instance ?? (_instance = new CodeAutolearnDialogWindowViewModel()); }
        }

        #region Found tools

        private ITaskType Task
        {
            get
            {
                return _task;
            }
            // Assigning Task rebuilds FoundTools at once, so _iarParamId must already hold the new
            // id.
            set
            {
                _task = value;
                ExtractFoundTools();
            }
        }

        public ObservableCollection<IImageProcessingToolType> FoundTools
        {
            get
            {
                return _foundTools;
            }
            set
            {
                _foundTools = value;
                RaisePropertyChanged("FoundTools");
            }
        }

        /// <summary>
        /// Neither count is assigned in this class. The limit checks use AllIarToolsCount -
        /// CurrentIarToolsCount as the tool count outside the current IAR.
        /// </summary>
        public int CurrentIarToolsCount { get; set; }
        public int AllIarToolsCount { get; set; }

        /// <summary>
        /// If no IAR tree item has the recorded parameter id, FoundTools keeps its previous
        /// contents.
        /// </summary>
        private void ExtractFoundTools()
        {
            var item = Task.Att.AbstractTaskTree.IarTreeItems.FirstOrDefault(s => s.ImageAcquisitionRecipe.ParamId == _iarParamId);
            if (item != null)
            {
                FoundTools.Clear();
                foreach (IImageProcessingToolTreeItemType child in item.ChildItems)
                {
                    AddChildBranchItems(child);
                }
            }
        }
        /// <summary>
        /// Adds descendants before the node itself. For child A with sub-item B, which has sub-item
        /// C, the order is C, B, A.
        /// </summary>
        private void AddChildBranchItems(IImageProcessingToolTreeItemType child)
        {
            foreach (IImageProcessingToolTreeItemType subChild in child.ChildItems)
            {
                AddChildBranchItems(subChild);
            }
            FoundTools.Add(child.ImageProcessingTool);
        }
        #endregion

        #endregion

        /// <summary>
        /// Sets _iarParamId before Task because the Task setter reads it to rebuild FoundTools.
        /// </summary>
        private void OnCodeAutolearnProgress(int iarParamId, int percent, IJobBase progressJob)
        {
            _iarParamId = iarParamId;

            AreCodesVisible = true;
            IsStopButtonEnabled = false;
            Task = progressJob.Task as ITaskType;

            // CurrentIarTreeItem is set to the IAR item that matches _iarParamId (or the first IAR
            // item when none matches), so CurrentIarTools refers to that item when the limits below are read.
            Task.Att.CurrentIarTreeItem = Task.Att.AbstractTaskTree.IarTreeItems.FirstOrDefault(s => s.ImageAcquisitionRecipe.ParamId == _iarParamId)
                ?? Task.Att.AbstractTaskTree.IarTreeItems.FirstOrDefault();
            // maxOccurs is the overall limit here, chosen the same way as iarMaxOccurs in
            // OnEndPressed. In this method iarMaxOccurs is the per-IAR limit.
            int maxOccurs;
            if (JcmExpanderViewModel.MaxNumberOfTools == -1)
            {   // HMI admin selected.
                maxOccurs = Task.Att.CurrentIarTools.UserMaxOccurs[WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type];
            }
            else
            {   // Supervisor selected.
                maxOccurs = JcmExpanderViewModel.MaxNumberOfTools;
            }

            int iarMaxOccurs = Task.Att.CurrentIarTools.UserMaxOccurs[WindowManager.Instance.UIControllerComponent.Managers.UserManager.CurrentUser.Type];
            int allIarCount = AllIarToolsCount - CurrentIarToolsCount;

            // Continue needs an unfinished run and room under both limits. Example: percent 40,
            // per-IAR 5, overall 8, found 2, all 6, current 3 gives allIarCount 3, 2 < 5 and 2 + 3
            // = 5 < 8, so Continue is enabled. With 5 found it is disabled.
            IsContinueButtonEnabled = (percent != 100 && FoundTools.Count < iarMaxOccurs && (FoundTools.Count + allIarCount) < maxOccurs);
            // Finish is enabled on every progress event, while Stop was disabled above.
            IsFinishButtonEnabled = true;
        }

        /// <summary>
        /// Restores the running button state: only Stop enabled, as in ResetView.
        /// </summary>
        private void OnCodeAutolearnNext()
        {
            IsStopButtonEnabled = true;
            IsContinueButtonEnabled = false;
            IsFinishButtonEnabled = false;
        }

        /// <summary>
        /// Each popup id maps to the identical translation key. The list covers every message key
        /// passed to ShowPopupMessage in this class.
        /// </summary>
        public override IDictionary<string, string> GetPopupInformationIDsTranslationIDsDictionary()
        {
            return new Dictionary<string, string>
                {
                    {"CodeAutolearn.StartAutolearnFailed", "CodeAutolearn.StartAutolearnFailed"},
                    {"CodeAutolearn.StopAutolearnFailed", "CodeAutolearn.StopAutolearnFailed"},
                    {"CodeAutolearn.EndAutolearnFailed", "CodeAutolearn.EndAutolearnFailed"},
                    {"CodeAutolearn.NextAutolearnFailed", "CodeAutolearn.NextAutolearnFailed"},
                    {"PopupMessage.CodeAutolearnNoResultsFound", "PopupMessage.CodeAutolearnNoResultsFound"},
                    {"PopupMessage.CodeAutolearnAborted", "PopupMessage.CodeAutolearnAborted"}
                };
        }
    }
}
