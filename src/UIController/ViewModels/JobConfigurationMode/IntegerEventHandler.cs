/*
 * Void delegate that receives a single int argument named iptKey.
 */
namespace UIController.ViewModels.JobConfigurationMode
{
    public delegate void IntegerEventHandler(int iptKey);
}
