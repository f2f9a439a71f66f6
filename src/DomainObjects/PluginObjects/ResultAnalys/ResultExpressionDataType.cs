/*
 * Models the "resultexpression" element as an event container. A good read is its success outcome
 * and a no-read its failure outcome, each taken as the first entry of its collection.
 * ResultAnalysis edits the no-read and multiple-read event lists of this type through its
 * GlobalNoRead and GlobalMultipleRead flags.
 */
using System.Linq;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Plugin;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.ResultAnalys
{
    public class ResultExpressionDataType: EventContainerBase, IResultExpressionDataType
    {
        #region Constructors
        /// <summary>
        /// Constructor
        /// </summary>
        public ResultExpressionDataType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        #endregion
        #region Properties

        public ISerializableObservableCollection<IGoodReadEvtType> GoodReadEvt
        {
            // The getter requires the concrete SerializableObservableCollection, while the setter
            // stores whatever implementation is assigned.
            get { return (SerializableObservableCollection<IGoodReadEvtType>)this._params["goodreadevent"]; }
            set
            {
                _params["goodreadevent"] = value;
                RaisePropertyChanged("GoodReadEvt");
            }
        }
        #endregion

        #region Implementation of IFilterItem

        public override IResultCollectionEvent GetFailureEvent()
        {
            // Failure is the first no-read event from the base class's collection, or null when
            // there is none.
            return NoReadEvent.FirstOrDefault();
        }

        public override IResultCollectionEvent GetSuccessEvent()
        {
            // Success is the first good-read event, or null when the collection is empty.
            return GoodReadEvt.FirstOrDefault();
        }
        #endregion

        /// <summary>
        /// Compute name of XML schema datatype corresponding to class
        /// </summary>
        protected override string GetXsdTypeName()
        {
            return "resultExpressionDataType";
        }

        /// <summary>
        /// Compute name of XML element corresponding to class
        /// </summary>
        protected override string GetElementName()
        {
            return "resultexpression";
        }
    }
}
