/*
 * Displays a live log of length-prefixed binary packets read from a network stream, and can also
 * append each line to a Console.log file. Assigning TerminalStream starts a background thread.
 * That thread reads a four-byte big-endian length and then the body, places the body in a locked
 * list, and asynchronously drains the list onto the UI dispatcher. On the UI thread each body is
 * formatted as decimal, hex or characters and stamped with the time. It is written to the log file
 * while logging is on and added to Messages, which keeps only the newest 50 entries.
 */
using Common.ASCII;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.IO;
using System.Linq;
using System.Net.Sockets;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using Common;
using GalaSoft.MvvmLight;
using GalaSoft.MvvmLight.CommandWpf;

using Managers;
using UIController.Base;
using ApplicationDiagnostics;

namespace DrabeVan.Controls.TerminalControl
{
    /// <summary>
    /// One displayed terminal line: the formatted timestamp and the converted packet text.
    /// </summary>
    public class MessageFormat
    {
        public string Time
        {
            get;
            set;
        }

        public string Message
        {
            get;
            set;
        }
    }

    public class Terminal : SolverelControl
    {
        /// <summary>
        /// Value 1 selects the long timestamp with milliseconds in CreateMessage; any other value
        /// gives the short date and time.
        /// </summary>
        public new static readonly DependencyProperty TimestampFormatProperty =
           DependencyProperty.Register("TimestampFormat", typeof(int), typeof(Terminal), new UIPropertyMetadata(1));

        /// <summary>
        /// Value 1 shows bytes as decimal and 2 as two-digit hex; anything else shows them as
        /// characters, as handled in ConvertMessage.
        /// </summary>
        public new static readonly DependencyProperty CharsFormatProperty =
          DependencyProperty.Register("CharsFormat", typeof(int), typeof(Terminal), new UIPropertyMetadata(1));

        public new static readonly DependencyProperty DisplayTimestampProperty =
            DependencyProperty.Register("DisplayTimestamp", typeof(bool), typeof(Terminal), new UIPropertyMetadata(true));
        /// <summary>
        /// Setting a non-null stream goes through PropertyChangedCallback, which replaces the
        /// reader thread.
        /// </summary>
        public static readonly DependencyProperty TerminalStreamProperty = DependencyProperty.Register("TerminalStream", typeof(Stream), typeof(Terminal), new UIPropertyMetadata(null, PropertyChangedCallback));

        public static readonly DependencyProperty PrintSpecialCharsProperty = DependencyProperty.Register("PrintSpecialChars", typeof(bool), typeof(Terminal), new UIPropertyMetadata());
        /// <summary>
        /// Changing the folder recomputes _filePath as that folder plus Console.log, or as the
        /// application data folder when the value is cleared.
        /// </summary>
        public static readonly DependencyProperty LogFileFolderProperty =
            DependencyProperty.Register("LogFileFolder", typeof(string), typeof(Terminal), new UIPropertyMetadata(null, OnLogFileFolderChanged));
        public static readonly DependencyProperty AutomaticallyStartConsoleLoggingProperty =
           DependencyProperty.Register("AutomaticallyStartConsoleLogging", typeof(bool), typeof(Terminal), new UIPropertyMetadata());
        public static readonly DependencyProperty ResetConsoleLoggingWhenStartedProperty =
          DependencyProperty.Register("ResetConsoleLoggingWhenStarted", typeof(bool), typeof(Terminal), new UIPropertyMetadata());

        // This is the max allowed number of messages in messages collection. When number is reached newly incomeing messages
        // will remove first messages from list
        private const int MAX_NUMBER_OF_MESSAGES = 50;
        // This is the collection of messages
        private List<byte[]> _messageQueue;
        /// <summary>
        /// The current reader thread, kept so that a later stream assignment can abort it before
        /// starting another one.
        /// </summary>
        private Thread _workingThread;
        /// <summary>
        /// A null or empty folder falls back to the common application data folder from
        /// VersionManager; in both cases _filePath ends in Console.log.
        /// </summary>
        private static void OnLogFileFolderChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var terminal = d as Terminal;
            if (terminal == null)
            {
                return;
            }
            if (string.IsNullOrEmpty((string)e.NewValue))
            {
                terminal._filePath = new VersionManager().CommonApplicationDataFolder;
                terminal._filePath = Path.Combine(terminal._filePath, "Console.log");
                return;
            }
            terminal._filePath = Path.Combine((string)e.NewValue, "Console.log");
        }
        #region DependencyProperties

