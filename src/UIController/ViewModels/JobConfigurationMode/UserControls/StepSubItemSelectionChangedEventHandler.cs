/*
 * Standard sender and args handler shape, carrying StepSubItemSelectionChangedEventArgs.
 */
namespace UIController.ViewModels.JobConfigurationMode.UserControls
{
    public delegate void StepSubItemSelectionChangedEventHandler(object obj, StepSubItemSelectionChangedEventArgs e);
}
