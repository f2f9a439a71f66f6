/*
 * A popup that exports the images of the current code-autolearn dialog into a zip file in a chosen
 * folder. The folder path is loaded from and saved to application settings. OK checks that the
 * folder exists, starts a BackgroundWorker that builds the archive off the UI thread, and closes
 * the popup at once. An exception thrown during zipping is shown in a message box when the worker
 * completes.
 */
using System.ComponentModel;
using System.IO;
using System.Windows;
using System.Windows.Input;
using Common.Helpers;
using GalaSoft.MvvmLight.CommandWpf;
using ICSharpCode.SharpZipLib.Zip;
using UIController.Base;
using UIController.ViewModels.Base;

namespace UIController.ViewModels.Popups
{
    public class SaveImagesToDbViewModel : IvsPopupViewModelBase
    {
        private ICommand _okCommand;
        private ICommand _closeCommand;
        private ICommand _choseSaveFolderCommand;
        private readonly BackgroundWorker _worker;
        private string _folderPath;
        private string _zipFileName;

        /// <summary>
        /// Handlers are attached once here, so each press of OK reuses the same worker.
        /// </summary>
        public SaveImagesToDbViewModel()
        {
            _folderPath = (string) WindowManager.Instance.UIControllerComponent.SettingsManager.GetValue(ApplicationConfiguration.SettingsManager.KnownProperties.SaveImagesDbPath);
            _worker = new BackgroundWorker();
            _worker.DoWork += WorkerOnDoWork;
            _worker.RunWorkerCompleted += WorkerOnRunWorkerCompleted;
        }

        public string FolderPath
        {
            get { return _folderPath; }
            // Every assignment, including one from the folder dialog, is written straight to
            // settings, so the folder is remembered even if the export is cancelled.
            set
            {
                _folderPath = value;
                WindowManager.Instance.UIControllerComponent.SettingsManager.SetValue(ApplicationConfiguration.SettingsManager.KnownProperties.SaveImagesDbPath, value);
                RaisePropertyChanged("FolderPath");
            }
        }

        public string ZipFileName
        {
            get { return _zipFileName; }
            set
            {
                _zipFileName = value;
                RaisePropertyChanged("ZipFileName");
            }
        }

        public ICommand OkCommand
        {
            get { return _okCommand ?? (_okCommand = new RelayCommand(OkCommandExecuted, OkCommandCanExecuted)); }
        }

        public ICommand CloseCommand
        {
            get { return _closeCommand ?? (_closeCommand = new RelayCommand(CloseCommandExecuted)); }
        }

        public ICommand ChoseSaveFolderCommand
        {
            get { return _choseSaveFolderCommand ?? (_choseSaveFolderCommand = new RelayCommand(ChoseSaveFolderCommandExecuted)); }
        }

        private void ChoseSaveFolderCommandExecuted()
        {
            // Opens at the current folder; if the dialog is cancelled, FolderPath is left
            // unchanged.
            var dialog = new System.Windows.Forms.FolderBrowserDialog { SelectedPath = FolderPath };
            var result = dialog.ShowDialog();
            if (result != System.Windows.Forms.DialogResult.OK)
                return;
            FolderPath = dialog.SelectedPath;
        }

        private void WorkerOnDoWork(object sender, DoWorkEventArgs doWorkEventArgs)
        {
            ZipImages();
        }

        /// <summary>
        /// An exception from ZipImages arrives here as e.Error rather than being thrown.
        /// </summary>
        private void WorkerOnRunWorkerCompleted(object sender, RunWorkerCompletedEventArgs e)
        {
            if (e.Error != null)
                WindowManager.Instance.ShowMessageBox(e.Error.Message);
        }

        /// <summary>
        /// For FolderPath "C:\out" and ZipFileName "set1" the archive is "C:\out//set1.zip". It
        /// reads ImagesDb from the static Current autolearn dialog, so that dialog must exist while
        /// the worker runs.
        /// </summary>
        private void ZipImages()
        {
            var imageNumber = 0;
            using (var zip = ZipFile.Create(string.Format("{0}//{1}.zip", FolderPath, ZipFileName)))
            {
                foreach (var img in ViewModels.CodeAutolearn.DpmCodeAutolearnDialogViewModel.Current.ImagesDb)
                {
                    // Images are numbered 1, 2, 3... and written to disk as bitmaps in a temporary
                    // file first, because zip.Add takes a file path.
                    var fileName = string.Format("{0}//{1}.bmp", FolderPath, ++imageNumber);
                    var tempFileName = Path.GetTempFileName();
                    ImageTools.SaveImageAsBitmap(img, tempFileName);
                    // Each image is added and committed in its own update, so images committed
                    // before a failure are kept.
                    zip.BeginUpdate();
                    zip.Add(tempFileName, fileName);
                    zip.CommitUpdate();
                    // Deleted after the commit, once the archive has taken the file's contents.
                    if (File.Exists(tempFileName))
                        File.Delete(tempFileName);
                }
            }
        }

        private void CloseCommandExecuted()
        {
            ClosePopup(false);
        }

        /// <summary>
        /// RunWorkerAsync throws if the worker is still busy from a previous export.
        /// </summary>
        private void OkCommandExecuted()
        {
            // The worker runs only if the folder exists, and the popup closes without waiting.
            // Errors in the worker are reported to the user when it completes.
            if (Directory.Exists(FolderPath))
            {
                _worker.RunWorkerAsync();
                ClosePopup(false);
            }
            else
                WindowManager.Instance.ShowMessageBox(WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("SaveImagesToDbWindow.WrongFolderPath", "Message"));
        }

        /// <summary>
        /// Only checks that both texts are non-empty; whether the folder exists is checked when OK
        /// runs.
        /// </summary>
        private bool OkCommandCanExecuted()
        {
            return !string.IsNullOrEmpty(FolderPath) && !string.IsNullOrEmpty(ZipFileName);
        }
    }
}