        /// <summary>
        /// Runs when TerminalStream changes, and a null value leaves any running reader in place. A
        /// new stream first aborts the previous reader so the old thread stops reading. It then
        /// starts a reader on the stream cast to NetworkStream, and turns file logging on when
        /// AutomaticallyStartConsoleLogging is set.
        /// </summary>
        private static void PropertyChangedCallback(DependencyObject dependencyObject, DependencyPropertyChangedEventArgs dependencyPropertyChangedEventArgs)
        {

            var control = dependencyObject as Terminal;
            if (control.TerminalStream != null)
            {
                if (control._workingThread != null)
                {
                    control._workingThread.Abort();
                }
                control._workingThread = control.StartTheThread(control.TerminalStream as NetworkStream, control);
                if (control.AutomaticallyStartConsoleLogging)
                {
                    control.StartLoggingToFileCommandExecuted();
                }
            }
        }

        #endregion

        /// <summary>
        /// Runs RealStart on a background thread, which does not keep the process alive, and
        /// returns the thread so the caller can abort it later.
        /// </summary>
        private Thread StartTheThread(NetworkStream stream, Terminal control)
        {
            Thread readThread = new Thread(() => RealStart(stream, control));
            readThread.IsBackground = true;
            readThread.Start();
            return readThread;
        }

        /// <summary>
        /// Reader loop: while the stream can be read it polls DataAvailable, then reads one packet
        /// as a four-byte length header followed by that many body bytes. A header read that
        /// returns zero bytes means the stream ended, and the method returns. A negative length or
        /// a short body ends the loop, and exceptions are caught and end the thread.
        /// </summary>
        private void RealStart(NetworkStream stream, Terminal control)
        {
            byte _numberOfBytesForPacketHeader = 4;
            try
            {
                while (stream.CanRead)
                {
                    if (stream.DataAvailable)
                    {
                        int receiveNumBytes = _numberOfBytesForPacketHeader;
                        byte[] receivePacketHeaderBuffer = new byte[_numberOfBytesForPacketHeader];
                        // Read may return fewer bytes than asked, so the header is filled by
                        // offset until all four bytes arrive; for example, reads of 3 and then 1
                        // bytes land at offsets 0 and 3.
                        while (receiveNumBytes > 0)
                        {
                            int headerRead = stream.Read(receivePacketHeaderBuffer, _numberOfBytesForPacketHeader - receiveNumBytes, receiveNumBytes);
                            if (headerRead <= 0)
                                return;
                            receiveNumBytes -= headerRead;
                        }
                        int receivePacketBodyNumBytes = ConvertFromBytesToInt(receivePacketHeaderBuffer);
                        // A header whose first byte has its top bit set decodes as negative and
                        // stops reading.
                        if (receivePacketBodyNumBytes < 0)
                            break;

                        // A zero length gives an empty body, which is still queued and shown as an
                        // empty message.
                        byte[] receivePacketBodyBuffer = ReadPacketBody(stream, receivePacketBodyNumBytes);
                        if (receivePacketBodyBuffer == null)
                            break;

                        // The list is shared with dispatchQueue, which drains it under the same
                        // lock.
                        lock (_messageQueue)
                        {
                            _messageQueue.Add(receivePacketBodyBuffer);

                            // Let dispatcher do the dispatch
                            Action<Terminal> act = dispatchQueue;
                            // dispatchQueue runs asynchronously so the reader does not wait for
                            // the UI, and it drains everything queued so far, so one call may
                            // deliver several packets.
                            act.BeginInvoke(control, null, null);
                        }
                    }
                }

            }
            catch (Exception ex)
            {

            }
        }

        /// <summary>
        /// Reads exactly length bytes in chunks of at most 4096 and returns them, or returns null
        /// if the stream ends first. Example: a length of 10000 is read as 4096, 4096 and 1808
        /// bytes when each read fills its request.
        /// </summary>
        private static byte[] ReadPacketBody(NetworkStream stream, int length)
        {
            using (var body = new MemoryStream())
            {
                byte[] chunk = new byte[Math.Min(length, 4096)];
                int remaining = length;
                while (remaining > 0)
                {
                    int read = stream.Read(chunk, 0, Math.Min(chunk.Length, remaining));
                    if (read <= 0)
                        return null;
                    body.Write(chunk, 0, read);
                    remaining -= read;
                }
                return body.ToArray();
            }
        }



