using BaseInterfaces;

namespace UIController.Helpers
{
    /// <summary>
    /// Properties view of a TCP server channel.
    /// The main window and the plug-in map this interface to the view type that shows it.
    /// </summary>
    public interface ITcpServerChannelPropertiesView : IPropertiesViewBase
    {
    }
}
