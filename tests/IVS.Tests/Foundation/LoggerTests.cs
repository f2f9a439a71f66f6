/*
 * Exercises the logger that Diagnostics builds over a log folder: filtering by level, numbered
 * daily log files and their rollover, and saving whole files. Each test gets its own temporary
 * folder named with a new GUID, and Dispose deletes it with its contents, so files from one test
 * never reach another. TodaysLogFile builds the file name the tests expect from the local date and
 * a file number.
 */
using System;
using System.Collections.Generic;
using System.IO;
using ApplicationDiagnostics;
using Xunit;

namespace IVS.Tests.Foundation
{
    /// <summary>
    /// The logger the program builds at start (Diagnostics over the log folder), as the start makes it
    /// and the log level option changes its level.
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

        private string TodaysLogFile(int number = 1)
        {
            DateTime now = DateTime.Now;
            // The d4 and d2 formats pad with zeros, so month 3 and day 7 become 03 and 07; the
            // file number is not padded, giving -1.log or -10.log.
            return Path.Combine(_logFolder, string.Format("{0:d4}-{1:d2}-{2:d2}-{3}.log", now.Year, now.Month, now.Day, number));
        }

        [Fact]
        public void Log_WritesAtTheCurrentLevelAndDropsLessSevereEntries_UntilTheLevelIsChanged()
        {
            ILogger logger = new Diagnostics(_logFolder).Logger;
            var announced = new List<logLevels>();
            // Each SetCurrentLogLevel call is expected to raise LogLevelChanged once with its new
            // level; the list collects them for the check at the end.
            logger.LogLevelChanged += announced.Add;

            logger.log(logLevels.Information, "shown at start {0}", 1);
            // Verbose is below the starting level, so this entry must not reach the file.
            logger.log(logLevels.Verbose, "hidden at start {0}", 2);
            logger.SetCurrentLogLevel(logLevels.Verbose);
            logger.log(logLevels.Verbose, "shown when verbose {0}", 3);
            logger.SetCurrentLogLevel(logLevels.Error);
            logger.log(logLevels.Information, "hidden when errors only {0}", 4);
            logger.log(logLevels.Error, "shown when errors only {0}", 5);

            // All entries, across the level changes, land in the single file numbered 1.
            Assert.Equal(new[] { TodaysLogFile() }, Directory.GetFiles(_logFolder));
            string text = File.ReadAllText(TodaysLogFile());
            Assert.Contains("Information shown at start 1", text);
            Assert.DoesNotContain("hidden at start", text);
            Assert.Contains("Verbose shown when verbose 3", text);
            Assert.DoesNotContain("hidden when errors only", text);
            Assert.Contains("Error shown when errors only 5", text);
            // Each entry carries the calling type's full name in brackets, followed by a dot.
            Assert.Contains("[" + typeof(LoggerTests).FullName + ".", text);
            Assert.Equal(new[] { logLevels.Verbose, logLevels.Error }, announced.ToArray());
            Assert.Equal("Error", logger.LogLevel);
        }

        [Fact]
        public void Log_RollsOverPastTheNinthFileOfTheDay_InNumberOrder_AlsoWhenTrimmedAndAfterARestart()
        {
            ILogger logger = new Diagnostics(_logFolder).Logger;
            // Every entry is longer than 100 characters, so each one starts a file of its own.
            logger.Reconfigure(100, 20);
            for (int entry = 1; entry <= 11; entry++)
            {
                logger.log(logLevels.Information, "entry {0}.", entry);
            }

            // Eleven entries give files 1 to 11, with the last two entries in files 10 and 11, so
            // numbering goes on past the ninth file in order.
            Assert.Equal(11, Directory.GetFiles(_logFolder).Length);
            Assert.Contains("entry 10.", File.ReadAllText(TodaysLogFile(10)));
            Assert.Contains("entry 11.", File.ReadAllText(TodaysLogFile(11)));

            // Lowering the second argument to 10 drops the oldest file and shifts the rest down:
            // entry 2 is then in file 1 and entry 11 in file 10.
            logger.Reconfigure(100, 10);

            Assert.Equal(10, Directory.GetFiles(_logFolder).Length);
            Assert.Contains("entry 2.", File.ReadAllText(TodaysLogFile(1)));
            Assert.Contains("entry 11.", File.ReadAllText(TodaysLogFile(10)));

            // A new Diagnostics on the same folder acts as a restart; its entry continues in file
            // 10, the highest number present.
            new Diagnostics(_logFolder).Logger.log(logLevels.Information, "entry {0}.", 12);

            Assert.Contains("entry 12.", File.ReadAllText(TodaysLogFile(10)));
        }

        [Fact]
        public void LogFile_SavesTheContentInTheLogFolder_OnlyAtTheCurrentLevel()
        {
            ILogger logger = new Diagnostics(_logFolder).Logger;
            // The bytes include 0 and 255, so the check shows the content is written byte for
            // byte.
            byte[] schema = { 60, 120, 115, 62, 0, 255 };

            logger.logFile(logLevels.Information, "JobSchema.xsd", schema);
            logger.logFile(logLevels.Verbose, "LastGetJob.xml", new byte[] { 1 });

            Assert.Equal(schema, File.ReadAllBytes(Path.Combine(_logFolder, "JobSchema.xsd")));
            // The Verbose file is below the starting level, so it is not written.
            Assert.False(File.Exists(Path.Combine(_logFolder, "LastGetJob.xml")));
        }
    }
}
