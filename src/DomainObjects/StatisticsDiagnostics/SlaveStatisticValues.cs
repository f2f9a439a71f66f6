/*
 * Exposes the station number of a slave statistic entry, read from the integer param stored under
 * "stationNumber"; the XSD type and element names are fixed strings. Unlike SlaveDiagnosticInfo,
 * the station number is read-only here and the class has no Dispose.
 */
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using Common.Interfaces.Statistics;

namespace DomainObjects.StatisticsDiagnostics
{
    public class SlaveStatisticValues : DomainObjectBase, ISlaveStatisticValuesType, IStatisticsDiagnosticsItem
    {
        private const string ELEMENT_NAME = "slavesinglevalue";

        public SlaveStatisticValues(string name, IExtendedXmlDocument doc, XmlSchema schema) 
            : base(name, doc, schema)
        {
        }

        protected override string GetXsdTypeName()
        {
            return "slaveStatisticValuesType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        #region ISlaveStatisticValuesType Members

        public int StationNumber
        {
            get
            {
                return (_params["stationNumber"] as IParam<int>).Value;
            }
        }

        #endregion
    }
}
