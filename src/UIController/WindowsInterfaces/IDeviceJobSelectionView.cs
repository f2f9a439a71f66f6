namespace UIController.WindowsInterfaces
{
    /// <summary>
    /// The device and job selection view: the start page of the main window.
    /// </summary>
    public interface IDeviceJobSelectionView : IPlaceholderContentWindow
    {
    }
}
