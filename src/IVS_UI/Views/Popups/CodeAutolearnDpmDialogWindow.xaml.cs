using System.Windows;
using System.Windows.Media.Imaging;
using UIController.ViewModels.Base;
using UIController.ViewModels.CodeAutolearn;
using UIController.WindowsInterfaces;

namespace IVS_UI.Views.Popups
{
    /// <summary>
    /// Interaction logic for CodeAutolearnDpmDialogWindow.xaml
    /// </summary>
    public partial class CodeAutolearnDpmDialogWindow : BasePopup, ICodeAutolearnDpmDialogWindow
    {
        public CodeAutolearnDpmDialogWindow(BitmapSource image)
        {
            InitializeComponent();
            DataContext = DpmCodeAutolearnDialogViewModel.Current;
            _image = image;
            // The image the dialog was opened on goes into the images database; opened without
            // one, there is none to add.
            AddImageButton.CommandParameter = image;
            if (image == null)
            {
                AddImageButton.Visibility = Visibility.Collapsed;
            }
            Loaded += OnPopupLoaded;
            Unloaded += OnPopupUnloaded;
        }

        private void OnPopupLoaded(object sender, RoutedEventArgs e)
        {
            var ivsPopupViewModelBase = DataContext as IvsPopupViewModelBase;
            if (ivsPopupViewModelBase != null)
            {
                ivsPopupViewModelBase.RequestClose += Close;
            }
        }

        private void OnPopupUnloaded(object sender, RoutedEventArgs e)
        {
            var ivsPopupViewModelBase = DataContext as IvsPopupViewModelBase;
            if (ivsPopupViewModelBase != null)
            {
                ivsPopupViewModelBase.RequestClose -= Close;
            }
        }

        /// <summary>
        /// The image the dialog was opened on is the one the training runs on.
        /// </summary>
        private readonly BitmapSource _image;

        private void OnTrainClick(object sender, RoutedEventArgs e)
        {
            DpmCodeAutolearnDialogViewModel.Current.StartTrain(_image);
        }

        /// <summary>
        /// Only the first close request sets DialogResult.
        /// </summary>
        private void Close(bool dialogResult)
        {
            if (DialogResult == null)
            {
                DialogResult = dialogResult;
            }

            Close();
        }
    }
}
