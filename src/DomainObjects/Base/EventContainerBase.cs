/*
 * Gives a domain object four optional event collections: no read, partial read, multiple read and
 * failure. Each collection is stored in the inherited _params under a lowercase key. Getters
 * return null when that key is absent, and the Has* flags build on the getters. The Add* methods
 * lazily create at most one event per collection and link it to the matching result analysis by
 * key. Subclasses decide which event counts as success or failure.
 */
namespace DomainObjects.Base
{
    using System.Collections.Generic;
    using System.Linq;
    using Common.Helpers;
    using Common.Interfaces.DomainObjects;
    using DomainObjects.PluginObjects.ResultAnalys.Events;
    using DomainObjects.PluginObjects.ResultAnalys;
    
    public abstract class EventContainerBase:DomainObjectBase
    {
        protected EventContainerBase(string name, IExtendedXmlDocument doc, System.Xml.Schema.XmlSchema schema) : base(name, doc, schema)
        {
        }

        public ISerializableObservableCollection<INoReadEvtType> NoReadEvent
        {
            get {
                // An absent key gives null rather than an empty collection, so callers must check
                // for null before enumerating.
                if (!Keys.Contains("noreadevent"))
                    return null;
                // The stored value is cast to the concrete collection type, so a value of any
                // other type throws InvalidCastException here.
                return (SerializableObservableCollection<INoReadEvtType>)_params["noreadevent"]; }
        }

        public ISerializableObservableCollection<IPartialReadEvtType> PartialReadEvent
        {
            get {
                if (!Keys.Contains("partialreadevent"))
                    return null;
                return (SerializableObservableCollection<IPartialReadEvtType>)_params["partialreadevent"];
            }
        }

        public ISerializableObservableCollection<IMultipleReadEvtType> MultipleReadEvent
        {
            get
            {
                if (!Keys.Contains("multiplereadevent"))
                    return null;
                return (SerializableObservableCollection<IMultipleReadEvtType>)_params["multiplereadevent"];
            }
        }

        public ISerializableObservableCollection<IFailureEvtType> FailureEvent
        {
            get {
                if (!Keys.Contains("failureevent"))
                    return null;
                return (SerializableObservableCollection<IFailureEvtType>)_params["failureevent"];
            }
        }

        /// <summary>
        /// True only when the key exists and the collection holds at least one event; a present but
        /// empty collection gives false.
        /// </summary>
        internal bool HasPartialReadEvent
        {
            get { return PartialReadEvent != null && PartialReadEvent.Any(); }
        }

        internal bool HasMultipleReadEvent
        {
            get { return MultipleReadEvent != null && MultipleReadEvent.Any(); }
        }

        internal bool HasNoReadEvent
        {
            get { return NoReadEvent != null && NoReadEvent.Any(); }
        }

        internal bool HasFailureEvent
        {
            get { return FailureEvent != null && FailureEvent.Any(); }
        }

        /// <summary>
        /// Returns the single no-read event for this container, creating it on first use. It
        /// returns null when the collection key is absent. When the collection is empty, it builds
        /// a new event on the owner document and the base schema, adds it and returns it. Otherwise
        /// it returns the first existing event without creating another.
        /// </summary>
        public IResultCollectionEvent AddNoReadEvent(IEnumerable<IResultAnalysisType> resultAnalysis)
        {
            IResultCollectionEvent result = null;
            if (NoReadEvent == null)
                return result;
            else
            {
                if (!NoReadEvent.Any())
                {
                    var item = new NoReadEvent(this.OwnerDocument as IExtendedXmlDocument, _baseSchema);
                    // First throws InvalidOperationException when no entry's CollectionType.Item
                    // is this very container. In that case the new event is never added, so the
                    // collection stays empty.
                    item.Key = resultAnalysis.First(s => s.CollectionType.Item == this).Key;
                    result = item ;
                    // The event is added only after its Key is set, so every stored event already
                    // carries the key of its result analysis.
                    NoReadEvent.Add((INoReadEvtType)result);
                }
                else
                    result = NoReadEvent.First();
            }
            return result;
        }

        /// <summary>
        /// Same lookup-or-create pattern as AddNoReadEvent, applied to the failure collection.
        /// </summary>
        public IResultCollectionEvent AddFailureEvent(IEnumerable<IResultAnalysisType> resultAnalysis)
        {
            IResultCollectionEvent result = null;
            if (FailureEvent == null)
                return result;
            else
            {
                if (!FailureEvent.Any())
                {
                    var item = new FailureEvent(this.OwnerDocument as IExtendedXmlDocument, _baseSchema);
                    item.Key = resultAnalysis.First(s => s.CollectionType.Item == this).Key;
                    result = item;
                    FailureEvent.Add((IFailureEvtType)result);
                }
                else
                    result = FailureEvent.First();
            }
            return result;
        }

        /// <summary>
        /// Same lookup-or-create pattern as AddNoReadEvent, applied to the partial-read collection.
        /// </summary>
        public IResultCollectionEvent AddPartialReadEvent(IEnumerable<IResultAnalysisType> resultAnalysis)
        {
            IResultCollectionEvent result = null;
            if (PartialReadEvent == null)
                return result;
            else
            {
                if (!PartialReadEvent.Any())
                {


                    var item = new PartialReadEvent(this.OwnerDocument as IExtendedXmlDocument, _baseSchema);
                    item.Key = resultAnalysis.First(s => s.CollectionType.Item == this).Key;
                    result = item;
                    PartialReadEvent.Add((IPartialReadEvtType)result);
                }
                else
                    result = PartialReadEvent.First();
            }
            return result;
        }

        /// <summary>
        /// Same lookup-or-create pattern as AddNoReadEvent, applied to the multiple-read
        /// collection.
        /// </summary>
        public IResultCollectionEvent AddMulReadEvent(IEnumerable<IResultAnalysisType> resultAnalysis)
        {
            IResultCollectionEvent result = null;
            if (MultipleReadEvent == null)
                return result;
            else
            {
                if (!MultipleReadEvent.Any())
                {
                    var item = new MultipleReadEvent(this.OwnerDocument as IExtendedXmlDocument, _baseSchema);
                    item.Key = resultAnalysis.First(s => s.CollectionType.Item == this).Key;
                    result = item;
                    MultipleReadEvent.Add((IMultipleReadEvtType)result);
                }
                else
                    result = MultipleReadEvent.First();
            }
            return result;
        }

        /// <summary>
        /// Each subclass chooses which of its events it reports as failure and which as success.
        /// </summary>
        public abstract IResultCollectionEvent GetFailureEvent();
        public abstract IResultCollectionEvent GetSuccessEvent();

    }
}
