/*
 * Exposes the selected step subitem number, read-only, together with an event that signals when it
 * changes.
 */
namespace UIController.JobConfigurationStepsManager
{
    public interface IJobConfigurationStepsManager
    {
        int SelectedStepSubitemNumber { get; }
        event System.EventHandler SelectedStepSubitemChanged;
    }
}
