using System;
using System.IO;
using System.Linq;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using DeviceStandIn;
using DomainObjects.StatisticsDiagnostics;
using Utilities;
using Xunit;

namespace IVS.Tests.Domain
{
    /// <summary>
    /// The tables a device sends before it has read anything, as IVSDevice checks and parses them.
    /// </summary>
    public partial class StatisticsDiagnosticsTests
    {
        private static MemoryStream Table(string schemaName, byte[] deviceFile)
        {
            // Unzip yields the archive's entries by name; Single throws unless the file holds
            // exactly one, which fails the test.
            MemoryStream table = CompressionUtilities.Unzip(new MemoryStream(deviceFile)).Values.Single();
            Assert.True(XmlUtilities.IsStreamValid(table, DomainFixture.Schema(schemaName)));
            // Validation reads the stream to its end, so without this rewind Parse would start at
            // the end.
            table.Position = 0;
            return table;
        }

        [Fact]
        public void FreshDevice_CountsFromZero_AndHasRaisedNoAlarm()
        {
            // The "N" format gives 32 hex digits with no dashes, so each run gets its own folder
            // and never reads files left by another.
            string folder = Path.Combine(Path.GetTempPath(), "ivs-fresh-device-" + Guid.NewGuid().ToString("N"));
            try
            {
                var device = new DeviceHandler(null, null, folder, null);

                var statistics = (StatisticsTable)DomainFixture.Manager("StatisticsSchema.xsd").GetStatisticsTableInstance();
                Assert.True(((IParsable)statistics).Parse(Table("StatisticsSchema.xsd", device.GetStatistics())));
                var values = statistics.StatisticsEntry.Cast<StatisticEntry>().Select(entry => (IStatisticValuesType)entry.Item).ToList();
                Assert.Equal(5, values.Count);
                Assert.All(values.SelectMany(value => value.AbsoluteValues.Concat(value.WindowAbsoluteValues)), count => Assert.Equal("0", ((AbsoluteValue)count).ValueToString));
                Assert.All(values.SelectMany(value => value.PercentageValues.Concat(value.WindowPercentageValues)), percentage => Assert.Equal(0.0, percentage.Value));

                var diagnostics = (DiagnosticsTable)DomainFixture.Manager("DiagnosticsSchema.xsd").GetDiagnosticsTableInstance();
                Assert.True(((IParsable)diagnostics).Parse(Table("DiagnosticsSchema.xsd", device.GetDiagnostics())));
                Assert.Empty(diagnostics.DiagnosticsEntry);
            }
            finally
            {
                Directory.Delete(folder, true);
            }
        }
    }
}
