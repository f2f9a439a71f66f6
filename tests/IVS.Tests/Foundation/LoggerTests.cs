using System;
using System.Collections.Generic;
using System.IO;
using ApplicationDiagnostics;
using Xunit;

namespace IVS.Tests.Foundation
{
    /// <summary>
    /// The logger the program builds at start (Diagnostics over the log folder), as job 1 makes it
    /// and job 32 changes its level.
    /// </summary>
    public class LoggerTests : IDisposable
    {
        private readonly string _logFolder = Path.Combine(Path.GetTempPath(), "ivs-log-" + Guid.NewGuid().ToString("N"));

        public void Dispose()
        {
            if (Directory.Exists(_logFolder))
            {
                Directory.Delete(_logFolder, true);
            }
        }

        private string TodaysLogFile()
        {
            DateTime now = DateTime.Now;
            return Path.Combine(_logFolder, string.Format("{0:d4}-{1:d2}-{2:d2}-1.log", now.Year, now.Month, now.Day));
        }

        [Fact]
        public void Log_WritesAtTheCurrentLevelAndDropsLessSevereEntries_UntilTheLevelIsChanged()
        {
            ILogger logger = new Diagnostics(_logFolder).Logger;
            var announced = new List<logLevels>();
            logger.LogLevelChanged += announced.Add;

            logger.log(logLevels.Information, "shown at start {0}", 1);
            logger.log(logLevels.Verbose, "hidden at start {0}", 2);
            logger.SetCurrentLogLevel(logLevels.Verbose);
            logger.log(logLevels.Verbose, "shown when verbose {0}", 3);
            logger.SetCurrentLogLevel(logLevels.Error);
            logger.log(logLevels.Information, "hidden when errors only {0}", 4);
            logger.log(logLevels.Error, "shown when errors only {0}", 5);

            Assert.Equal(new[] { TodaysLogFile() }, Directory.GetFiles(_logFolder));
            string text = File.ReadAllText(TodaysLogFile());
            Assert.Contains("Information shown at start 1", text);
            Assert.DoesNotContain("hidden at start", text);
            Assert.Contains("Verbose shown when verbose 3", text);
            Assert.DoesNotContain("hidden when errors only", text);
            Assert.Contains("Error shown when errors only 5", text);
            Assert.Contains("[" + typeof(LoggerTests).FullName + ".", text);
            Assert.Equal(new[] { logLevels.Verbose, logLevels.Error }, announced.ToArray());
            Assert.Equal("Error", logger.LogLevel);
        }

        [Fact]
        public void LogFile_SavesTheContentInTheLogFolder_OnlyAtTheCurrentLevel()
        {
            ILogger logger = new Diagnostics(_logFolder).Logger;
            byte[] schema = { 60, 120, 115, 62, 0, 255 };

            logger.logFile(logLevels.Information, "JobSchema.xsd", schema);
            logger.logFile(logLevels.Verbose, "LastGetJob.xml", new byte[] { 1 });

            Assert.Equal(schema, File.ReadAllBytes(Path.Combine(_logFolder, "JobSchema.xsd")));
            Assert.False(File.Exists(Path.Combine(_logFolder, "LastGetJob.xml")));
        }
    }
}
