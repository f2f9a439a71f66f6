/*
 * Contract for the code autolearn dialog: it can be shown modally or closed.
 */
namespace Common.Interfaces.DialogWindows
{
    public interface ICodeAutolearnDialogWindow
    {
        void Close();
        bool? ShowDialog();
    }
}
