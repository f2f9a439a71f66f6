/*
 * Models the "resultcollection" element as an event container whose settings live in the base
 * class's _params table. The constructor subscribes to the expectedMinElements parameter and
 * re-raises each new value through ExpectedMinElementsChanged. The success outcome is the first
 * entry of the successevent collection, and the failure outcome is the first entry of the failure
 * events provided by the base class.
 */
using System;
using System.Linq;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using Common.Interfaces.Job.Base;
using DomainObjects.PluginObjects.ResultAnalys.Events;

namespace DomainObjects.PluginObjects.ResultAnalys
{
    public class ResultCollectionDataType: EventContainerBase, IResultCollectionDataType
    {
        
        #region Constructors

        /// <summary>
        /// Constructor
        /// </summary>
        public ResultCollectionDataType(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {
            ((Param<int>)(this._params["expectedMinElements"])).ValueChanged += delegate(Object sender, EventArgs e)
            {
                if (ExpectedMinElementsChanged != null)
                {
                    // The current parameter value is read inside the handler, so subscribers get
                    // the value after the change.
                    ExpectedMinElementsChanged(this, ((Param<int>)(this._params["expectedMinElements"])).Value);
                }
            };
        }
        #endregion Constructors

        public ICodeFilterType CodeFilter
        {
            // The "as" cast gives null instead of throwing when the stored parameter is not an
            // ICodeFilterType.
            get { return (this._params["codeFilter"] as ICodeFilterType); }
            set
            {
                this._params["codeFilter"] = value;
                RaisePropertyChanged("CodeFilter");
            }
        }

        /// <summary>
        /// There is only a getter here, so callers change the events by editing the collection, not
        /// by replacing it.
        /// </summary>
        public ISerializableObservableCollection<ISuccessEvtType> SuccessEvent
        {
            get { return ((SerializableObservableCollection<ISuccessEvtType>)(this._params["successevent"])); }
        }

        public event IntDelegate ExpectedMinElementsChanged;
        
        #region Override methods

        /// <summary>
        /// Compute name of XML schema datatype corresponding to class
        /// </summary>
        protected override string GetXsdTypeName()
        {
            return "resultCollectionDataType";
        }

        /// <summary>
        /// Compute name of XML element corresponding to class
        /// </summary>
        protected override string GetElementName()
        {
            return "resultcollection";
        }

        #endregion

        #region Implementation of IFilterItem

        public override IResultCollectionEvent GetFailureEvent()
        {
            // FirstOrDefault yields null when no failure event is defined, so callers must handle
            // a missing outcome.
            return FailureEvent.FirstOrDefault();
        }

        public override IResultCollectionEvent GetSuccessEvent()
        {
            // Only the first success event is used; any further entries in the collection are
            // ignored here.
            return SuccessEvent.FirstOrDefault();
        }
        #endregion
    }
}
