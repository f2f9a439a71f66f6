/*
 * Declares the log levels and the logger contract; Logger writes a message only when its level is
 * at or below the current level, so Verbose admits all three.
 */
using System;
using System.IO;

namespace ApplicationDiagnostics
{
    public enum logLevels { Error = 0, Information = 1, Verbose = 2 };

    public interface ILogger
    {

        event Action<logLevels> LogLevelChanged;

        void log(logLevels level, string format, params object[] args);
        void logFile(logLevels level, string fileName, byte[] fileContent);
        void logFile(logLevels level, string fileName, FileInfo f);
        string LogLevel { get; }
        void SetCurrentLogLevel(logLevels currentLogLevel);
        void Reconfigure(int maxFileSize, int maxNumberOfFiles);
    }
}
