namespace UIController.WindowsInterfaces
{
    /// <summary>
    /// The pack track calibration view (content of the main window); argument: the job.
    /// </summary>
    public interface IPackTrackView : IPlaceholderContentWindow
    {
    }
}
