namespace UIController.WindowsInterfaces
{
    /// <summary>
    /// The job configuration view (content of the main window); arguments: the view mode (int), the synchronization information and, at index 4, whether the job is new.
    /// </summary>
    public interface IConfigurationView : IPlaceholderContentWindow
    {
    }
}
