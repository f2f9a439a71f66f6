/*
 * Backs a popup that shows thumbnails of images saved for the current device and lets the user
 * delete them or cap their disk space. AddImages builds FolderPath from the device, loads each
 * file through GetSingleImage and appends the result to ImageBuffer. The delete commands and
 * SetNewRamImagesLimit remove files on disk and the matching entries. After each change, Title is
 * rebuilt as the translated label followed by the image count, and ImagesVisibility is set from
 * whether the buffer has entries. One shared instance is reached through Current, and closing the
 * owner window passed to Init empties the list.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Printing;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows;
using System.Windows.Input;
using Common.Enums;
using Common.Helpers;
using Common.PopupManager;
using GalaSoft.MvvmLight.CommandWpf;
using UIController.Base;
using UIController.ViewModels.Base;
using Utilities;
using VersionManager = Managers.VersionManager;

namespace UIController.ViewModels.Popups
{
    public class RamImagesBufferPopupViewModel : IvsPopupViewModelBase
    {
        #region attributes

        /// <summary>
        /// Width bound passed to the thumbnail helper for every format except raw.
        /// </summary>
        private const int MAX_IMAGE_WIDTH = 128;
        /// <summary>
        /// Bytes per megabyte (1024 × 1024); for example, a 3,145,728-byte file counts as 3.0 MB.
        /// </summary>
        private const int TO_MEGABYTE = 1048576;

        private ICommand _maxMbLimitChangedCommand;
        private ICommand _deleteAllImagesCommand;
        private ICommand _deleteSelectedImagesCommand;
        /// <summary>
        /// Backing field for Current, created on first access and reused afterwards.
        /// </summary>
        private static RamImagesBufferPopupViewModel _instance;
        private ObservableCollection<RamBufferSource> _imageBuffer = new ObservableCollection<RamBufferSource>();
        private ICommand _closeWindowCommand;
        private Window _owner;
        private object _title;
        private bool _imageVisibility;
        private object _selectedImage;


        #endregion attributes

        #region public properties

        public static RamImagesBufferPopupViewModel Current
        {
            get { return _instance ?? (_instance = new RamImagesBufferPopupViewModel()); }
        }

        /// <summary>
        /// Visibility reflects whatever is already buffered, and then the owner window's Closing
        /// event is hooked.
        /// </summary>
        public void Init(Window owner)
        {
            ImagesVisibility = ImageBuffer.Any();
            Owner = owner;
        }

        public Window Owner
        {
            get { return _owner; }
            set
            {
                // Detaching from the previous window keeps a single Closing handler, so an older
                // window closing no longer clears the buffer.
                if (_owner != null)
                {
                    _owner.Closing -= _owner_Closing;
                }
                _owner = value;
                if (_owner != null)
                {
                    _owner.Closing += _owner_Closing;
                }
            }
        }

        public void AddImages(IList<string> files)
        {
            // Images are kept per device under SavedImages in a folder named family name, hyphen,
            // serial number. The delete methods combine entry names with this path, so it must
            // have been set here first.
            FolderPath = Path.Combine(new VersionManager().CommonApplicationDataFolder, "SavedImages", getManagers().SynchronizationManager.UserDevice.FamilyName + "-" + getManagers().SynchronizationManager.UserDevice.SerialNumber);
            if (!Directory.Exists(FolderPath))
            {
                Directory.CreateDirectory(FolderPath);
            }
            foreach (var file in files)
            {
                RamBufferSource source = GetSingleImage(file);
                // Files with an unsupported extension, or that produce no image, are logged inside
                // GetSingleImage and skipped without stopping the loop.
                if (source != null)
                {
                    ImageBuffer.Add(source);
                }
            }

            // Once its files are loaded, the caller's list is emptied.
            files.Clear();

            Title = string.Format("{0} {1}", WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("RamImages.Title", "Text", ""), ImageBuffer.Count);
            ImagesVisibility = ImageBuffer.Any();
        }

        /// <summary>
        /// Collects every file under sDir, recursing into subfolders. An exception shows its
        /// message in a message box and returns whatever was collected up to that point.
        /// </summary>
        private List<string> DirSearch(string sDir)
        {
            var str = new List<String>();
            try
            {
                str.AddRange(Directory.GetFiles(sDir));
                foreach (string d in Directory.GetDirectories(sDir))
                {
                    str.AddRange(DirSearch(d));
                }
            }
            catch (Exception ex)
            {
                MessageBox.Show(ex.Message);
            }
            return str;
        }


        private Managers.Managers getManagers()
        {
            return WindowManager.Instance.UIControllerComponent.Managers;
        }

        public bool ImagesVisibility
        {
            get { return _imageVisibility; }
            set
            {
                _imageVisibility = value;
                RaisePropertyChanged("ImagesVisibility");
            }
        }


        #endregion

        #region Commands

        public string FolderPath
        {
            get; private set;
        }

        public object Title
        {
            get { return _title; }
            set
            {
                _title = value; 
                RaisePropertyChanged("Title");
            }
        }

        public object SelectedImage
        {
            get { return _selectedImage; }
            set 
            { 
                _selectedImage = value;
                RaisePropertyChanged("SelectedImage");
            }
        } 

        public ObservableCollection<RamBufferSource> ImageBuffer
        {
            get
            {
                return _imageBuffer;
            }
            set
            {
                _imageBuffer = value;
                RaisePropertyChanged("ImageBuffer");
            }
        } 

        /// <summary>
        /// Gets the Commad used to changed the maximum size of free space
        /// that this popup info reserves to the size that has been selected.
        /// </summary>
        public ICommand MaxMbLimitChangedCommand
        {
            get
            {
                // Created once and cached; the int argument is the new limit in megabytes.
                return _maxMbLimitChangedCommand ?? (_maxMbLimitChangedCommand = new RelayCommand<int>(SetNewRamImagesLimit));
            }
        }

        public ICommand DeleteAllImagesCommand
        {
            get
            {
                return _deleteAllImagesCommand ?? (_deleteAllImagesCommand = new RelayCommand(DeleteAllImages, IsEnabledDeleteAllImages));
            }
        }

        private void DeleteAllImages()
        {
            // Each pass deletes the file for the first entry and then removes that entry, so the
            // loop ends when the buffer is empty.
            while (ImageBuffer.Any())
            {
                var file = new FileInfo(Path.Combine(FolderPath, ImageBuffer.First().Name));
                file.Delete();
                ImageBuffer.Remove(ImageBuffer.First());
            }

            // The parent of FolderPath is the SavedImages folder, so device subfolders left
            // without files are removed.
            DeleteEmptyFolders(FolderPath.Substring(0, FolderPath.LastIndexOf('\\')));
            Title = string.Format("{0} {1}", WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("RamImages.Title", "Text", ""), ImageBuffer.Count);
            ImagesVisibility = ImageBuffer.Any();
            RaisePropertyChanged("ImageBuffer");
        }

        /// <summary>
        /// Looks only at the direct subfolders of rootFolder and deletes each one whose own file
        /// list is empty.
        /// </summary>
        private void DeleteEmptyFolders(string rootFolder)
        {
            foreach (var folder in Directory.GetDirectories(rootFolder))
            {
                string[] files = Directory.GetFiles(folder);
                if (files.Length == 0)
                {
                    foreach (string file in files)
                    {
                        File.SetAttributes(file, FileAttributes.Normal);
                        File.Delete(file);
                    }
                    Directory.Delete(folder);
                }
            }
        }

        private bool IsEnabledDeleteAllImages()
        {
            // Disables Delete all when the list has nothing to delete.
            return ImageBuffer.Any();
        }

        public ICommand DeleteSelectedImagesCommand
        {
            get
            {
                return _deleteSelectedImagesCommand ?? (_deleteSelectedImagesCommand = new RelayCommand(DeleteSelectedImages, isEnabledDeleteSelectedImages));
            }
        }

        private void DeleteSelectedImages()
        {
            // The query is deferred, so each Any and First re-runs it over the shrinking buffer;
            // removing the first selected entry moves the loop on to the next one until none is
            // selected.
            var selectItems = ImageBuffer.Where(current => current.IsSelected);
            while (selectItems.Any())
            {
                var file = new FileInfo((Path.Combine(FolderPath, selectItems.First().Name)));
                file.Delete();
                ImageBuffer.Remove(selectItems.First());
            }
            DeleteEmptyFolders(FolderPath.Substring(0, FolderPath.LastIndexOf('\\')));
            Title = string.Format("{0} {1}", WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("RamImages.Title", "Text", ""), ImageBuffer.Count);
            ImagesVisibility = ImageBuffer.Any();
            RaisePropertyChanged("ImageBuffer");
        }

        private bool isEnabledDeleteSelectedImages()
        {
            // Enabled as soon as the view reports a selected image.
            return SelectedImage != null;
        }

        #endregion

        #region Constructor

         void _owner_Closing(object sender, CancelEventArgs e)
        {
            // Only the in-memory list is emptied; the files stay on disk for the next AddImages.
            ImageBuffer.Clear();
        }
        #endregion

        #region Private methods

        private ObservableCollection<RamBufferSource> GetImages(IList<string> files)
        {
            var result = new ObservableCollection<RamBufferSource>();
            foreach (var file in files)
            {
                var source = GetSingleImage(file);
                if (source != null)
                {
                    result.Add(source);
                }
            }
            return result;
        }

        private RamBufferSource GetSingleImage(string entry)
        {
            // Only bmp, jpg, raw, png and tiff names pass, and the check is case-sensitive, so a
            // name ending in .JPG is rejected.
            if (!entry.EndsWith(".bmp") && !entry.EndsWith(".jpg") && !entry.EndsWith(".raw") && !entry.EndsWith(".png") && !entry.EndsWith(".tiff"))
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error,
                                                                                    "Zip entry extension not valid for entry: " + entry);
                return null;
            }

            System.Windows.Media.Imaging.BitmapSource imageSource = null;

            var memoryStream = new MemoryStream();

            FileStream entryStream = new FileStream(entry, FileMode.Open);

            entryStream.CopyTo(memoryStream);
            if (!entry.EndsWith(".raw"))
            {
                imageSource = ImageTools.BitmapSourceToResizedBitmapImageForImageBuffer(memoryStream, MAX_IMAGE_WIDTH);
            }
            else
            {
                var arrayBytes = new byte[memoryStream.Length];
                // CopyTo leaves the memory stream at its end, so it is rewound before the bytes
                // are read back.
                memoryStream.Seek(0, SeekOrigin.Begin);
                memoryStream.Read(arrayBytes, 0, arrayBytes.Length);
                // A raw file starts with an 8-byte header: bytes 0–3 hold the width, bytes 4–7 the
                // height, and the rest is pixel data, so a 108-byte file gives 100 bytes of
                // pixels.
                var width = new byte[4];
                var height = new byte[4];
                var bytes = new byte[arrayBytes.Length - 8];
                Array.Copy(arrayBytes, 0, width, 0, width.Length);
                Array.Copy(arrayBytes, 4, height, 0, height.Length);
                Array.Copy(arrayBytes, 8, bytes, 0, bytes.Length);
                // The header is read as little-endian on any machine: on a big-endian host each
                // 4-byte field is reversed before conversion.
                if (!BitConverter.IsLittleEndian)
                {
                    //this is an big-endian representation
                    invertBuffer(width, out width);
                    invertBuffer(height, out height);
                }
                
                // For example, header bytes 80 02 00 00 give a width of 640.
                int bmpWidth = BitConverter.ToInt32(width, 0);
                int bmpHeight = BitConverter.ToInt32(height, 0);

                imageSource = ImagesUtilities.GetBitmapSourceFromRawImage(bmpWidth, bmpHeight, new MemoryStream(bytes));
            }

            entryStream.Close();

            if (imageSource == null)
            {
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(ApplicationDiagnostics.logLevels.Error, "Found a null image.");
                return null;
            }

            // The name is the part after the last backslash, e.g. folder\img.png gives img.png;
            // the delete methods combine it with FolderPath to find the file.
            return new RamBufferSource(imageSource, entry.Substring(entry.LastIndexOf('\\') + 1));         
        }

        /// <summary>
        /// The saved images can only take maxSize MB. If the new MB limit is 
        /// less than the current MB then removes the oldest files until the new MB limit is reached.
        /// </summary>
        /// <param name="maxMBsize">The new size limit for the saved images folder.</param>
        private void SetNewRamImagesLimit(int maxMBsize)
        {
            // Unlike the delete commands, the limit covers the whole SavedImages folder, across
            // every device subfolder.
            string RootFolder = Path.Combine(new VersionManager().CommonApplicationDataFolder, "SavedImages");

            if (!Directory.Exists(RootFolder))
            {
                Directory.CreateDirectory(RootFolder);
            }

            // Files are ordered oldest first by last write time, so the loop below deletes the
            // oldest first.
            var fileList = (from fileName in DirSearch(RootFolder) orderby (new FileInfo(fileName).LastWriteTime) select fileName).ToList();
            var actualSize = fileList.Sum(fileName => (new FileInfo(fileName).Length / (double)TO_MEGABYTE));

            // Example: with a 5 MB limit and files of 2, 2 and 3 MB (oldest first) totalling 7 MB,
            // only the first is deleted, which leaves exactly 5 MB and ends the loop.
            while (maxMBsize < actualSize && fileList.Any())
            {
                actualSize -= (new FileInfo(fileList.First()).Length / (double)TO_MEGABYTE);
                var file = new FileInfo(fileList.First());
                file.Delete();
                fileList.Remove(fileList.First());
            }
            DeleteEmptyFolders(RootFolder);

            // The images deleted are no longer listed.
            foreach (RamBufferSource deleted in ImageBuffer.Where(source => !File.Exists(Path.Combine(FolderPath, source.Name))).ToList())
            {
                ImageBuffer.Remove(deleted);
            }
            Title = string.Format("{0} {1}", WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("RamImages.Title", "Text", ""), ImageBuffer.Count);
            ImagesVisibility = ImageBuffer.Any();
        }

        /// <summary>
        /// Writes a reversed copy of input to output, e.g. {1,2,3,4} becomes {4,3,2,1}; the input
        /// array is unchanged.
        /// </summary>
        private void invertBuffer(byte[] input, out byte[] output)
        {
            output = new byte[input.Length];
            for (int i = 0; i < input.Length; i++)
            {
                output[i] = input[input.Length-1-i];
            }
        }
        #endregion
        #region Popup Implementations

        /// <summary>
        /// Maps the one popup information id this view model can raise to its translation id, which
        /// here is the same string.
        /// </summary>
        public override IDictionary<String, string> GetPopupInformationIDsTranslationIDsDictionary()
        {
            return new Dictionary<String, String>
            {
                {
                    "PopupMessage.CanNotDeleteRAMBufferImages",
                    "PopupMessage.CanNotDeleteRAMBufferImages"
                }
            };
        }

        /// <summary>
        /// Delete all images from the RAM buffer
        /// </summary>
        public void ClearAllImages()
        {
            // Unlike the delete commands, this leaves the image files on disk and does not update
            // Title or ImagesVisibility.
            ImageBuffer.Clear();
        }

        #endregion
    }
}
