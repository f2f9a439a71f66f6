/*
 * Backs the network autoset progress popup. The constructor subscribes to the synchronization
 * manager's progress, end, aborted and device-shutdown events. Each handler queues its work on the
 * application dispatcher before it updates NetAutosetProgress or closes the popup. Finishing
 * closes the popup with true, while an abort or a device shutdown closes it with false.
 * NetAutosetAbort asks the manager to cancel. UnregisterHandlers removes all four subscriptions,
 * which otherwise keep this instance reachable from the manager.
 */
using System;
using BaseInterfaces;
using Common.Enums;
using UIController.Base;
using UIController.ViewModels.Base;
using Managers;
using System.Windows;
using System.Collections.Generic;

namespace UIController.ViewModels.Popups
{
    public class NetworkAutosetWindowViewModel : IvsPopupViewModelBase
    {
        private int _progress;
        private bool _isCancelEnabled;

        public NetworkAutosetWindowViewModel()
        {
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.NetAutosetProgress += Current_NetAutosetProgress;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.NetAutosetEnd += OnNetAutosetEnd;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.NetAutosetAborted += OnNetAutosetAborted;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DeviceShutdownEvent += OnDeviceShutdownEvent;
            IsCancelEnabled = true;
        }

        private void OnDeviceShutdownEvent(ShutdownInformation sdi)
        {
            // Closing is queued on the dispatcher rather than done on the thread that raised the
            // event.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ClosePopup(false);
            }));
        }

        private void OnNetAutosetAborted()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ClosePopup(false);
            }));
            // The warning is requested at once, while the queued close runs when the dispatcher
            // reaches it.
            ShowPopupMessage("PopupMessage.NetAutosetAborted", PopupInformationLevels.Warning);
        }

        private void OnNetAutosetEnd()
        {
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ClosePopup(true);
            }));
        }

        private void OnNetAutosetError()
        {
            // Shows the translated error first, then queues closing with false.
            WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(
                "PopupMessage.NetAutosetError", "Text", ""));
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                ClosePopup(false);
            }));
        }

        private void Current_NetAutosetProgress(int obj)
        {
            // The value is set on the dispatcher, so the change notification reaches the bound
            // view on the UI thread.
            Application.Current.Dispatcher.BeginInvoke(new Action(() =>
            {
                NetAutosetProgress = obj;
            }));
        }

        public int NetAutosetProgress
        {
            get
            {
                return _progress;
            }
            set
            {
                _progress = value;
                RaisePropertyChanged("NetAutosetProgress");
            }
        }

        /// <summary>
        /// The delegate's BeginInvoke runs the abort request on a thread-pool thread, so the popup
        /// closes with true right away without waiting. If the manager refuses the abort, a message
        /// box and an error log entry follow later.
        /// </summary>
        public void NetAutosetAbort()
        {
            new Action(() =>
            {
                if (!WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.AbortNetAutoset())
                {
                    WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.NetAutosetError", "Text", ""));
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Cannot abort net autoset.");
                }
            }).BeginInvoke(null, null);
            ClosePopup(true);
        }

        /// <summary>
        /// The constructor sets this to true, and nothing in this class sets it to false.
        /// </summary>
        public bool IsCancelEnabled
        {
            get
            {
                return _isCancelEnabled;
            }
            set
            {
                _isCancelEnabled = value;
                RaisePropertyChanged("IsCancelEnabled");
            }
        }


        public void UnregisterHandlers()
        {
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.NetAutosetProgress -= Current_NetAutosetProgress;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.NetAutosetEnd -= OnNetAutosetEnd;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.NetAutosetAborted -= OnNetAutosetAborted;
            WindowManager.Instance.UIControllerComponent.Managers.SynchronizationManager.DeviceShutdownEvent -= OnDeviceShutdownEvent;
        }

        /// <summary>
        /// Maps the message ID used in OnNetAutosetAborted to an identical translation key.
        /// </summary>
        public override IDictionary<string, string> GetPopupInformationIDsTranslationIDsDictionary()
        {
            return new Dictionary<string, string> { 
                {"PopupMessage.NetAutosetAborted", "PopupMessage.NetAutosetAborted"}
            };
        }
    }


}
