/*
 * A popup that confirms job settings before they are applied. The job and its first task are
 * exposed for binding, and on OK a notice is shown, then the editing info is handed to the
 * synchronization manager and the popup closes.
 */
using System.Windows;
using System.Windows.Input;
using Common.Interfaces.DomainObjects;
using GalaSoft.MvvmLight.CommandWpf;
using UIController.Base;
using UIController.Helpers;
using UIController.ViewModels.Base;
using BaseInterfaces;
using Managers;

namespace UIController.ViewModels.Popups
{
    public class JobSettingsViewViewModel : IvsPopupViewModelBase
    {
        private ICommand _okCommand;
        private IDomainObjectEditingInfo<IJobBase> _jobInfo;

        /// <summary>
        /// The argument must be an IDomainObjectEditingInfo&lt;IJobBase&gt; whose DomainObject is
        /// an IJobType. Otherwise the cast gives null and the next member access throws.
        /// </summary>
        public JobSettingsViewViewModel(object jobInfo)
        {
            _jobInfo = jobInfo as IDomainObjectEditingInfo<IJobBase>;
            Job = (jobInfo as IDomainObjectEditingInfo<IJobBase>).DomainObject as IJobType;
            Task = Job.Tasks[0];
        }

        public ICommand OkCommand
        {
            get { return _okCommand ?? (_okCommand = new RelayCommand(ConfirmSettings)); }
        }

        public ITaskType Task { get; private set; }

        public IJobType Job { get; private set; }

        public void ConfirmSettings()
        {
            // The notice is modal and shown before applying, so the change only happens after the
            // user dismisses it.
            WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ChangesWillBeAppliedToDeviceTemporaryConfiguration", "Text"), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"), MessageBoxButton.OK);

            try
            {
                // The whole editing info, not just Job, is passed on.
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SetCurrentSynchronizationManagerJobCopy(_jobInfo);
                // Applied: the popup closes, as the other settings popups do on OK; a failure
                // leaves it open.
                ClosePopup(true);
            }
            catch (System.Exception exception)
            {
                // On failure the exception goes to DeviceSelectionHelper and the popup stays open.
                DeviceSelectionHelper.ManageException(exception);
            }
        }
    }
}
