/*
 * Popup manager contract: Subscribe registers a popup client and reports the outcome as a bool.
 */
using Common.PopupManager;

namespace Common.Interfaces.Managers
{
    public interface IPopupManager
    {
        bool Subscribe(IPopupManagerClient client);
    }
}
