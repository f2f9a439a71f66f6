/*
 * Handler that receives only MultiDataPopupEventArgs and has no sender parameter.
 */
namespace UIController.ViewModels.Popups
{
    public delegate void MultiDataConfigEventHandler(MultiDataPopupEventArgs eventArgs);
}
