using BaseInterfaces;

namespace UIController.Helpers
{
    /// <summary>
    /// Properties view of a TCP client channel.
    /// The main window and the plug-in map this interface to the view type that shows it.
    /// </summary>
    public interface ITcpClientChannelProperiesView : IPropertiesViewBase
    {
    }
}
