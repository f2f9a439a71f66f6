namespace UIController.Helpers
{
    /// <summary>
    /// Inteface for object that can verify design view model state to indicate the possibility of job replacement
    /// </summary>
    public interface ICanChangeJobViewModel
    {
        bool IsNotMonitor();
        /// <summary>
        /// Stricter than IsNotMonitor: the caller also needs the device not to be a slave IDNet.
        /// </summary>
        bool IsNotMonitorAndNotSlaveIDNet();
    }
}
