namespace UIController.WindowsInterfaces
{
    /// <summary>
    /// The cluster network setup view (content of the main window); argument: whether the network autoset runs.
    /// </summary>
    public interface IClusterNetworkSetupView : IPlaceholderContentWindow
    {
    }
}
