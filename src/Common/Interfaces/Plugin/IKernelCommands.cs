/*
 * WPF commands for focus and photometry autolearn, code matching, messages, hyperlink clicks and
 * PPI acquisition.
 */
using System.Windows.Input;

namespace Common.Interfaces.Plugin
{
    public interface IKernelCommands
    {
        ICommand FocusAutolearnCommand { get; }

        ICommand PhotometryAutolearnCommand { get; }

        ICommand MatchCodeCommand { get; }

        ICommand MessageCommand { get; }
        ICommand OnHyperlinkClickedCommand { get; }

        ICommand AcquirePPICommand { get; }
    }
}
