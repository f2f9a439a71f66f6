/*
 * Gives the application one place to show message boxes. The overloads without a size pass
 * straight through to the WPF system message box. The width-and-height overloads build their own
 * modal window, with the text in a scroll area and an OK button, and they return OK however that
 * window is closed.
 */
using System.Windows;
using System.Windows.Controls;

namespace UIController.Controls
{
    /// <summary>
    /// The message boxes of the application: the system message box, and a window of a given size
    /// for long texts.
    /// </summary>
    public static class MessageBox
    {
        public static MessageBoxResult Show(string messageBoxText)
        {
            return System.Windows.MessageBox.Show(messageBoxText);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption)
        {
            return System.Windows.MessageBox.Show(messageBoxText, caption);
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption)
        {
            return System.Windows.MessageBox.Show(owner, messageBoxText, caption);
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button)
        {
            return System.Windows.MessageBox.Show(owner, messageBoxText, caption, button);
        }

        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, MessageBoxButton button, MessageBoxImage icon)
        {
            return System.Windows.MessageBox.Show(owner, messageBoxText, caption, button, icon);
        }

        public static MessageBoxResult Show(string messageBoxText, string caption, double width, double height)
        {
            // A null owner makes the window open centred on the screen instead of over an owner
            // window.
            return Show(null, messageBoxText, caption, width, height);
        }

        /// <summary>
        /// Shows the text, scrollable, in a window of the given size with an OK button.
        /// </summary>
        public static MessageBoxResult Show(Window owner, string messageBoxText, string caption, double width, double height)
        {
            // Marking the button as both default and cancel lets Enter and Escape both act on it.
            var okButton = new Button { Content = "OK", IsDefault = true, IsCancel = true, MinWidth = 75, Margin = new Thickness(8), HorizontalAlignment = HorizontalAlignment.Right };
            var panel = new DockPanel();
            // Docking the button to the bottom and adding it first leaves the scroll viewer, as
            // the last child, to fill the rest of the panel.
            DockPanel.SetDock(okButton, Dock.Bottom);
            panel.Children.Add(okButton);
            panel.Children.Add(new ScrollViewer
            {
                VerticalScrollBarVisibility = ScrollBarVisibility.Auto,
                Content = new TextBlock { Text = messageBoxText, TextWrapping = TextWrapping.Wrap, Margin = new Thickness(8) }
            });
            var window = new Window
            {
                Title = caption,
                Width = width,
                Height = height,
                Content = panel,
                Owner = owner,
                WindowStartupLocation = owner != null ? WindowStartupLocation.CenterOwner : WindowStartupLocation.CenterScreen,
                ShowInTaskbar = false
            };
            // Setting DialogResult closes the modal window and ends ShowDialog.
            okButton.Click += (sender, e) => window.DialogResult = true;
            window.ShowDialog();
            // The result is always OK, whether the user pressed the button or closed the window
            // another way.
            return MessageBoxResult.OK;
        }
    }
}
