/*
 * Writes timestamped lines to per-date log files in one folder, named by date and an index, rolls
 * to the next index when a file would pass the size limit, and trims each date to a maximum file
 * count. The constructor sums the sizes of existing files and picks the current file for its date.
 * Each write through log asks GetCurrentLogFile for the target, which on rollover reuses
 * ReconfigureFilesOnSelectedDate to delete and renumber files, and then cleanUpLogDir enforces a
 * total space limit. Public entry points lock the instance, and failures go to panic, which writes
 * a Panic file and throws LogPanicException.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.IO.MemoryMappedFiles;
using System.Linq;
using System.Reflection;
using ApplicationDiagnostics;
using Utilities;

namespace Common
{
    public class Logger: ILogger
    {
        #region constants

        /// <summary>
        /// Length of a yyyy-MM-dd date prefix; Reconfigure groups names by this many leading
        /// characters, so a .log name shorter than it makes Substring throw and panic.
        /// </summary>
        private const int LengthOfDatePartInFileName = 10;
        private const string panicFileName = "Panic"; // To avoid recursion. Logging is suppressed in this case, file name is not present in the directory by default.

        #endregion

        #region static

        #endregion
        
        #region fields
        
        private readonly logLevels defaultLogLevel = logLevels.Information;
        private string _baseLogDirName;        
        private string _currentLogFileName;

        /// <summary>
        /// Rollover limit in bytes for one file, and on the next line the number of files kept per
        /// date; both apply until Reconfigure replaces them.
        /// </summary>
        private int _maxFileSize = 100000000;
        private int _maxNumberOfFiles = 2;        
        /// <summary>
        /// Total space limit, multiplied by 1024 in cleanUpLogDir; the constructor sets it to
        /// UInt64.MaxValue and nothing else assigns it.
        /// </summary>
        private ulong maxLogSpace;
        /// <summary>
        /// Running byte total of files other than the one being written, added to the current
        /// file's length to decide cleanup; the constructor seeds it with every file in the folder,
        /// the current one included.
        /// </summary>
        private ulong _oldFilesTotalLogSpace;
        /// <summary>
        /// Date used in every file name; set only in initLogFolder, so names keep the date the
        /// logger was created on.
        /// </summary>
        private DateTime _currentDate;

        private logLevels _currentLogLevel;
        /// <summary>
        /// Text form of the level returned by LogLevel; null until SetCurrentLogLevel is first
        /// called.
        /// </summary>
        private string _logLevel;

        #endregion

        #region constructors

        /// <summary>
        /// Starts at Information level; the folder is created if missing and the current file is
        /// chosen before any write.
        /// </summary>
        internal Logger(string logFolder)
        {
            DateTime now = DateTime.Now;
            _currentLogLevel = defaultLogLevel;
            _baseLogDirName = logFolder;
            maxLogSpace = UInt64.MaxValue;
            _currentLogLevel = defaultLogLevel;
            _oldFilesTotalLogSpace = 0;

            initLogFolder(now);
        }

        #endregion

        #region properties

        #endregion

        #region private methods
        
        /// <summary>
        /// Reconfigures the logger with the specified actual info.
        /// </summary>
        /// <param name="maxFileSize">Size of the max file.</param>
        /// <param name="maxNumberOfFiles">The max number of files.</param>
        public void Reconfigure(int maxFileSize, int maxNumberOfFiles)
        {
            // Holds the instance lock while files are deleted and renamed, so no write targets a
            // file mid-rename.
            lock (this)
            {
                try
                {
                    _maxFileSize = maxFileSize;
                    _maxNumberOfFiles = maxNumberOfFiles;

                    DirectoryInfo logDirInfo = null;
                    logDirInfo = new DirectoryInfo(_baseLogDirName);
                    if (!logDirInfo.Exists)
                    {
                        logDirInfo.Create();
                    }

                    // Only .log names take part in grouping, and each distinct date prefix is
                    // processed once.
                    var FilesInLogDirectory = logDirInfo.GetFiles("*.*");
                    var allLogFileNames = from s in FilesInLogDirectory
                                          where s.Extension == ".log"
                                          select s.Name;

                    var uniqueDatePartsOfExistingFileNames = allLogFileNames.GroupBy(s => s.Substring(0, LengthOfDatePartInFileName))
                                      .Select(d => d.First().Substring(0, LengthOfDatePartInFileName)).ToList();

                    // Today is taken from _currentDate, so only the constructor's date counts as
                    // current and gets _currentLogFileName updated.
                    string currentDatePart = String.Format("{0:d4}-{1:d2}-{2:d2}", _currentDate.Year, _currentDate.Month, _currentDate.Day);

                    foreach (string uniqueDatePart in uniqueDatePartsOfExistingFileNames)
                    {
                        // Matches by Contains, so any file carrying the date text counts, and the
                        // sort is by name length, then by the text after the date, so "-2.log"
                        // comes before "-10.log".
                        IEnumerable<FileInfo> listOfFilesOnSelectedDate =
                            FilesInLogDirectory.Where(s => s.Name.Contains(uniqueDatePart)).OrderBy(s => s.Name.Length).ThenBy(
                            s => s.Name.Substring(LengthOfDatePartInFileName, s.Name.Length - LengthOfDatePartInFileName));
                        ReconfigureFilesOnSelectedDate(listOfFilesOnSelectedDate, uniqueDatePart, currentDatePart == uniqueDatePart);
                    }
                }
                catch (Exception ex)
                {
                    // panic throws LogPanicException, which leaves the lock and reaches the
                    // caller.
                    panic(ex.ToString());
                }
            }
        }

        /// <summary>
        /// Trims one date's files to _maxNumberOfFiles: the first files in the given order are
        /// deleted and the rest are renamed to -1 up to -max, and for the current date
        /// _currentLogFileName is set. Example with five files and a maximum of 2: the excess is 3,
        /// so files 0 to 2 are deleted, file 3 becomes -1 and file 4 becomes -2.
        /// </summary>
        private void ReconfigureFilesOnSelectedDate(IEnumerable<FileInfo> filesOnSelectedDate, string uniqueDatePart,  bool isCurrentDate)
        {
            var filesList = new List<FileInfo>();

            if (filesOnSelectedDate.Any())
            {
                filesList = new List<FileInfo>(filesOnSelectedDate);
            }
            int fileNumber = 0;
            if (filesList.Count() > _maxNumberOfFiles)
            {
                foreach (FileInfo item in filesList)
                {
                    // Each Count() enumerates filesOnSelectedDate again, but both callers build it
                    // over a file array fetched before any delete, so the count stays equal to
                    // filesList's.
                    if (filesOnSelectedDate.Count() - _maxNumberOfFiles > fileNumber)
                    {
                        item.Delete();
                    }
                    else
                    {
                        // The new index is fileNumber + 1 minus the excess, so kept files are
                        // numbered from 1 upward.
                        File.Move(item.FullName, String.Format("{2}" + Path.DirectorySeparatorChar + "{0}-{1}.log", uniqueDatePart, fileNumber + 1 - (filesOnSelectedDate.Count() - _maxNumberOfFiles), _baseLogDirName));
                    }

                    fileNumber++;
                }
            }

            if (isCurrentDate)
            {
                if (filesOnSelectedDate.Any())
                {
                    // When nothing was renamed, the last file in sort order (the highest index)
                    // stays current; otherwise fileNumber equals the file count, so the index
                    // works out to _maxNumberOfFiles, the last renamed file.
                    _currentLogFileName =  fileNumber == 0
                                        ? filesOnSelectedDate.Last().FullName
                                        : String.Format("{2}" + Path.DirectorySeparatorChar + "{0}-{1}.log", uniqueDatePart, fileNumber - (filesOnSelectedDate.Count() - _maxNumberOfFiles), _baseLogDirName);
                }
                else
                {
                    // A date with no files starts at index 1.
                    _currentLogFileName = String.Format("{2}" + Path.DirectorySeparatorChar + "{0}-{1}.log", uniqueDatePart, 1, _baseLogDirName);
                }
            }
        }


        /// <summary>
        /// Initializes the log folder for the specified current date and sums up the space used by existing files.
        /// </summary>
        /// <param name="currentDate">The current date.</param>
        private void initLogFolder(DateTime currentDate)
        {
            _currentDate = currentDate;
            DirectoryInfo logDirInfo = null;
            logDirInfo = new DirectoryInfo(_baseLogDirName);
            if (!logDirInfo.Exists)
            {
                logDirInfo.Create();
            }

            // Sizes of all files, not only .log files, go into the old-files total.
            var allFiles = logDirInfo.GetFiles("*.*");
            foreach (FileInfo item in allFiles)
            {
                _oldFilesTotalLogSpace += (ulong)item.Length;
            }

            InitCurrentLogFileName();
        }

        /// <summary>
        /// Picks the current file for _currentDate among all files whose name contains the date
        /// text, so other extensions match too.
        /// </summary>
        private void InitCurrentLogFileName()
        {
            string currentDatePart = String.Format("{0:d4}-{1:d2}-{2:d2}", _currentDate.Year, _currentDate.Month, _currentDate.Day);

            DirectoryInfo logDirInfo = new DirectoryInfo(_baseLogDirName);
            if (!logDirInfo.Exists)
            {
                logDirInfo.Create();
            }

            var FilesInLogDirectory = logDirInfo.GetFiles("*.*");

            var FilesList = from s in FilesInLogDirectory
                            where s.Name.Contains(currentDatePart)
                            orderby s.Name.Length, s.Name.Substring(11, s.Name.Length - LengthOfDatePartInFileName - 1)
                            select s;
            // Last() is the highest index; with no match the name becomes <date>-1.log, and the
            // file is created by the first write.
            _currentLogFileName = FilesList.Any() 
                ? FilesList.Last().FullName
                : String.Format("{2}" + Path.DirectorySeparatorChar + "{0}-{1}.log", currentDatePart, 1, _baseLogDirName);
        }

        /// <summary>
        /// Clean ups the log dir.
        /// </summary>
        /// <param name="cursize">The cursize.</param>
        private void cleanUpLogDir(ulong cursize)
        {
            // The limit is maxLogSpace times 1024 bytes; cursize is the current file's length plus
            // the old-files total.
            if (cursize > maxLogSpace * (1024))
            {
                DirectoryInfo logDirInfo = new DirectoryInfo(_baseLogDirName);
                // Files are deleted in the order GetFiles returns them, which may include the
                // current log or the Panic file, until the total falls below the limit.
                foreach (var fileInfo in logDirInfo.GetFiles())
                {
                    cursize -= (ulong)fileInfo.Length;
                    _oldFilesTotalLogSpace -= (ulong)fileInfo.Length;
                    fileInfo.Delete();
                    if (cursize < maxLogSpace * (1024))
                    {
                        break;
                    }
                }

                // If the total is still over the limit after the loop, the current log file is
                // deleted as well.
                if (cursize > maxLogSpace * (1024))
                {
                    FileInfo f = new FileInfo(_currentLogFileName);
                    f.Delete();
                }
            }
        }

        #endregion
        #region public methods

        #endregion
        #region implementation of ILogger

        public event Action<logLevels> LogLevelChanged;
        public string LogLevel
        {
            get
            {
                lock (this)
                {
                    return _logLevel;
                }
            }
        }

        public void SetCurrentLogLevel(logLevels currentLogLevel)
        {
            lock (this)
            {
                _currentLogLevel = currentLogLevel;
                _logLevel = currentLogLevel.ToString();
                // Listeners are notified of the new level while the lock is still held.
                LogLevelChanged.InvokeSyncOnInvocationList(currentLogLevel);
            }
        }

        public void logFile(logLevels level, string fileName, byte[] fileContent)
        {
            lock (this)
            {
                try
                {
                    // Lower enum values are more severe, so Error passes at every level and
                    // Verbose passes only at Verbose.
                    if (level <= _currentLogLevel)
                    {
                        if (_baseLogDirName.Trim().Length == 0)
                        {
                            return;
                        }
                        if (fileContent == null)
                        {
                            return;
                        }
                        // The file is written into the log folder under the given name, replacing
                        // any file already there.
                        File.WriteAllBytes(Path.Combine(_baseLogDirName, fileName), fileContent);
                    }
                }
                catch (Exception ex)
                {
                    panic(ex.ToString());
                }
            }
        }

        public void logFile(logLevels level, string fileName, FileInfo f)
        {
            lock (this)
            {
                try
                {
                    if (level <= _currentLogLevel)
                    {
                        // Copies with overwrite; this overload has no check for a blank folder
                        // name.
                        File.Copy(f.FullName, Path.Combine(_baseLogDirName, fileName), true);
                    }

                }
                catch (Exception ex)
                {
                    panic(ex.ToString());
                }
            }
        }

        public void log(logLevels level, string format, params object[] args)
        {
            lock (this)
            {
                try
                {
                    // Frame 1 is the caller of this public method, and it is recorded in the trace
                    // part of the line.
                    var t = new StackTrace();
                    StackFrame f = t.GetFrame(1);
                    log(level, f.GetMethod(), format, args);
                }
                catch (Exception ex)
                {
                    // For the panic text the message is formatted again; if that also fails it
                    // stays empty, and the original exception is still reported.
                    string message = string.Empty;
                    try
                    {
                        message = String.Format(format, args);
                    }
                    catch (Exception) { }
                    panic("Log source:\n" + message + "\n\nLog PROBLEM:\n" + ex.ToString());
                }
            }
        }

        /// <summary>
        /// Takes the caller explicitly, so an ErrorManager report is traced to the method that
        /// raised it rather than to ErrorManager; exceptions are not caught here and reach the
        /// error manager unchanged.
        /// </summary>
        internal void logFromErrorManager(logLevels level, MethodBase callerToTrace, string format, params object[] args)
        {
            lock (this)
            {
                log(level, callerToTrace, format, args);
            }
        }

        private void log(logLevels level, MethodBase callerToTrace, string format, params object[] args)
        {
            if (_baseLogDirName.Trim().Length == 0)
            {
                return;
            }
            if (level <= _currentLogLevel)
            {
                string message;
                DateTime t = DateTime.Now;

                message = String.Format(format, args);
                // Builds "yyyy-MM-dd HH:mm:ss:fff Level message", with 24-hour time and
                // milliseconds as the last time field.
                message = string.Format("{0:d4}-{1:d2}-{2:d2} {3:d2}:{4:d2}:{5:d2}:{6:d3} {7} {8}",
                                                   t.Year, t.Month, t.Day, t.Hour, t.Minute, t.Second, t.Millisecond,
                                                   level.ToString(), message);
                // The trace part is appended with no separating space: the caller's
                // assembly-qualified type name, then Type.Method.
                string tracePart = "[" + callerToTrace.DeclaringType.AssemblyQualifiedName + "] [" + callerToTrace.DeclaringType.FullName + "." + callerToTrace.Name + "]";
                message += tracePart;

                // maxLogSpace is UInt64.MaxValue from the constructor, so this check always
                // passes.
                if (maxLogSpace > 0)
                {
                    // The message length in characters stands in for its size in the rollover
                    // check; the line break is not counted.
                    FileInfo fi = GetCurrentLogFile(message.Length);
                    // GetCurrentLogFile always returns a FileInfo built from _currentLogFileName,
                    // so this branch runs only when that stored name differs from the full path
                    // FileInfo reports, for example when the folder is relative.
                    if (_currentLogFileName != fi.FullName)
                    {
                        FileInfo oldFileInfo = new FileInfo(_currentLogFileName);
                        //Will not work properly on the midnight	
                        _oldFilesTotalLogSpace +=
                            (ulong)
                            fi.Length;
                        _currentLogFileName = fi.FullName;
                    }

                    // AppendText creates the file if it does not exist.
                    StreamWriter writer = fi.AppendText();
                    writer.WriteLine(message);
                    writer.Close();
                    // Refresh is needed so that Length includes the line just written before the
                    // space check.
                    fi.Refresh();
                    cleanUpLogDir((ulong)fi.Length + _oldFilesTotalLogSpace);
                }
            }
        }

        /// <summary>
        /// Returns the file the next line goes to. When the current file exists and would pass
        /// _maxFileSize, it creates the next index, then trims the date's files and updates
        /// _currentLogFileName through ReconfigureFilesOnSelectedDate. Example with a maximum of 2
        /// and files -1 and -2: -3 is created, -1 is deleted, -2 and -3 become -1 and -2, and -2 is
        /// current.
        /// </summary>
        private FileInfo GetCurrentLogFile(int length = 0)
        {
            FileInfo fi = new FileInfo(_currentLogFileName);
            if (fi.Exists && (fi.Length + length) > _maxFileSize)
            {
                // The index is the text between the last dash and the last dot; if it does not
                // parse, TryParse leaves 0 and the next file is -1.
                string partOfFileName = fi.Name.Substring(fi.Name.LastIndexOf('-') + 1, fi.Name.LastIndexOf('.') - fi.Name.LastIndexOf('-') - 1);
                int currentIndex = 1;
                int.TryParse(partOfFileName, out currentIndex);
                string fileNameToBeReplacedWith = String.Format("{3}" + Path.DirectorySeparatorChar + "{0:d4}-{1:d2}-{2:d2}-{4}.log", _currentDate.Year, _currentDate.Month, _currentDate.Day, _baseLogDirName, currentIndex + 1);
                FileInfo targetFi = new FileInfo(fileNameToBeReplacedWith);
                if (targetFi.Exists)
                {
                    // An existing file at the target index is replaced by an empty one.
                    targetFi.Delete();
                }
                targetFi.Create().Close();

                string currentDatePart = String.Format("{0:d4}-{1:d2}-{2:d2}", this._currentDate.Year, this._currentDate.Month, this._currentDate.Day);

                DirectoryInfo logDirInfo = new DirectoryInfo(_baseLogDirName);

                // Sorted the same way as in Reconfigure, so the lowest indexes are trimmed first.
                var FilesList = from s in logDirInfo.GetFiles("*.log")
                                where s.Name.Contains(currentDatePart)
                                orderby s.Name.Length, s.Name.Substring(LengthOfDatePartInFileName, s.Name.Length - LengthOfDatePartInFileName)
                                select s;


                ReconfigureFilesOnSelectedDate(FilesList, currentDatePart, true);

                return new FileInfo(_currentLogFileName);
            }
            else
            {
                return fi;
            }
        }

        /// <summary>
        /// Overwrites the Panic file with the text and then throws; if writing fails, that
        /// exception escapes instead of LogPanicException.
        /// </summary>
        private void panic(string sosMessage)
        {
            File.WriteAllText(Path.Combine(_baseLogDirName, panicFileName), sosMessage);
            throw new LogPanicException();
        }
        #endregion
    }


}
