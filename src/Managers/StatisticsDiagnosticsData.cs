using System.IO;
using BaseInterfaces;

namespace Managers
{
    /// <summary>
    /// Statistics and diagnostics as received from the device; the tables are filled once the
    /// streams are parsed against the device's schemas.
    /// </summary>
    public class StatisticsDiagnosticsData : IStatisticsDiagnosticsData
    {
        public IStatisticsTableBase Statistics { get; internal set; }
        public IDiagnosticsTableBase Diagnostics { get; internal set; }

        internal MemoryStream StatisticsStream { get; set; }
        internal MemoryStream DiagnosticsStream { get; set; }
    }
}
