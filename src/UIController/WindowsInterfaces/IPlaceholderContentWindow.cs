/*
 * Single-member contract: implementers provide RestoreUI, which takes no arguments and returns
 * nothing.
 */
namespace UIController.WindowsInterfaces
{
    public interface IPlaceholderContentWindow
    {
        void RestoreUI();
    }
}
