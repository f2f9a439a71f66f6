using System;
using System.Threading;
using System.Windows;
using Managers.Commands;

namespace UIController.UIControllerManagers
{
    /// <summary>
    /// Turns command execution changes into show or hide notifications for the shell busy overlay,
    /// with a short delay before showing.
    /// </summary>
    public class BusyManager
    {
        /// <summary>
        /// A command must run at least this long, 500 ms, before the overlay appears, so short
        /// commands cause no flicker.
        /// </summary>
        private const int TIME_FOR_BUSY_STATE_MS = 500;

        internal BusyManager(CommandsManager cm)
        {
            LastBusyManagerMessage = null;
            LastBusyManagerVisibility = Visibility.Collapsed;
            // We need to register to an event on the commands manager so we can trigger the busy overlay of the shell when the commands are executing.
            cm.CurrentExecutingCommandChanged += OnCurrentExecutingCommandChanged;
            // Created stopped; it is armed once per command start and never repeats.
            _busyTimer = new Timer(OnBusyTimerCallback, null, Timeout.Infinite, Timeout.Infinite);
        }

        private Visibility LastBusyManagerVisibility { get; set; }
        private string LastBusyManagerMessage { get; set; }

        public event Action<Visibility, string> BusyChanged;
        
        private readonly Timer _busyTimer;
        private bool _hideBusy;

        /// <summary>
        /// While true, listeners always receive Collapsed with an empty message, but the real state
        /// is still tracked. Clearing it replays the last tracked state.
        /// </summary>
        public bool HideBusy
        {
            get
            {
                lock (this)
                {
                    return _hideBusy;
                }
            }
            set
            {
                lock (this)
                {
                    _hideBusy = value;
                    if (value)
                    {
                        Utilities.DelegatesUtilities.InvokeSyncOnInvocationList(BusyChanged, Visibility.Collapsed, string.Empty);
                    }
                    else
                    {
                        Utilities.DelegatesUtilities.InvokeSyncOnInvocationList(BusyChanged, LastBusyManagerVisibility, LastBusyManagerMessage);
                    }
                }
            }
        }

        /// <summary>
        /// Runs on a timer thread once the delay has passed with a command still executing.
        /// </summary>
        private void OnBusyTimerCallback(object state)
        {
            lock (this)
            {
                // The command may have ended while this callback waited on the lock.
                if (LastBusyManagerMessage == null)
                {
                    return;
                }
                // Change the busy visibility to true.
                LastBusyManagerVisibility = Visibility.Visible;
                // Notify to outside world that the state of the busy overlay have been changed and have to be shown.
                OnBusyChanged(LastBusyManagerMessage, LastBusyManagerVisibility);
            }
        }

        private void OnCurrentExecutingCommandChanged(BaseCommand obj)
        {    
            lock (this)
            {
                // Obj == null means that there is not any command executing on the application.
                if (obj == null)
                {
                    // Stop the busy timer if the method is called because of the end of a command execution.
                    _busyTimer.Change(Timeout.Infinite, Timeout.Infinite);
                    // Change the last busy manager visibility to collapse.
                    LastBusyManagerVisibility = Visibility.Collapsed;
                    // Change the message of the busy manager to null.
                    LastBusyManagerMessage = null;
                    // Notify to outside world that the state of the busy overlay have been changed and have to be hide.
                    OnBusyChanged(LastBusyManagerMessage, LastBusyManagerVisibility);
                }
                // obj != null means that there is a command that start its execution.
                else
                {
                    // If the command specify about an execution message.
                    if (obj.GetExecutionMessage() != null)
                    {
                        // Change the message of the busy manager to the command custom message.
                        LastBusyManagerMessage = obj.GetExecutionMessage();
                    }
                    // If the command do not specify about an execution message.
                    else
                    {
                        // Change the message of the busy manager to the generic busy string in all the translations.
                        LastBusyManagerMessage = "ShellWindow.BusyContent";
                    }
                    // Start the busy timer.
                    _busyTimer.Change(TIME_FOR_BUSY_STATE_MS, Timeout.Infinite);
                }
            }
        }

        /// <summary>
        /// Every notification goes through here so the HideBusy mask applies to timer and command
        /// paths alike. Listeners are called while the caller holds the lock.
        /// </summary>
        private void OnBusyChanged(string message, Visibility visibility)
        {
            LastBusyManagerMessage = message;
            LastBusyManagerVisibility = visibility;
            if (HideBusy)
            {
                Utilities.DelegatesUtilities.InvokeSyncOnInvocationList(BusyChanged, Visibility.Collapsed, string.Empty);
            }
            else
            {
                Utilities.DelegatesUtilities.InvokeSyncOnInvocationList(BusyChanged, LastBusyManagerVisibility, LastBusyManagerMessage);
            }
        }
    }
}
