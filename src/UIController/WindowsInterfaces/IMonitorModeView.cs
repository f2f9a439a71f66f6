namespace UIController.WindowsInterfaces
{
    /// <summary>
    /// The monitor view (content of the main window); arguments: index 1 holds the job.
    /// </summary>
    public interface IMonitorModeView : IPlaceholderContentWindow
    {
    }
}
