using System.Windows.Input;

namespace UIController.Helpers
{
    /// <summary>
    /// A button of the general purpose popup: its command and the translation id of its text.
    /// </summary>
    public class CommandAndTranslateId
    {
        public ICommand Command { get; set; }

        public string TranslateId { get; set; }
    }
}
