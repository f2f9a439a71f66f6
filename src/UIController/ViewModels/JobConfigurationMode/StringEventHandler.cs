/*
 * Handler that takes a sender plus a plain string argument instead of an EventArgs type.
 */
namespace UIController.ViewModels.JobConfigurationMode
{
    public delegate void StringEventHandler(object sender, string arg);
}
