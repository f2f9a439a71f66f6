/*
 * Delegate with no parameters that returns an int, unlike the usual void event handlers.
 */
namespace UIController.JobConfigurationStepsManager
{
    public delegate int IntEventHandler();
}
