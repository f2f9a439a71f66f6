using System.Windows.Input;

namespace Common.Interfaces
{
    /// <summary>
    /// Mirrors the WPF button members, so a view can bind these directly to a control. Command and
    /// CommandParameter are only set from outside.
    /// </summary>
    public interface IActionButton
    {
        object Content { get; set; }
        ICommand Command { set; }
        object CommandParameter { set; }
        object ToolTip { get; set; }
    }
}
