/*
 * Backs a popup that exposes the custom type of the first task in the job being edited and, when
 * the user saves, warns that changes go to the device's temporary configuration and then passes
 * the editing info to the synchronization manager as its current job copy.
 */
using System;
using System.Windows;
using System.Windows.Input;
using BaseInterfaces;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using GalaSoft.MvvmLight.CommandWpf;
using Managers;
using ApplicationDiagnostics;
using UIController.Base;
using UIController.Helpers;
using UIController.ViewModels.Base;

namespace UIController.ViewModels.Popups
{
    public class CustomParametersViewModel : IvsPopupViewModelBase
    {
        #region Declarations

        IDomainObjectEditingInfo<IJobBase> _jobInfo;

        #endregion

        #region Properties

        public ICustomType CustomType { get; set; }

        #endregion

        public CustomParametersViewModel(object jobInfo)
        {
            // The constructor needs an IDomainObjectEditingInfo<IJobBase> whose DomainObject is an
            // IJobType with at least one task, since both casts are dereferenced with no null
            // check.
            _jobInfo = jobInfo as IDomainObjectEditingInfo<IJobBase>;

            IJobType job = _jobInfo.DomainObject as IJobType;

            SaveCommand = new RelayCommand(ConfirmSettings);
            CustomType = job.Tasks[0].CustomType;
        }

        #region Methods

        public void ConfirmSettings()
        {
            // The warning is shown before the save is attempted, so the user sees it even when the
            // save then fails.
            WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ChangesWillBeAppliedToDeviceTemporaryConfiguration", "Text"), WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.Attention", "Text"));                
            try
            {
                 WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SetCurrentSynchronizationManagerJobCopy(_jobInfo);
            }
            catch (Exception ex)
            {
                // Failures are not rethrown; the helper decides how to report them.
                DeviceSelectionHelper.ManageException(ex);
            }
        }

        #endregion

        #region ICommands

        public ICommand CancelCommand { get; set; }

        public ICommand SaveCommand { get; set; }

        #endregion
    }
}
