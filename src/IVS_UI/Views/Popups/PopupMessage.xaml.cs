/*
 * Code-behind for a plain message popup that builds its own PopupViewModel. The title is bound
 * through the language manager, using the view model's information level as the key. The message
 * text is translated once, when the popup is built. While loaded, the view model's RequestClose is
 * connected to Close(bool); the OK button closes the window without setting a result.
 */
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Localization;
using UIController.Base;
using UIController.ViewModels.Base;
using UIController.ViewModels.Popups;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for PopupMessage.xaml
    /// </summary>
    public partial class PopupMessage : BasePopup
    {
        public PopupMessage()
        {
            var vm = new PopupViewModel();
            
            // The title binding is set up before DataContext and InitializeComponent. The
            // translation id is the name of the InformationLevel value.
            BindingTitle(vm.InformationLevel.ToString());
            this.DataContext = vm;
            this.InitializeComponent();
            // This is a single lookup, so the message keeps the language active at construction.
            // The title, being a binding, can be refreshed.
            MessageText.Text = WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate(vm.MessageTranslationID, "Text");
            // Owning the popup to the main window keeps it above that window. Before the main
            // window is shown (WPF refuses it as owner then), it is owned by the window the user
            // is in, e.g. the startup password dialog.
            this.Owner = Application.Current.MainWindow.IsLoaded ? Application.Current.MainWindow : Application.Current.Windows.OfType<Window>().FirstOrDefault(window => window.IsActive);

            this.Loaded += OnPopupLoaded;
            this.Unloaded += OnPopupUnloaded;
        }

        private void OnPopupUnloaded(object sender, RoutedEventArgs e)
        {
            var ivsPopupViewModelBase = (DataContext as IvsPopupViewModelBase);
            if (ivsPopupViewModelBase != null)
            {
                ivsPopupViewModelBase.RequestClose -= Close;
            }
        }

        private void OnPopupLoaded(object sender, RoutedEventArgs e)
        {
            var ivsPopupViewModelBase = (DataContext as IvsPopupViewModelBase);
            if (ivsPopupViewModelBase != null)
            {
                ivsPopupViewModelBase.RequestClose += Close;
            }
        }

        /// <summary>
        /// The first requested result wins; later calls only close.
        /// </summary>
        private void Close(bool dialogResult)
        {
            if (DialogResult == null)
            {
                DialogResult = dialogResult;
            }

            Close();
        }

        /// <summary>
        /// Binds Title to the current language context's Dictionary. LanguageConverter turns the
        /// dictionary into the "Text" entry for uid, so the title is looked up again each time the
        /// binding re-reads Dictionary.
        /// </summary>
        private void BindingTitle(string uid)
        {
            var binding = new Binding("Dictionary")
            {
                Source = WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext,
                Mode = BindingMode.TwoWay
            };

            var converter = new LanguageConverter(WindowManager.Instance.UIControllerComponent.LanguagesManager, uid, "Text");
            binding.Converter = converter;
            SetBinding(TitleProperty, binding);
        }
        /// <summary>
        /// Closes with no DialogResult, unlike a close requested by the view model.
        /// </summary>
        private void OnOkClick(object sender, RoutedEventArgs e)
        {
            Close();

        }
    }
}
