/*
 * Checks that named streams packed into one zip come back out of Unzip with the same bytes, and
 * how entry names become keys on the way back. The streams cover a large random blob, short texts,
 * a name with a folder part and an empty stream, so each case is compared on its own. Folder
 * entries and two files of the same name in different folders show which names keep their folder.
 */
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Utilities;
using Xunit;

namespace IVS.Tests.Foundation
{
    /// <summary>
    /// The zip of named streams that backup/restore and the job packages write and read back.
    /// </summary>
    public class CompressionUtilitiesTests
    {
        [Fact]
        public void CompressedStreams_UnzipBackToTheSameNamesAndBytes_WithFoldersDroppedFromNames()
        {
            // The fixed seed 7 gives the same 70000 bytes on every run, so a failure can be
            // repeated.
            var backup = new byte[70000];
            new System.Random(7).NextBytes(backup);
            var streams = new Dictionary<string, MemoryStream>
            {
                { "Backup.bin", new MemoryStream(backup) },
                { "Info.txt", new MemoryStream(Encoding.UTF8.GetBytes("device info")) },
                { "jobs/Default.xml", new MemoryStream(Encoding.UTF8.GetBytes("<job />")) },
                { "Empty.dat", new MemoryStream() }
            };
            // The culture is taken before compressing so the check after the call can show the
            // call leaves the thread's culture object in place.
            CultureInfo before = Thread.CurrentThread.CurrentCulture;

            MemoryStream zip = CompressionUtilities.CompressStreamsToZipStream(streams);

            Assert.Same(before, Thread.CurrentThread.CurrentCulture);
            // Unzip is handed the zip from its start.
            zip.Position = 0;
            Dictionary<string, MemoryStream> unzipped = CompressionUtilities.Unzip(zip);
            // Keys are sorted only to compare them; jobs/Default.xml comes back as Default.xml, so
            // the folder part is dropped from that name.
            Assert.Equal(new[] { "Backup.bin", "Default.xml", "Empty.dat", "Info.txt" }, unzipped.Keys.OrderBy(k => k));
            Assert.Equal(backup, unzipped["Backup.bin"].ToArray());
            Assert.Equal("device info", Encoding.UTF8.GetString(unzipped["Info.txt"].ToArray()));
            Assert.Equal("<job />", Encoding.UTF8.GetString(unzipped["Default.xml"].ToArray()));
            Assert.Empty(unzipped["Empty.dat"].ToArray());
            // The unzipped streams are expected at position 0, ready to read without rewinding.
            Assert.Equal(0, unzipped["Backup.bin"].Position);
        }

        [Fact]
        public void Unzip_KeepsFolderEntriesOutAndTwoEntriesOfTheSameFileNameInDifferentFolders()
        {
            // Two folder entries and one Info.txt under each folder.
            var streams = new Dictionary<string, MemoryStream>
            {
                { "master/", new MemoryStream() },
                { "slave1/", new MemoryStream() },
                { "master/Info.txt", new MemoryStream(Encoding.UTF8.GetBytes("master")) },
                { "slave1/Info.txt", new MemoryStream(Encoding.UTF8.GetBytes("slave")) }
            };
            MemoryStream zip = CompressionUtilities.CompressStreamsToZipStream(streams);
            zip.Position = 0;

            Dictionary<string, MemoryStream> unzipped = CompressionUtilities.Unzip(zip);
            // The folder entries give no keys, and the two Info.txt files don't collide: master's
            // file takes the bare name and slave1's keeps its folder.
            Assert.Equal(new[] { "Info.txt", "slave1/Info.txt" }, unzipped.Keys.OrderBy(k => k));
            Assert.Equal("master", Encoding.UTF8.GetString(unzipped["Info.txt"].ToArray()));
            Assert.Equal("slave", Encoding.UTF8.GetString(unzipped["slave1/Info.txt"].ToArray()));
        }
    }
}
