using System.Windows.Input;

namespace Common.Interfaces
{
    /// <summary>
    /// Mirrors the WPF button members, so a view can bind these directly to a control.
    /// </summary>
    public interface IActionButton
    {
        object Content { get; set; }
        ICommand Command { get; set; }
        object CommandParameter { get; set; }
        object ToolTip { get; set; }
    }
}
