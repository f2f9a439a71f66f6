/*
 * Prepares local help pages. On first use of the lazily created singleton, the culture-specific
 * help folder under common application data is wiped and refilled from two zip archives stored
 * beside the executing assembly. Later calls only build paths into that folder, and GetUriFile
 * picks a family- and model-specific page when one exists. The folder keeps the culture that was
 * active on first access.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Security.AccessControl;
using System.Text.RegularExpressions;
using System.Threading;
using Common.Interfaces;
using ApplicationDiagnostics;
using ICSharpCode.SharpZipLib.Zip;
using UIController.Base;

namespace UIController.Helpers
{
    public class OnlineHelpResourceHelper
    {
        private const string HELP = "Help";
        private const string SourceUriFileNameRoot = @"Resources/Help";
        private const int SIZE = 2048;

        private readonly string _defoultFolder;
        private static OnlineHelpResourceHelper _instance;

        /// <summary>
        /// The old folder is removed first. UnZip skips files that already exist, so leftover files
        /// from an earlier run would otherwise never be replaced.
        /// </summary>
        private OnlineHelpResourceHelper()
        {
            _defoultFolder = GetDefaultHelpFolder();
            DirectoryInfo d = new DirectoryInfo(_defoultFolder);
            if (d.Exists)
            {
                deleteFolderRecursivelyIgnoreReadOnly(d);
            }

            Uri uri = new Uri(Path.GetDirectoryName(Assembly.GetExecutingAssembly().GetName().CodeBase));
            // CodeBase is a URI, so its directory is turned back into a Uri and unescaped before
            // being used as a file-system path. For example, %20 becomes a space.
            string aux = Uri.UnescapeDataString(uri.AbsolutePath);
            string sourceUriFolderName = Path.Combine(aux, SourceUriFileNameRoot);
            string sourceUriFileName = Path.Combine(sourceUriFolderName, "DL.CODE Program Help Files.zip");
            MemoryStream memoryStream = new MemoryStream(File.ReadAllBytes(sourceUriFileName));
            UnZip(memoryStream);

            // This archive is extracted second. Because UnZip skips existing files, the first
            // archive's copy wins for any entry path the two archives share.
            string sourceUriFileName2 = Path.Combine(sourceUriFolderName, "DL.CODE Contextual Help On Line Files.zip");
            MemoryStream memoryStream2 = new MemoryStream(File.ReadAllBytes(sourceUriFileName2));
            UnZip(memoryStream2);
        }

        public static OnlineHelpResourceHelper Current => _instance ?? (_instance = new OnlineHelpResourceHelper());

        public string GetStringUriFromTheme(string sourceUriFileName)
        {
            return $"{_defoultFolder}\\{sourceUriFileName}";
        }

        public string GetStringUriFromDevice(string sourceUriFileName)
        {
            return $"{_defoultFolder}\\{sourceUriFileName}";
        }

        /// <summary>
        /// Deletes the files, recurses into subfolders, then removes the now-empty folder. Only
        /// that last removal swallows its exception; a failing file deletion propagates to the
        /// caller.
        /// </summary>
        private void deleteFolderRecursivelyIgnoreReadOnly(DirectoryInfo root)
        {
            foreach (FileInfo f in root.GetFiles()) f.Delete();
            foreach (DirectoryInfo subDir in root.GetDirectories()) deleteFolderRecursivelyIgnoreReadOnly(subDir);
            try
            {
                root.Delete();
            }
            catch (Exception)
            {
                // ignored
            }
        }

        private string GetDefaultHelpFolder()
        {
            return
                $"{WindowManager.Instance.UIControllerComponent.VersionManager.CommonApplicationDataFolder}\\{HELP}\\{WindowManager.Instance.UIControllerComponent.LanguagesManager.CurrentLanguageContext.Culture.Name}";
        }

        private void UnZip(Stream stream)
        {
            // Rewinds the buffer before reading. Both the zip stream and the source stream are
            // closed at the end, so each stream can be extracted only once.
            stream.Position = 0;
            ZipInputStream s = new ZipInputStream(stream);
            ZipEntry theEntry;

            while ((theEntry = s.GetNextEntry()) != null)
            {
                string fileName = Path.GetFileName(theEntry.Name);
                // Entries with no file name are folder entries and are skipped. Files that already
                // exist are left untouched.
                if (fileName != string.Empty && !File.Exists(Path.Combine(_defoultFolder, theEntry.Name)))
                {
                    string fullPath = Path.Combine(_defoultFolder, theEntry.Name);
                    string directoryStr = Path.GetDirectoryName(fullPath);
                    if (!Directory.Exists(directoryStr))
                    {
                        DirectoryInfo directory = new DirectoryInfo(directoryStr);
                        directory.Create();
                        try
                        {
                            // The new folder copies its parent's access rules. If that fails, the
                            // failure is logged at Verbose level and extraction continues.
                            DirectorySecurity sec = directory.Parent.GetAccessControl();
                            directory.SetAccessControl(sec);
                        }
                        catch (Exception e)
                        {
                            WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Verbose,
                                "Cannot change access control:\n" + e);
                        }
                    }

                    FileStream streamWriter = File.Create(fullPath);

                    byte[] data = new byte[SIZE];
                    while (true)
                    {
                        int size = s.Read(data, 0, data.Length);
                        if (size > 0)
                        {
                            streamWriter.Write(data, 0, size);
                        }
                        else
                        {
                            break;
                        }
                    }

                    streamWriter.Close();
                }
            }

            s.Close();
            stream.Dispose();
        }

        public string GetUriFile(string localName, string familyName, string modelName)
        {
            string fullUri = Path.Combine(_defoultFolder, localName + ".htm");

            string fileModelName = "";
            string theLookingPattern = localName + "_" + familyName + "_" + "[\\dx]{3}-[\\dx]{3}.htm";
            // This is the index of the seven-character model part within a full path, counting the
            // separator after the folder. For "Page_Fam_12x-456.htm" it points at "12x-456".
            int start = _defoultFolder.Length + 1 + (localName + "_" + familyName + "_").Length;


            var localizedFiles = Directory.GetFiles(_defoultFolder).Where(path => Regex.Match(path, theLookingPattern).Success);

            foreach (var path in localizedFiles)
            {
                // A fully wildcard page is remembered, but the loop keeps going, so a later
                // matching specific page still replaces it.
                if(path.EndsWith("xxx-xxx.htm") ) fullUri = path;
                else
                {
                    fileModelName = path.Substring(start, 7);
                    int i = 0;
                    // Each character of the file's model part must equal modelName's character at
                    // the same position, unless it is 'x'. For example, "12x-456" matches the
                    // model "123-456". While characters keep matching, modelName is read up to
                    // index 6.
                    for (; i < 7; i++)
                    {
                        if (fileModelName[i] != 'x' && fileModelName[i] != modelName[i])
                        {
                            break;
                        }
                    }
                    if (i == 7)
                    {
                        fullUri = path;
                        break;
                    }
                }
            }

            return fullUri;
        }
    }
}
