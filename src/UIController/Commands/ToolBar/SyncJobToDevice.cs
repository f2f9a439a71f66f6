/*
 * Toolbar command that sends the current job to the device through the synchronization manager,
 * enabled only while the manager reports that a full job needs sending. The constructor subscribes
 * to NeedSendFullJobChanged, each change caches the flag and re-raises CanExecuteChanged, and
 * concreteClassCustomDispose removes the same handler. Errors from synchronizing go to
 * DeviceSelectionHelper instead of propagating.
 */
namespace UIController.Commands.ToolBar
{
    using System;
    using GalaSoft.MvvmLight.CommandWpf;
    using Localization;
    using Managers;
    using UIController.Base;
    using UIController.Helpers;

    public class SyncJobToDevice : ConfigurationSessionCommand
    {
        #region Fields

        /// <summary>
        /// Starts false, so the command stays disabled until the manager raises its first change
        /// event.
        /// </summary>
        private bool _needSendFullJob;

        #endregion

        #region Constructor

        public SyncJobToDevice(Common.Interfaces.Device.IIVSDevice currentDevice) : base(currentDevice)
        {
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.NeedSendFullJobChanged += OnNeedSendFullJobChanged;
        }

        #endregion

        #region Private methods

        private void OnNeedSendFullJobChanged(bool b)
        {
            _needSendFullJob = b;
            fireCanExecuteChangedEvent();
        }

        #endregion

        #region Command methods

        protected override Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }

        protected override void customExecute(object parameter)
        {
            try
            {
                WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.SynchronizeJobToDevice();
                
            }
            catch (Exception ex)
            {
                DeviceSelectionHelper.ManageException(ex);
            }
        }

        protected override bool customCanExecute(object parameter)
        {
            // Both the base session checks and the cached flag must hold for the command to be
            // enabled.
            return base.customCanExecute(parameter) && _needSendFullJob;
        }

        protected override void concreteClassCustomDispose()
        {
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.NeedSendFullJobChanged -= OnNeedSendFullJobChanged;            
        }

        #endregion
    }
}