        // Dispatch
        private void dispatchQueue(Terminal control)
        {
            // Removes queued bodies oldest first and posts each one to the application dispatcher,
            // so AddMessage runs on the UI thread in arrival order.
            lock (_messageQueue)
            {
                while (_messageQueue.Any())
                {
                    // Get the message
                    byte[] messageToSend = _messageQueue.First();

                    // Remove the message from the queue
                    _messageQueue.Remove(messageToSend);

                    // Dispatch the message
                    Application.Current.Dispatcher.BeginInvoke(new System.Action(() => control.AddMessage(messageToSend)));
                }
            }
        }

        /// <summary>
        /// Formats the body with the current TimestampFormat and CharsFormat, read here on the UI
        /// thread. It then scrolls the template's scroll viewer down when one was found.
        /// </summary>
        private void AddMessage(byte[] buff)
        {
            CreateMessage(buff, TimestampFormat, CharsFormat);
            if (_scrollViewer != null)
            {
                _scrollViewer.ScrollToBottom();
            }
        }


        #region Private members

        #region Commands

        private ICommand _clearCommand;
        private ICommand _timestampFormatCommand;
        private ICommand _charsFormatFormatCommand;
        private ScrollViewer _scrollViewer;
        private ICommand _changePrintSpecCharCommand;
        private ICommand _startLoggingToFileCommand;
        private ICommand _clearLogFileCommand;
        private ICommand _stopLoggingToFileCommand;
        /// <summary>
        /// Full path of Console.log. It is set in the constructor and by OnLogFileFolderChanged,
        /// and reset in CreateMessage when it is empty or its folder cannot be created.
        /// </summary>
        private string _filePath;
        /// <summary>
        /// True while ClearLogFileCommandExecuted truncates the file; CreateMessage skips writing
        /// while it is set.
        /// </summary>
        private bool _fileClearing;
        /// <summary>
        /// Whether file logging is on. It gates the file write in CreateMessage and the CanExecute
        /// of the start and stop commands.
        /// </summary>
        private bool _isFileLoggingExecuted;

        #endregion

        #endregion

        /// <summary>
        /// Constructor of Terminal Control
        /// </summary>
        public Terminal()
        {

            Messages = new ObservableCollection<MessageFormat>();
            _messageQueue = new List<byte[]>();
            // At construction LogFileFolder still holds its null default, so the log goes to the
            // application data folder until a folder is set.
            _filePath = LogFileFolder ?? new VersionManager().CommonApplicationDataFolder;
            _filePath = Path.Combine(_filePath, "Console.log");
        }

        public override void OnApplyTemplate()
        {
            // Looks up the scroll viewer by name; if the template has none, AddMessage skips
            // scrolling.
            _scrollViewer = GetTemplateChild("MainScrollViewer") as ScrollViewer;
        }

        #region Public properties

        public bool PrintSpecialChars
        {
            get { return (bool)GetValue(PrintSpecialCharsProperty); }
            set { SetValue(PrintSpecialCharsProperty, value); }
        }

        public bool AutomaticallyStartConsoleLogging
        {
            get { return (bool)GetValue(AutomaticallyStartConsoleLoggingProperty); }
            set { SetValue(AutomaticallyStartConsoleLoggingProperty, value); }
        }
        public bool ResetConsoleLoggingWhenStarted
        {
            get { return (bool)GetValue(ResetConsoleLoggingWhenStartedProperty); }
            set { SetValue(ResetConsoleLoggingWhenStartedProperty, value); }
        }


        public Stream TerminalStream
        {
            get { return (Stream)GetValue(TerminalStreamProperty); }
            set { SetValue(TerminalStreamProperty, value); }
        }

        public string LogFileFolder
        {
            get { return (string)GetValue(LogFileFolderProperty); }
            set { SetValue(LogFileFolderProperty, value); }
        }

        #endregion

        // Message collection
        public ObservableCollection<MessageFormat> Messages
        {
            get;
            set;
        }

        // Event when clear command btn is pressed
        public ICommand ClearCommand
        {
            // Created once on first access, and enabled only while there are messages to clear.
            get { return _clearCommand ?? (_clearCommand = new RelayCommand(ClearCommandExecuted, CanClearCommandExecuted)); }
        }

