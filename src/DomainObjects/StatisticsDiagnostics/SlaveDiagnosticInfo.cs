/*
 * Pairs a station number with a nested diagnostic info object, both kept in _params under
 * "stationNumber" and "diagnosticinfo". Both properties can be written: StationNumber writes into
 * the existing integer param, while DiagnosticInfo replaces the _params entry itself. Dispose
 * unsubscribes and disposes each child, and disposable members of list children, before RemoveAll.
 */
using System;
using System.Collections;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Statistics;
using DomainObjects.Base;

namespace DomainObjects.StatisticsDiagnostics
{
    public class SlaveDiagnosticInfo : DomainObjectBase, ISlaveDiagnosticInfoType, IDisposable, IStatisticsDiagnosticsItem
    {
        private const string ELEMENT_NAME = "slavediagnostcinfo";
        public SlaveDiagnosticInfo(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        #region ISlaveDiagnosticInfoType methods

        public int StationNumber
        {
            get { return (_params["stationNumber"] as IParam<int>).Value; }
            // Writes the value into the existing param, so the param object itself is kept.
            set { (_params["stationNumber"] as IParam<int>).Value = value; }
        }

        public IDiagnosticInfoType DiagnosticInfo
        {
            get { return _params["diagnosticinfo"] as IDiagnosticInfoType; }
            // Replaces the stored object directly; no subscription calls are made here, unlike
            // AbsoluteValue.Item.
            set { _params["diagnosticinfo"] = value; }
        }
        #endregion

        protected override string GetXsdTypeName()
        {
            return "slaveDiagnosticInfoType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        public void Dispose()
        {
            foreach (object item in Values)
            {
                UnsubscribeFromChanges(item);
                if (item is IDisposable)
                {
                    (item as IDisposable).Dispose();
                }

                if (item is IList)
                {
                    foreach (object i in item as IList)
                    {
                        if (i is IDisposable)
                        {
                            (i as IDisposable).Dispose();
                        }
                    }
                }

            }
            RemoveAll();
        }
    }
}
