/*
 * Process-wide registry that maps popup information IDs, supplied by client objects, to message
 * translation IDs, and remembers the most recent popup for the UI to read. Subscribe attaches to a
 * client's PopupEvent and merges its ID dictionary. When the client raises that event,
 * client_PopupEvent looks up the ID, stores it as the last popup unless it is masked, and raises
 * Popup on a thread pool thread. Consumers call GetLast to read the stored translation ID and
 * level, MaskLast to silence that ID, and Reset to clear the stored popup. Subscribe, Unsubscribe,
 * GetLast, MaskLast and the event handler lock on the instance; Current and Reset do not.
 */
using System;
using System.Collections.Generic;
using Common.Enums;
using Common.Interfaces.Managers;
using Common.PopupManager;
using UIController.Base;

namespace UIController.UIControllerManagers.PopupManager
{
    public class PopupManager : IPopupManager
    {
        #region Privates
        /// <summary>
        /// Private so the instance comes only from Current. The empty last-popup fields are what
        /// GetLast and MaskLast read as nothing pending.
        /// </summary>
        private PopupManager()
        {
            _lastInformationID = string.Empty;
            _lastMessageTranslationID = string.Empty;
            _lastPopupInformationLevel = PopupInformationLevels.Error;
            _instance = null;
            _popupInformationIDsTranslationIDsDictionaries = new Dictionary<string, string>();
            _popupInformationIDsMasked = new List<string>();
        }
        #endregion

        #region Privates Field
        private string _lastInformationID;
        private PopupInformationLevels _lastPopupInformationLevel;
        private string _lastMessageTranslationID;

        /// <summary>
        /// Singleton instance.
        /// </summary>
        private static PopupManager _instance;

        /// <summary>
        /// Information ID to message translation ID, merged from all subscribed clients. When two
        /// clients share an ID, the first to subscribe keeps its translation ID.
        /// </summary>
        private IDictionary<string, string> _popupInformationIDsTranslationIDsDictionaries;

        /// <summary>
        /// IDs added by MaskLast. A popup with one of these IDs is logged but neither stored nor
        /// raised.
        /// </summary>
        private IList<string> _popupInformationIDsMasked;

        #endregion

        #region Public Properties

        /// <summary>
        /// Creates the single instance on first access and returns the same one afterwards.
        /// </summary>
        public static PopupManager Current
        {
            get { return _instance ?? (_instance = new PopupManager()); }
        } 

        #endregion

        #region Public Fields
        /// <summary>
        /// Carries no data. Handlers read the popup back through GetLast.
        /// </summary>
        public event EventHandler Popup;
        #endregion

        #region Public Methods

        public bool Subscribe(IPopupManagerClient client)
        {
            lock (this)
            {
                if (client == null)
                {
                    return false;
                }

                // Attaching here routes the client's popups into client_PopupEvent.
                client.PopupEvent += client_PopupEvent;
                IDictionary<string, string> dictionary = client.GetPopupInformationIDsTranslationIDsDictionary();
                if (dictionary == null)
                {
                    return false;
                }

                // A key that is already registered is skipped; later keys in the same client
                // dictionary are still registered.
                foreach (string informationID in dictionary.Keys)
                {
                    if (_popupInformationIDsTranslationIDsDictionaries.ContainsKey(informationID))
                    {
                        continue;
                    }
                    _popupInformationIDsTranslationIDsDictionaries.Add(informationID, dictionary[informationID]);
                }

                // Also true when some or all of the client's IDs were skipped as already
                // registered.
                return true;
            }
        }

