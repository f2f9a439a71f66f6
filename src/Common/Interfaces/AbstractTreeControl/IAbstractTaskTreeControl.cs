using System.Windows;

namespace Common.Interfaces.AbstractTreeControl
{
    /// <summary>
    /// The job's tool tree control as its hosts see it.
    /// </summary>
    public interface IAbstractTaskTreeControl
    {
        /// <summary>
        /// Raised when the tree takes the focus.
        /// </summary>
        event RoutedEventHandler GotFocus;
    }
}
