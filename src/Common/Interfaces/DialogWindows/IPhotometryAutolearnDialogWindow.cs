/*
 * Photometry autolearn dialog contract, which only exposes a modal ShowDialog with a nullable
 * result.
 */
namespace Common.Interfaces.DialogWindows
{
    public interface IPhotometryAutolearnDialogWindow
    {
        bool? ShowDialog();
    }
}
