using System;

namespace UIController.ViewModels.Base
{
    /// <summary>
    /// Base of the popup view models: the popup window closes itself when the view model raises
    /// RequestClose, with the dialog result given.
    /// </summary>
    public class IvsPopupViewModelBase : IvsViewModelBase
    {
        public event Action<bool> RequestClose;

        /// <summary>
        /// Asks the popup showing this view model to close with the given dialog result.
        /// </summary>
        protected void ClosePopup(bool dialogResult = false)
        {
            var handler = RequestClose;
            if (handler != null)
            {
                handler(dialogResult);
            }
        }
    }
}
