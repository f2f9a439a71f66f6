/*
 * Event data giving a popup's information level and the identifier of its information.
 */
using System;
using Common.Enums;

namespace Common.PopupManager
{
    public class PopupManagerClientPopupEventArgs : EventArgs
    {
        public PopupInformationLevels InformationLevel{ get; set; }

        public string InformationId { get; set; }
    }
}
