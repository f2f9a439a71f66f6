/*
 * Job list dialog contract, with a settable DataContext for binding and modal show and close.
 */
namespace Common.Interfaces.DialogWindows
{
    public interface IJobListDialogWindow
    {
        object DataContext { get; set; }
        void Close();
        bool? ShowDialog();
    }
}
