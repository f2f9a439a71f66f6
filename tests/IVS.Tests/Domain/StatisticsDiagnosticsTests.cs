/*
 * Parses device statistics and diagnostics XML into domain tables and checks what the tables then
 * hold. Each test gets a schema manager from DomainFixture by schema file name and asks it for an
 * empty table. It then feeds the XML through IParsable.Parse on an in-memory UTF-8 stream. Parse
 * reports success as a bool, so the malformed-input tests expect false rather than an exception.
 * The job schema test checks the theoretical statistic keys and alarm codes, whose counts match
 * the Diagnostics counts asserted on the parsed tables.
 */
using System.IO;
using System.Linq;
using System.Text;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using DomainObjects.StatisticsDiagnostics;
using Xunit;

namespace IVS.Tests.Domain
{
    /// <summary>
    /// The statistics and diagnostics tables the device sends (GetStatistics / GetDiagnostics) are
    /// parsed into domain objects the way IVSDevice.ParseStatistics / ParseDiagnostics do it:
    /// an empty table from the schema's manager, then IParsable.Parse(stream).
    /// </summary>
    [Collection("Domain objects")]
    public partial class StatisticsDiagnosticsTests
    {
        /// <summary>
        /// Holds two entries. Key 1 is a single entry with absolute, window absolute and percentage
        /// values but no window percentage. Key 2 is an aggregate whose master value is a decimal
        /// and whose slave values list station 2 before station 1, so the ordering assertion has
        /// something to reorder.
        /// </summary>
        private const string StatisticsXml =
            "<statisticstable>" +
            "<statisticentry><statkey><value>1</value></statkey>" +
            "<singlestatisticentry>" +
            "<absolutevalue><uintvalue><value>120</value></uintvalue></absolutevalue>" +
            "<windowabsolutevalue><intvalue><value>7</value></intvalue></windowabsolutevalue>" +
            "<percentagevalue><value>96.5</value></percentagevalue>" +
            "</singlestatisticentry></statisticentry>" +
            "<statisticentry><statkey><value>2</value></statkey>" +
            "<aggregatestatisticentry>" +
            "<mastersinglevalue><absolutevalue><decimalvalue><value>4.25</value></decimalvalue></absolutevalue></mastersinglevalue>" +
            "<slavesinglevalue><stationNumber><value>2</value></stationNumber><absolutevalue><intvalue><value>3</value></intvalue></absolutevalue></slavesinglevalue>" +
            "<slavesinglevalue><stationNumber><value>1</value></stationNumber><absolutevalue><intvalue><value>5</value></intvalue></absolutevalue></slavesinglevalue>" +
            "</aggregatestatisticentry></statisticentry>" +
            "</statisticstable>";

        /// <summary>
        /// Holds one diagnosticentry for alarm code 3, with a raised master alarm and one
        /// non-raised slave record for station 2. The table-level alarmcode element before it is
        /// not counted as an entry, which the Single() call below relies on.
        /// </summary>
        private const string DiagnosticsXml =
            "<diagnosticstable>" +
            "<alarmcode><value>1</value></alarmcode>" +
            "<diagnosticentry><alarmcode><value>3</value></alarmcode>" +
            "<diagnosticinfo><alarmcode><value>3</value></alarmcode><alarmrisen><value>true</value></alarmrisen>" +
            "<eventcounter><value>4</value></eventcounter>" +
            "<lastrise><seconds><value>3725</value></seconds></lastrise><lastfall><seconds><value>0</value></seconds></lastfall>" +
            "</diagnosticinfo>" +
            "<slavediagnostcinfo><stationNumber><value>2</value></stationNumber>" +
            "<diagnosticinfo><alarmcode><value>3</value></alarmcode><alarmrisen><value>false</value></alarmrisen>" +
            "<eventcounter><value>1</value></eventcounter>" +
            "<lastrise><seconds><value>10</value></seconds></lastrise><lastfall><seconds><value>20</value></seconds></lastfall>" +
            "</diagnosticinfo></slavediagnostcinfo>" +
            "</diagnosticentry>" +
            "</diagnosticstable>";

        private static MemoryStream Stream(string xml)
        {
            // A MemoryStream built over a byte array starts at position 0, so Parse reads from the
            // first tag; Encoding.UTF8.GetBytes writes no byte order mark.
            return new MemoryStream(Encoding.UTF8.GetBytes(xml));
        }