        public ICommand StartLoggingToFileCommand
        {
            // Start is enabled only while logging is off and Stop only while it is on, so the two
            // commands alternate.
            get { return _startLoggingToFileCommand ?? (_startLoggingToFileCommand = new RelayCommand(StartLoggingToFileCommandExecuted, () => !_isFileLoggingExecuted)); }
        }
        public ICommand StopLoggingToFileCommand
        {
            get { return _stopLoggingToFileCommand ?? (_stopLoggingToFileCommand = new RelayCommand(StopLoggingToFileCommandExecuted, () => _isFileLoggingExecuted)); }
        }
        public ICommand ClearLogFileCommand
        {
            get { return _clearLogFileCommand ?? (_clearLogFileCommand = new RelayCommand(ClearLogFileCommandExecuted)); }
        }

        private bool CanClearCommandExecuted()
        {
            // Disable if there is no messages
            return Messages.Count > 0;
        }

        private void ClearCommandExecuted()
        {
            // Clear all messsages
            Messages.Clear();
        }

        private void StartLoggingToFileCommandExecuted()
        {
            _isFileLoggingExecuted = true;
        }
        private void StopLoggingToFileCommandExecuted()
        {
            _isFileLoggingExecuted = false;
        }
        private void ClearLogFileCommandExecuted()
        {
            // Truncates the log only after the user confirms with OK in a translated message box.
            // Opening a StreamWriter with append set to false empties the file.
            if (UIController.Base.WindowManager.Instance.ShowMessageBox(UIController.Base.WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.DoClearLogFile", "Text", ""),
                 UIController.Base.WindowManager.Instance.UIControllerComponent.LanguagesManager.Translate("PopupMessage.ClearLogFileHeader", "Text", ""), MessageBoxButton.OKCancel) == MessageBoxResult.OK)
            {
                // While this flag is set, CreateMessage does not append to the file during
                // truncation.
                _fileClearing = true;
                StreamWriter sw = new StreamWriter(_filePath, false);

                sw.Close();
                _fileClearing = false;
            }
        }
        /// <summary>
        /// This method converts first four bytes so we will know the count of message
        /// </summary>
        /// <param name="buff"></param>
        /// <returns></returns>
        private static int ConvertFromBytesToInt(byte[] buff)
        {
            // Decodes the header as a big-endian 32-bit integer: byte 3 is shifted by 0 bits, byte
            // 2 by 8, byte 1 by 16 and byte 0 by 24. Example: 00 00 01 02 gives 1*256 + 2 = 258.
            int result = 0;
            int j = 3;
            int k = 0;
            while (j >= 0)
            {
                result += (buff[j] & 0xff) << 8 * k;
                j--;
                k++;
            }
            return result;
        }


        /// <summary>
        /// Formats message to a correct format
        /// </summary>
        /// <param name="readBytes"></param>
        /// <param name="timestampFormat"></param>
        /// <param name="charsFormat"></param>
        private void CreateMessage(byte[] readBytes, int timestampFormat, int charsFormat)
        {
            // Formatting, file writing and the collection update run as one dispatcher action, so
            // Messages is changed on the control's thread.
            base.Dispatcher.BeginInvoke(new System.Action(() =>
            {
                string message = ConvertMessage(readBytes, charsFormat);
                // Format 1 uses month/day/year with hours, minutes, seconds, milliseconds and
                // AM/PM; other values use the culture's short date and short time.
                string timestamp = (timestampFormat == 1) ? DateTime.Now.ToString("MM/dd/yyyy hh:mm:ss:fff tt") :
                  string.Format("{0} {1}", DateTime.Now.ToShortDateString(), DateTime.Now.ToShortTimeString());
                if (_isFileLoggingExecuted && !_fileClearing)
                {
                    // An empty _filePath falls back to the application data folder. A missing
                    // folder is created, and if that fails the path is reset to the default and
                    // the error is logged.
                    if (string.IsNullOrEmpty(_filePath))
                    {
                        _filePath = Path.Combine(new VersionManager().CommonApplicationDataFolder, "Console.log");
                    }
                    string dirPath = Path.GetDirectoryName(_filePath);
                    if (!Directory.Exists(dirPath))
                    {
                        try
                        {
                            Directory.CreateDirectory(dirPath);
                        }
                        catch (Exception eg)
                        {
                            _filePath = Path.Combine(new VersionManager().CommonApplicationDataFolder, "Console.log");
                            Diagnostics.Logger.log(logLevels.Error, "Connot create Console.log directory" + eg.ToString());
                        }
                    }
                    // Each line is appended as the timestamp, '> ' and then the message, and the
                    // file is closed after every line.
                    var sw = new StreamWriter(_filePath, true);
                    sw.WriteLine("{0}> {1}", timestamp, message);
                    sw.Close();
                }
                // Add message to a the message collection
                Messages.Add(new MessageFormat { Message = message, Time = timestamp });

                // If number of messages in collection is equal to max number of messages remove first message from collection
                if (Messages.Count > MAX_NUMBER_OF_MESSAGES)
                    Messages.Remove(Messages.First());
            }));
        }

