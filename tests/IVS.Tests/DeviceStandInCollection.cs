using System;
using System.IO;
using System.Threading;
using Xunit;

namespace IVS.Tests
{
    /// <summary>
    /// The tests that talk to the device stand-in, one at a time. Under Mono a socket connect
    /// completes on a pool thread, and the managers' events keep pool threads waiting on their
    /// locks; the pool starts with enough threads that a connect to 127.0.0.1 is not timed out
    /// while the pool slowly grows.
    /// </summary>
    [CollectionDefinition("DeviceStandIn")]
    public class DeviceStandInCollection : ICollectionFixture<DeviceStandInCollection.PoolThreads>
    {
        /// <summary>
        /// Deletes a test's temporary folder: the Thrift client's collectors stop asynchronously
        /// and may still write their last files in it (their log is elsewhere).
        /// </summary>
        public static void DeleteFolder(string folder)
        {
            for (int attempt = 0; ; attempt++)
            {
                try
                {
                    Directory.Delete(folder, true);
                    return;
                }
                catch (IOException) when (attempt < 20)
                {
                    Thread.Sleep(100);
                }
            }
        }

        public class PoolThreads
        {
            public PoolThreads()
            {
                int workers, completions;
                ThreadPool.GetMinThreads(out workers, out completions);
                ThreadPool.SetMinThreads(Math.Max(workers, 64), Math.Max(completions, 64));
            }
        }
    }
}
