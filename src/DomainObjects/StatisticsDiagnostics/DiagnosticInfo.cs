/*
 * Exposes one diagnostic alarm entry read from named child params: whether the alarm is raised,
 * its event counter, rise and fall time stamps, and a description looked up from the alarm code.
 * Each getter casts its _params entry with as, so an entry of another type gives a
 * NullReferenceException on read rather than a default. Dispose unsubscribes and disposes every
 * child, including members of list children, before RemoveAll.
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
    public class DiagnosticInfo : DomainObjectBase, IDiagnosticInfoType, IDisposable, IStatisticsDiagnosticsItem
    {
        private const string ELEMENT_NAME = "diagnosticinfo";

        public DiagnosticInfo(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        public bool AlarmRisen
        {
            get { return (_params["alarmrisen"] as IParam<bool>).Value; }
        }

        public int EventCounter
        {
            get { return (_params["eventcounter"] as IParam<int>).Value; }
        }

        public string LastRise
        {
            get { return (_params["lastrise"] as TimeStamp).StringValue; }
        }

        public string LastFall
        {
            get { return (_params["lastfall"] as TimeStamp).StringValue; }
        }

        public string Description
        {
            // The alarm code's integer value is used as the key into that same param's
            // ItemsSource, so code 3 returns the text stored under 3.
            get { return ((IParam)(_params["alarmcode"] as IParam<int>)).ItemsSource[(_params["alarmcode"] as IParam<int>).Value]; }
        }


        protected override string GetXsdTypeName()
        {
            return "diagnosticInfoType";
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