        [Fact]
        public void StatisticsTable_ParsedFromXml_HoldsEachEntryWithItsValues()
        {
            var manager = DomainFixture.Manager("StatisticsSchema.xsd");
            var table = manager.GetStatisticsTableInstance();

            // Parse fills the table instance in place and reports success, so the assertions below
            // read the same object back through its concrete type.
            Assert.True(((IParsable)table).Parse(Stream(StatisticsXml)));

            var statistics = (StatisticsTable)table;
            var entries = statistics.StatisticsEntry.Cast<StatisticEntry>().ToList();
            // Entries keep the XML order, keys 1 then 2, so entries[0] is the single entry and
            // entries[1] the aggregate.
            Assert.Equal(new[] { 1, 2 }, entries.Select(e => e.Key).ToArray());

            var single = entries[0].Item as IStatisticValuesType;
            Assert.NotNull(single);
            // The uint and int payloads are read back through ValueToString, so they are compared
            // as text rather than as numbers.
            Assert.Equal("120", ((AbsoluteValue)single.AbsoluteValues.Single()).ValueToString);
            Assert.Equal("7", ((AbsoluteValue)single.WindowAbsoluteValues.Single()).ValueToString);
            Assert.Equal(96.5, single.PercentageValues.Single().Value);
            // No windowpercentagevalue element was sent, and the collection is expected to be
            // empty rather than null.
            Assert.Empty(single.WindowPercentageValues);

            var aggregate = entries[1].Item as AggregateStatisticEntry;
            Assert.NotNull(aggregate);
            // The decimal arrives as text, and InvariantCulture parses 4.25 with a dot whatever
            // the machine's culture.
            Assert.Equal(4.25, double.Parse(((AbsoluteValue)aggregate.AbsoluteValues.Single()).ValueToString, System.Globalization.CultureInfo.InvariantCulture));
            // Slaves come ordered by station number, whatever their order in the XML.
            Assert.Equal(new[] { 1, 2 }, aggregate.OrderedSlaveValues.Select(s => s.StationNumber).ToArray());

            // The schema's statistic keys are what the monitor lists.
            Assert.Equal(5, statistics.Diagnostics.Count);
        }

        [Fact]
        public void DiagnosticsTable_ParsedFromXml_HoldsTheAlarmWithItsCountersAndSlaves()
        {
            var manager = DomainFixture.Manager("DiagnosticsSchema.xsd");
            var table = manager.GetDiagnosticsTableInstance();

            Assert.True(((IParsable)table).Parse(Stream(DiagnosticsXml)));

            var diagnostics = (DiagnosticsTable)table;
            var entry = (DiagnosticEntry)diagnostics.DiagnosticsEntry.Single();
            Assert.Equal(3, entry.AlarmCode);

            var info = (DiagnosticInfo)entry.DiagnosticInfo;
            Assert.True(info.AlarmRisen);
            Assert.Equal(4, info.EventCounter);
            // 3725 seconds is 1 h 2 min 5 s (3600 + 120 + 5), which LastRise gives as two-digit
            // hours, minutes and seconds.
            Assert.Equal("01:02:05", info.LastRise);

            // Only the slave's own counter (1) is checked here; its alarm code repeats the entry's
            // 3.
            var slave = (SlaveDiagnosticInfo)entry.SlaveDiagnosticInfo.Single();
            Assert.Equal(2, slave.StationNumber);
            Assert.Equal(1, ((DiagnosticInfo)slave.DiagnosticInfo).EventCounter);

            // One theoretical diagnostic per alarm code of the schema.
            Assert.Equal(4, diagnostics.Diagnostics.Count);
        }

        [Fact]
        public void JobSchema_ListsTheStatisticsAndAlarmsAJobCanSend()
        {
            // The monitor's statistics and diagnostics lists come from the job schema's
            // sentstatistics set and diagnostic field's alarm codes.
            var manager = DomainFixture.Manager("JobSchema.xsd");

            // Keys 1 to 5 and alarm codes 1 to 4 give the counts 5 and 4 that the parsed tables
            // report as their Diagnostics.
            Assert.Equal(new[] { 1, 2, 3, 4, 5 }, manager.GetTheoricalStatistics().Select(s => s.Key).ToArray());
            Assert.Equal(new[] { 1, 2, 3, 4 }, manager.GetTheoricalDiagnostics().Select(d => d.AlarmCode).ToArray());
        }

        [Fact]
        public void BrokenTable_IsRefused()
        {
            var manager = DomainFixture.Manager("StatisticsSchema.xsd");
            var table = manager.GetStatisticsTableInstance();

            // The XML stops inside an open statisticentry, and Parse must return false instead of
            // throwing.
            Assert.False(((IParsable)table).Parse(Stream("<statisticstable><statisticentry>")));
        }

        /// <summary>
        /// A table whose XML breaks on a curly brace: the load error names the brace, and the table
        /// is still refused (logged), not thrown out of the parse.
        /// </summary>
        [Fact]
        public void TableBrokenOnACurlyBrace_IsRefused()
        {
            var statistics = DomainFixture.Manager("StatisticsSchema.xsd").GetStatisticsTableInstance();
            var diagnostics = DomainFixture.Manager("DiagnosticsSchema.xsd").GetDiagnosticsTableInstance();

            // Each table type uses its own manager, so both parse paths meet the brace; reaching
            // Assert.False also shows that neither call threw.
            Assert.False(((IParsable)statistics).Parse(Stream("<statisticstable><{statisticentry>")));
            Assert.False(((IParsable)diagnostics).Parse(Stream("<diagnosticstable><{diagnosticentry>")));
        }
    }
}
