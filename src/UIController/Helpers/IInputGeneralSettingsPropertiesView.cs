using BaseInterfaces;

namespace UIController.Helpers
{
    /// <summary>
    /// Properties view of the general settings of the inputs.
    /// The main window and the plug-in map this interface to the view type that shows it.
    /// </summary>
    public interface IInputGeneralSettingsPropertiesView : IPropertiesViewBase
    {
    }
}
