/*
 * Popup client contract: maps popup information IDs to translation IDs and raises PopupEvent with
 * PopupManagerClientPopupEventArgs.
 */
using System;
using System.Collections.Generic;

namespace Common.PopupManager
{
    public interface IPopupManagerClient
    {
        IDictionary<string, string> GetPopupInformationIDsTranslationIDsDictionary();

        event EventHandler<PopupManagerClientPopupEventArgs> PopupEvent;
    }
}
