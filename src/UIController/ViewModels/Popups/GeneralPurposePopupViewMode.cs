/*
 * Holds what a general-purpose popup shows: a title and a message given as translation ids, and a
 * set of buttons, each pairing a command with a translation id.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UIController.Helpers;
using UIController.ViewModels.Base;
using UIController.WindowsInterfaces;

namespace UIController.ViewModels.Popups
{
    public class GeneralPurposePopupViewMode : IvsPopupViewModelBase, IGeneralPurposePopupDialogWindow
    {

        #region Properties

        public string TitleTranslateId { get; set; }
        public string MessageTranslationID { get; set; }
        public IEnumerable<CommandAndTranslateId> Buttons { get; set; }

        #endregion

        #region IGeneralPurposePopupDialogWindow Interface

        public event Action CloseWindow;

        #endregion

    }

}
