using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using ICSharpCode.SharpZipLib.Zip;
using System.Threading;
using System.Globalization;

namespace Utilities
{
    /// <summary>
    /// Zips and unzips sets of named in-memory streams with SharpZipLib.
    /// </summary>
    public static class CompressionUtilities
    {

        /// <summary>
        /// Uncompress a zip file
        /// </summary>
        /// <exception cref="System.IO.IOException"/>
        /// <param name="compressedStream"></param>
        /// <returns>Dictionary of the file contained in the stream with their name as the key.</returns>
        public static Dictionary<string, MemoryStream> Unzip(MemoryStream compressedStream)
        {
            var streams = new Dictionary<string, MemoryStream>();

            // The ZipInputStream is never disposed, so the caller's compressed stream stays open.
            var s = new ZipInputStream(compressedStream);
            while (true)
            {
                ZipEntry theEntry = s.GetNextEntry();
                if (theEntry == null)
                {
                    break;
                }
                if (theEntry.IsDirectory)
                {
                    continue;
                }

                // Directory parts are dropped from entry names. When a file name is already taken,
                // the full entry name is used as the key instead; an entry at the root then takes
                // the file name over.
                string fileName = Path.GetFileName(theEntry.Name);

                // get the file data we want
                var data = new MemoryStream();
                s.CopyTo(data);

                // An entry is kept when its size is unknown (negative) or when at least its
                // declared size was read. Shorter data is silently skipped.
                if (theEntry.Size < 0 || data.Length >= theEntry.Size)
                {
                    data.Position = 0;
                    streams[streams.ContainsKey(fileName) ? theEntry.Name : fileName] = data;
                }
            }
            return streams;
        }

        /// <summary>
        /// Compresses multipe files to a single zipfile.
        /// </summary>
        /// <param name="streamsToInclude">
        /// The collection of files (named streams) that will be compressed into the resulting zip file.
        /// </param>
        /// <returns>A compressed (zipped) stream containing all the items to include.</returns>
        public static MemoryStream CompressStreamsToZipStream(Dictionary<string, MemoryStream> streamsToInclude)
        {
            var cultureInfoBackUp = Thread.CurrentThread.CurrentCulture;
            // The current culture is switched to invariant while entries are written and restored
            // afterwards. An exception in between leaves it switched.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;

            var memoryStream = new MemoryStream();
            // The ZipOutputStream is finished but not closed, because closing it would also close
            // the MemoryStream that is returned.
            var s = new ZipOutputStream(memoryStream);

            s.SetLevel(7); // 0 - store only to 9 - means best compression

            foreach (var fileName in streamsToInclude.Keys)
            {
                var stream = streamsToInclude[fileName];
                // Position is reset because the loop reads from the start of each stream.
                stream.Position = 0;

                // Setting Size up front records the entry length in the header.
                var entry = new ZipEntry(fileName)
                {
                    DateTime = DateTime.Now,
                    Size = stream.Length
                };

                s.PutNextEntry(entry);

                s.Write(stream.ToArray(), 0, (int)stream.Length);
                s.CloseEntry();
            }

            s.Finish();

            Thread.CurrentThread.CurrentCulture = cultureInfoBackUp;

            // The returned stream is positioned at its end, so callers must rewind it before
            // reading.
            return memoryStream;
        }
    }
}
