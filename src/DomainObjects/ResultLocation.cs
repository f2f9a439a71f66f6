using System.Runtime.Serialization;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using System;
using System.Xml;
using System.Collections;
using DomainObjects.ToolResults;

namespace DomainObjects
{
    /// <summary>
    /// Domain-object of a result location
    /// </summary>
    [DataContract]
    public class ResultLocation : DomainObjectBase, IResultLocationType
    {
        #region Methods

        /// <summary>
        /// Gets the x.
        /// </summary>
        public double X
        {
            // The raw value is rounded through LimitDoubleNumber using the parameter's
            // DecimalFormat, so the result can differ from the stored double.
            get { return LimitDoubleNumber.Limit((_params["x"] as Param<double>).Value, (_params["x"] as Param<double>).DecimalFormat); }
        }

        /// <summary>
        /// Gets the y.
        /// </summary>
        public double Y
        {
            get { return LimitDoubleNumber.Limit((_params["y"] as Param<double>).Value, (_params["y"] as Param<double>).DecimalFormat); }
        }
        #endregion

        #region Constructor

        /// <summary>
        /// Initializes a new instance of the <see cref="ResultLocation" /> class.
        /// </summary>
        /// <param name="name">name</param>
        /// <param name="doc">schematron document</param>
        /// <param name="schema">schema</param>
        public ResultLocation(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }
        #endregion

        #region Overrides

        /// <summary>
        /// Returns xsd type name
        /// </summary>
        /// <returns>xsd type name</returns>
        protected override string GetXsdTypeName()
        {
            return "resultLocationType";
        }

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        /// <returns>Element name</returns>
        protected override string GetElementName()
        {
            // Every location is written as "location", while the incoming elements checked below
            // carry other names.
            return "location";
        }

        /// <summary>
        /// Dispose this instance.
        /// </summary>
        public void Dispose()
        {
            // Unlike AttResult, the owner document is left untouched here.
            foreach (var param in Values)
            {
                UnsubscribeFromChanges(param);

                // To remove cyclic and dotted references, we have to go in depth
                if (param is IDisposable)
                {
                    (param as IDisposable).Dispose();
                }

                if (param is IList)
                {
                    foreach (var item in (param as IList))
                    {
                        if (item is IDisposable)
                        {
                            (item as IDisposable).Dispose();
                        }
                    }
                }
            }

            RemoveAll();
        }

        protected override bool ValidateInputXml(XmlElement element)
        {
            // Only center and the four corners, corner_1 to corner_4, are accepted; a null element
            // or any other name is rejected.
            if (element == null || (element.LocalName != "center" && element.LocalName != "corner_1" && element.LocalName != "corner_2" && element.LocalName != "corner_3" && element.LocalName != "corner_4"))
            {
                return false;
            }
            return true;
        }
        #endregion
    }
}
