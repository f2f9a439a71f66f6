using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Localization;
using UIController.Base;

namespace UIController.Controls
{
    /// <summary>
    /// Shown with the dialog that saves the job on the PC: asks whether the last image set on the
    /// device goes into the file too (IsChacked).
    /// </summary>
    public class SaveFileDialogHelpControl : UserControl
    {
        private const string INCLUDE_IMAGE_TRANSLATION_ID = "SaveJobOnPc.IncludeImage";

        private readonly CheckBox _includeImageCheckBox;

        public SaveFileDialogHelpControl()
        {
            _includeImageCheckBox = new CheckBox { Margin = new Thickness(8) };
            var binding = new Binding("Dictionary")
            {
                Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                Mode = BindingMode.TwoWay,
                Converter = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, INCLUDE_IMAGE_TRANSLATION_ID, "Text")
            };
            _includeImageCheckBox.SetBinding(ContentControl.ContentProperty, binding);
            Content = _includeImageCheckBox;
        }

        public bool IsChacked
        {
            get { return _includeImageCheckBox.IsChecked == true; }
        }
    }

    /// <summary>
    /// Used where the device keeps no image (serial devices): nothing to ask, so it stays hidden
    /// and no image goes into the file.
    /// </summary>
    public class SaveFileDialogNoImageHelpControl : UserControl
    {
        public SaveFileDialogNoImageHelpControl()
        {
            Visibility = Visibility.Collapsed;
        }

        public bool IsChacked
        {
            get { return false; }
        }
    }
}
