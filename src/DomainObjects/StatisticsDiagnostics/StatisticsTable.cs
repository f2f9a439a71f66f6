/*
 * Represents a statistics table element. Parse(MemoryStream) loads a schema-bound XML document
 * from the stream and fills this object from it, returning false rather than throwing on failure.
 * Parsed entries are read back from the "statisticentry" parameter, and Diagnostics lists the
 * possible statistics from the statkey choices of a new StatisticEntry.
 */
using System;
using System.IO;
using System.Linq;
using System.Xml;
using ApplicationDiagnostics;
using BaseInterfaces;
using Common.Helpers;
using Common.Helpers.ContainerAccessor;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Statistics;
using DomainObjects.Base;

namespace DomainObjects.StatisticsDiagnostics
{
    public class StatisticsTable : DomainObjectBase, IStatisticsType, Common.Interfaces.IParsable
    {
        /// <summary>
        /// Passed to the base constructor and returned by GetElementName, so both use the same
        /// name.
        /// </summary>
        private const string ELEMENT_NAME = "statisticstable";

        public StatisticsTable(System.Xml.Schema.XmlSchema schema)
            : base(ELEMENT_NAME, ContainerAccessor.Current.ResolveExternalType<IExtendedXmlDocument>(schema), schema)
        {
        }

        public ISerializableObservableCollection<IStatisticEntryType> StatisticsEntry
        {
            get
            {
                // The "as" cast gives null if the stored value is not this collection type.
                return _params["statisticentry"] as SerializableObservableCollection<IStatisticEntryType>;
            }
        }

        public System.Collections.Generic.IList<IStatistic> Diagnostics
        {
            get
            {
                // Rebuilt on every read; nothing is cached.
                return getDiagnostic();
            }
        }

        protected override string GetXsdTypeName()
        {
            return "statisticsTableType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        public bool Parse(MemoryStream stream)
        {
            // Rewinds so that a stream just written is read from its start.
            stream.Position = 0;

            var doc = new ExtendedXmlDocument(_baseSchema) { PreserveWhitespace = true };
            try
            {
                doc.Load(stream);
            }
            catch (Exception ex)
            {
                // A load failure is logged and reported as false instead of being thrown.
                log(logLevels.Error, "Xml document not valid: {0}", new object[] { ex });
                return false;
            }

            try
            {
                // Fills this object from the root element; any exception is also logged and turned
                // into false.
                Parse(doc.DocumentElement, this);
            }
            catch (Exception ex)
            {
                log(logLevels.Error, "Cannot parse statistics. EXCEPTION:\n" + ex.ToString(), new object[] { });
                return false;
            }

            return true;
        }

        private System.Collections.Generic.IList<IStatistic> getDiagnostic()
        {
            // A new entry on an empty document is built only to reach the statkey parameter's
            // allowed key/value pairs.
            var idParam = new StatisticEntry("element", new ExtendedXmlDocument(_baseSchema), _baseSchema);

            // Each pair becomes a Statistic of key and value, in ItemsSource order.
            return ((IParam)(idParam["statkey"] as IParam<int>)).ItemsSource.Select(itemSource => new Common.Helpers.Statistic(itemSource.Key, itemSource.Value)).Cast<IStatistic>().ToList();
        }
    }
}
