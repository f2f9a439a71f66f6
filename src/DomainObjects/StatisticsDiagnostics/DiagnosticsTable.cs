/*
 * Holds a diagnostics table as the root of its own XML document and fills itself from an XML
 * stream. Parse loads the stream into a fresh schema-aware document, then passes that document's
 * root element to the inherited Parse, which populates the named params. Diagnostics then reads
 * the key/value items of the "alarmcode" param as diagnostic entries.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Xml.Schema;
using ApplicationDiagnostics;
using BaseInterfaces;
using Common.Helpers;
using Common.Helpers.ContainerAccessor;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Statistics;
using DomainObjects.Base;

namespace DomainObjects.StatisticsDiagnostics
{
    public class DiagnosticsTable : DomainObjectBase, IDiagnosticsType, IParsable, IStatisticsDiagnosticsItem
    {
        private const string ELEMENT_NAME = "diagnosticstable";

        public DiagnosticsTable(XmlSchema schema) :
            base(ELEMENT_NAME,
                ContainerAccessor.Current.ResolveExternalType<IExtendedXmlDocument>(schema), schema)
        {
            // Makes this element the root of the document resolved in the base call, so the table
            // does not stay a detached node.
            OwnerDocument.AppendChild(this);
        }

        public ISerializableObservableCollection<IDiagnosticEntryType> DiagnosticsEntry
        {
            get
            {
                // Yields null, not an exception, if the stored param is not this collection type.
                return _params["diagnosticentry"] as SerializableObservableCollection<IDiagnosticEntryType>;
            }
        }

        public IList<IDiagnostic> Diagnostics
        {
            get { return getDiagnostic(); }
        }

        protected override string GetXsdTypeName()
        {
            return "diagnosticsTableType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        public bool Parse(MemoryStream stream)
        {
            // Rewinds first, so a stream that was just written to is read from its start.
            stream.Position = 0;
            ExtendedXmlDocument extDoc = new ExtendedXmlDocument(_baseSchema);
            extDoc.PreserveWhitespace = true;
            try
            {
                extDoc.Load(stream);
            }
            catch (Exception ex)
            {
                this.log(
                    ApplicationDiagnostics.logLevels.Error,
                    "Xml document not valid: {0}",
                    new object[] { ex });

                // A load failure is logged and reported as false; nothing has been parsed into
                // this table at that point.
                return false;
            }

            try
            {
                Parse(extDoc.DocumentElement, this);
            }
            catch (Exception ex)
            {
                log(logLevels.Error,
                    "Cannot parse diagnostics. EXCEPTION:\n" + ex,
                    new object[0]);
                return false;
            }
            return true;
        }

        private IList<IDiagnostic> getDiagnostic()
        {
            // Each call builds a new list, turning every key/value pair of the alarmcode param's
            // ItemsSource into a Diagnostic.
            return ((IParam)(_params["alarmcode"] as IParam<int>)).ItemsSource.Select(itemSource => new Common.Helpers.Diagnostic(itemSource.Key, itemSource.Value)).
                                                        Cast<IDiagnostic>().
                                                        ToList();

        }
    }
}
