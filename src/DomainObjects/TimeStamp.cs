/*
 * Stores a time as a count of seconds in the "seconds" param and shows it as hh:mm:ss. It
 * serializes under "lastrise" but accepts either "lastrise" or "lastfall" when validating input.
 * Dispose tears down its params and its child nodes.
 */
using System;
using System.Collections;
using System.Xml.Schema;
using BaseInterfaces.CrossConditionRules;
using BaseInterfaces.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Statistics;
using DomainObjects.Base;

namespace DomainObjects
{
    public class TimeStamp : DomainObjectBase, ITimeStampType, IDisposable, IStatisticsDiagnosticsItem
    {
        public TimeStamp(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema){}

        public int Seconds
        {
            get { return (_params["seconds"] as IParam<int>).Value; }
            set { (_params["seconds"] as IParam<int>).Value = value; }
        }

        public string StringValue
        {
            get { return RetrieveStringTimestampValue(); }
        }

        protected override string GetXsdTypeName()
        {
            return "timeStampType";
        }

        protected override string GetElementName()
        {
            return "lastrise";
        }

        private string RetrieveStringTimestampValue()
        {
            // Only the hour, minute and second components are formatted, so days are dropped: 3725
            // gives 01:02:05, while 90000 (one day and one hour) gives 01:00:00.
            var currentDatetime = new TimeSpan(0, 0, 0, Seconds);
            return string.Format("{0:D2}:{1:D2}:{2:D2}", currentDatetime.Hours, currentDatetime.Minutes, currentDatetime.Seconds);
        }

        protected override bool ValidateInputXml(System.Xml.XmlElement element)
        {
            if (element == null || element.LocalName != "lastrise" && element.LocalName != "lastfall")
                return false;
            return true;
        }

        #region IDisposable

        public void Dispose()
        {
            // Each value is unsubscribed and disposed, and so is every disposable item of a value
            // that is a list; RemoveAll then strips this element's children and attributes.
            foreach (var param in Values)
            {
                UnsubscribeFromChanges(param);
                if (param is IDisposable) 
                    (param as IDisposable).Dispose();
                if (param is IList)
                    foreach (var paramA in param as IList)
                        if (paramA is IDisposable)
                            (paramA as IDisposable).Dispose();
            }

            this.RemoveAll();
        }

        #endregion
    }
}