        public bool Unsubscribe(IPopupManagerClient client)
        {
            lock (this)
            {
                if (client == null)
                {
                    return false;
                }

                // What gets removed is decided by the keys the client reports now, not by a record
                // of what Subscribe added for it.
                IDictionary<string, string> dictionary = client.GetPopupInformationIDsTranslationIDsDictionary();
                if (dictionary == null)
                {
                    return false;
                }

                bool allFound = true;
                foreach (string informationID in dictionary.Keys)
                {
                    // An unknown id is logged and skipped; the other ids are still removed, the
                    // event handler is detached, and false is returned at the end.
                    if (!_popupInformationIDsTranslationIDsDictionaries.ContainsKey(informationID))
                    {
                        WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Information id " + informationID + "not exists.");
                        allFound = false;
                        continue;
                    }

                    // The mask is dropped with the ID, so a later Subscribe of the same ID starts
                    // unmasked.
                    if (_popupInformationIDsMasked.Contains(informationID))
                    {
                        _popupInformationIDsMasked.Remove(informationID);
                    }

                    _popupInformationIDsTranslationIDsDictionaries.Remove(informationID);
                }

                client.PopupEvent -= client_PopupEvent;

                return allFound;
            }
        }

        public bool GetLast(out string lastMessageTranslationID, out PopupInformationLevels lastPopupInformationLevel)
        {
            lock (this)
            {
                // An empty string in either field means nothing is pending, as after construction
                // or Reset. The out values are then null and Error.
                if (_lastMessageTranslationID == string.Empty || _lastInformationID == string.Empty)
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Last popup message not exists.");
                    lastMessageTranslationID = null;
                    lastPopupInformationLevel = PopupInformationLevels.Error;
                    return false;
                }

                // Reading does not clear the stored popup; only Reset does, so repeated calls
                // return the same values.
                lastMessageTranslationID = _lastMessageTranslationID;
                lastPopupInformationLevel = _lastPopupInformationLevel;
                return true;
            }
        }

        public bool MaskLast()
        {
            lock (this)
            {
                if (_lastMessageTranslationID == string.Empty || _lastInformationID == string.Empty)
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Last popup message not exists.");
                    return false;
                }

                // Masks by information ID, so every later popup with this ID is dropped until it
                // is unsubscribed. The popup already stored stays readable.
                _popupInformationIDsMasked.Add(_lastInformationID);
                return true;
            }
        }

        /// <summary>
        /// After this, GetLast and MaskLast return false, and the next popup is no longer logged as
        /// unconsumed.
        /// </summary>
        public void Reset()
        {
            _lastInformationID = string.Empty;
            _lastMessageTranslationID = string.Empty;
            _lastPopupInformationLevel = PopupInformationLevels.Error;
        }
        #endregion

        #region Privates Methods
        private void client_PopupEvent(Object sender, PopupManagerClientPopupEventArgs args)
        {
            lock (this)
            {
                // A new popup arriving while the previous one is still stored is logged as
                // unconsumed, then replaces it below.
                if (_lastInformationID != string.Empty || _lastMessageTranslationID != string.Empty)
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Last popup message translation ID not consumed: " + _lastMessageTranslationID);
                }

                // Events whose sender is not an IPopupManagerClient are dropped after the log
                // above.
                IPopupManagerClient client = sender as IPopupManagerClient;

                if (client == null)
                {
                    return;
                }

                if (!_popupInformationIDsTranslationIDsDictionaries.ContainsKey(args.InformationId))
                {
                    WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Cannot find information id " + args.InformationId);
                    return;
                }

                string messageTranslationId = _popupInformationIDsTranslationIDsDictionaries[args.InformationId];
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Information, "Popup message translation ID: " + messageTranslationId);

                // A masked ID has already been logged with its translation ID, but it leaves the
                // stored popup unchanged and raises nothing.
                if (_popupInformationIDsMasked.Contains(args.InformationId))
                {
                    return;
                }

                _lastInformationID = args.InformationId;
                _lastMessageTranslationID = messageTranslationId;
                _lastPopupInformationLevel = args.InformationLevel;

                if (Popup != null)
                {
                    // The handler list is copied and then run on a thread pool thread, so the lock
                    // is released without waiting on handlers. A handler that throws is logged by
                    // message and stops the handlers after it in the list.
                    EventHandler popup = Popup;
                    System.Threading.ThreadPool.QueueUserWorkItem(state =>
                    {
                        try
                        {
                            popup(this, new EventArgs());
                        }
                        catch (Exception e)
                        {
                            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Popup handler failed: " + e.Message);
                        }
                    });
                }
            }
        }
        #endregion
    }
}
