/*
 * Holds one success event and one failure event as single parameters in the base class's _params
 * table, instead of collections. It supplies the base class with its schema type name and an
 * element name derived from the class name.
 */
using System;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using DomainObjects.PluginObjects.ResultAnalys.Events;

namespace DomainObjects.PluginObjects.ResultAnalys
{
    public class ResultCountDataType : DomainObjectBase, IResultCountDataType
    {
        
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public ResultCountDataType(string name,IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {

        }

        #endregion Constructors

        #region Свойства

        public SuccessEvent SuccessEvent
        {
            // A direct cast, so reading throws if the stored parameter is not a SuccessEvent.
            get { return (SuccessEvent) this._params["successevent"]; }
            set
            {
                this._params["successevent"] = value;
                RaisePropertyChanged("SuccessEvent");
            }
        }

        public FailureEvent FailureEvent
        {
            // Like SuccessEvent, this is a single object and not a collection; the setter replaces
            // the stored parameter outright.
            get { return (FailureEvent) this._params["failureevent"]; }
            set
            {
                this._params["failureevent"] = value;
                RaisePropertyChanged("FailureEvent");
            }
        }
        #endregion Свойства

        #region Переопределенные методы

        /// <summary>
        /// Compute name of XML schema datatype corresponding to class
        /// </summary>
        protected override string GetXsdTypeName()
        {
            return "resultCountDataType";
        }

        /// <summary>
        /// Compute name of XML element corresponding to class
        /// </summary>
        protected override string GetElementName()
        {
            // The element name comes from the class name lower-cased, so it is
            // "resultcountdatatype".
            return typeof(ResultCountDataType).Name.ToLower();
        }

        #endregion
    }
}
