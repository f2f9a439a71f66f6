using BaseInterfaces;

namespace UIController.Helpers
{
    /// <summary>
    /// Properties view of the acquisition trigger of the operating mode.
    /// The main window and the plug-in map this interface to the view type that shows it.
    /// </summary>
    public interface IAcquisitionTriggerProperties : IPropertiesViewBase
    {
    }
}
