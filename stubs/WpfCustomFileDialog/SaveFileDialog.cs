// Stand-in for the outside library WpfCustomFileDialog (a save dialog with an extra WPF control of the
// program beside it) that no registry serves. Written from the program's calls: it shows the system
// save dialog; when a name is chosen and accepted by ValidateFileNameChars, the program's control
// (ChildWnd) is shown in a small window below or beside it, unless the control is collapsed.
using System;
using System.IO;
using System.Windows;
using System.Windows.Controls;

namespace WpfCustomFileDialog
{
    /// <summary>
    /// Where the program's control is shown, relative to the dialog.
    /// </summary>
    public enum AddonWindowLocation
    {
        Right,
        Bottom,
        BottomRight
    }

    /// <summary>
    /// Save dialog with the program's control T (ChildWnd).
    /// </summary>
    public class SaveFileDialog<T> where T : FrameworkElement, new()
    {
        public SaveFileDialog()
        {
            ChildWnd = new T();
            ValidateNames = true;
        }

        /// <summary>
        /// Checks the chosen file name (without folder); a false answer shows the dialog again.
        /// </summary>
        public event Func<string, bool> ValidateFileNameChars;

        public T ChildWnd { get; private set; }

        public string Filter { get; set; }

        public string InitialDirectory { get; set; }

        public bool RestoreDirectory { get; set; }

        public bool ValidateNames { get; set; }

        /// <summary>
        /// Asks before an existing file is overwritten.
        /// </summary>
        public bool ValidateRewriting { get; set; }

        public AddonWindowLocation FileDlgStartLocation { get; set; }

        /// <summary>
        /// The OK button of the control's window is enabled.
        /// </summary>
        public bool FileDlgEnableOkBtn { get; set; }

        public string FileName { get; private set; }

        public string SafeFileName { get; private set; }

        public bool? ShowDialog()
        {
            var dialog = new Microsoft.Win32.SaveFileDialog
            {
                Filter = Filter,
                InitialDirectory = InitialDirectory != null && Directory.Exists(InitialDirectory) ? InitialDirectory : null,
                RestoreDirectory = RestoreDirectory,
                ValidateNames = ValidateNames,
                OverwritePrompt = ValidateRewriting
            };

            while (true)
            {
                if (dialog.ShowDialog() != true)
                {
                    return false;
                }
                var validate = ValidateFileNameChars;
                if (validate == null || validate(dialog.SafeFileName))
                {
                    break;
                }
            }

            FileName = dialog.FileName;
            SafeFileName = dialog.SafeFileName;
            return ChildWnd.Visibility == Visibility.Collapsed ? true : showChild();
        }

        private bool showChild()
        {
            var okButton = new Button { Content = "OK", IsDefault = true, IsEnabled = FileDlgEnableOkBtn, MinWidth = 75, Margin = new Thickness(8), HorizontalAlignment = HorizontalAlignment.Right };
            var panel = new StackPanel();
            panel.Children.Add(ChildWnd);
            panel.Children.Add(okButton);
            var window = new Window
            {
                Title = SafeFileName,
                Content = panel,
                SizeToContent = SizeToContent.WidthAndHeight,
                ResizeMode = ResizeMode.NoResize,
                WindowStartupLocation = FileDlgStartLocation == AddonWindowLocation.Right ? WindowStartupLocation.Manual : WindowStartupLocation.CenterOwner,
                Owner = Application.Current != null ? Application.Current.MainWindow : null,
                ShowInTaskbar = false
            };
            okButton.Click += (sender, e) => window.DialogResult = true;
            bool accepted = window.ShowDialog() == true;
            panel.Children.Remove(ChildWnd);
            return accepted;
        }
    }
}