        /// <summary>
        /// Assigns only when the value differs, so a repeated choice does not set the property
        /// again.
        /// </summary>
        private void TimestampFormatCommandExecuted(int value)
        {
            if (value != TimestampFormat)
                TimestampFormat = value;
        }

        private void CharsFormatFormatCommandExecuted(int value)
        {
            if (value != CharsFormat)
                CharsFormat = value;
        }

        /// <summary>
        /// Builds the display text byte by byte, using the Ascii entry whose Dec value matches the
        /// byte. Format 1 gives decimal and format 2 gives two-digit hex, each followed by a space;
        /// for example, bytes 72 and 10 become '72 10 ' or '48 0A '.
        /// </summary>
        private string ConvertMessage(byte[] bytes, int charsFormat)
        {
            string message = "";
            for (int i = 0; i < bytes.Count(); i++)
            {
                byte currentByte = bytes[i];
                Ascii ascii = AsciiTableList.ListAscii.First(s => s.Dec == currentByte);
                if (charsFormat == 1)
                {
                    message += string.Format("{0} ", ascii.Dec);
                }
                else if (charsFormat == 2)
                {
                    message += string.Format("{0:X2} ", ascii.Dec);
                }
                else
                {
                    // Character mode: with PrintSpecialChars on, a space stays a space, and a CR
                    // followed by LF collapses to one newline with the LF skipped. Otherwise bytes
                    // 0 to 127 use the table's symbol, and bytes of 128 and above become '<$',
                    // hex, '>'; for example, 200 gives '<$C8>'.
                    string symbol;
                    if (PrintSpecialChars && ascii.Dec == 32)
                    {
                        symbol = " ";
                    }
                    else if (PrintSpecialChars && (ascii.Dec == 13 && i + 1 < bytes.Length && bytes[i + 1] == 10))
                    {
                        symbol = "\n";
                        i++;
                    }
                    else
                    {
                        if (ascii.Dec < 128)
                            symbol = ascii.Symbol;
                        else
                            symbol = string.Format("<${0:X}>", ascii.Dec);
                    }

                    message += symbol;

                }
            }
            return message;
        }

        public int TimestampFormat
        {
            get { return (int)GetValue(TimestampFormatProperty); }
            set { SetValue(TimestampFormatProperty, value); }
        }

        public int CharsFormat
        {
            get { return (int)GetValue(CharsFormatProperty); }
            set { SetValue(CharsFormatProperty, value); }
        }

        public bool DisplayTimestamp
        {
            get { return (bool)GetValue(DisplayTimestampProperty); }
            set { SetValue(DisplayTimestampProperty, value); }
        }


        public ICommand TimestampFormatCommand
        {
            // Receives the format number as an int command parameter from the binding.
            get { return _timestampFormatCommand ?? (_timestampFormatCommand = new RelayCommand<int>(TimestampFormatCommandExecuted)); }
        }


        public ICommand CharsFormatFormatCommand
        {
            get { return _charsFormatFormatCommand ?? (_charsFormatFormatCommand = new RelayCommand<int>(CharsFormatFormatCommandExecuted)); }
        }

        public ICommand ChangePrintSpecCharCommand
        {
            // Flips PrintSpecialChars, which affects only messages converted afterwards, not lines
            // already shown.
            get { return _changePrintSpecCharCommand ?? (_changePrintSpecCharCommand = new RelayCommand(() => PrintSpecialChars = !PrintSpecialChars)); }
        }
    }
}
