/*
 * Models the "resultanalysis" element of a job document, keeping its settings as typed parameters
 * in the base class's _params table, keyed by lower-case names. The constructor subscribes to the
 * three read-mode parameters and relays each change through NoReadModeChanged,
 * PartialReadModeChanged or MulReadModeChanged. CollectionType holds the chosen analysis item: Key
 * is forwarded to it, and ItemName is read from it. GlobalNoRead and GlobalMultipleRead add or
 * remove no-read and multiple-read events in the ResultExpressionDataType held by that item.
 * PostParse sets both flags from the parsed events, and Dispose drops every subscriber before
 * disposing CollectionType.
 */
using System;
using System.Xml;
using System.Xml.Schema;
using System.Linq;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using Common.Interfaces.Plugin;
using DomainObjects.Base;
using DomainObjects.PluginObjects.ResultAnalys.Events;

namespace DomainObjects.PluginObjects.ResultAnalys
{
    /// <summary>
    /// Result analysis DomainObject class
    /// </summary>
    public class ResultAnalysis : DomainObjectBase, IResultAnalysisType, IDisposable
    {
        #region fields

        /// <summary>
        /// Name of Element in Xml representation
        /// </summary>
        private const string ELEMENT_NAME = "resultanalysis";

        private bool _globalNoRead;
        private bool _globalMultipleRead;
        #endregion Fields

        #region events

        /// <summary>
        /// Raised when the no-read mode changes
        /// </summary>
        public event IntDelegate NoReadModeChanged;

        /// <summary>
        /// Raised when the partial-read mode changes
        /// </summary>
        public event IntDelegate PartialReadModeChanged;

        /// <summary>
        /// Raised when the multiple-read mode changes
        /// </summary>
        public event IntDelegate MulReadModeChanged;
        #endregion events
        /// <summary>
        /// Constructor
        /// </summary>
        public ResultAnalysis(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            // A handler is attached only when the parameter keys contain the name, so a document
            // without a multiple-read mode never raises MulReadModeChanged; the two blocks below
            // follow the same pattern.
            if (Keys.Contains("multiplereadmode"))
            {
                ((Param<int>) _params["multiplereadmode"]).ValueChanged += delegate
                {
                    if (MulReadModeChanged != null)
                    {
                        // The value is read again from the parameter inside the handler, so
                        // subscribers receive the value as it is after the change, passed as the
                        // int argument.
                        MulReadModeChanged(this, ((Param<int>) _params["multiplereadmode"]).Value);
                    }
                };
            }
            if (Keys.Contains("partialreadmode"))
            {
                ((Param<int>) _params["partialreadmode"]).ValueChanged += delegate
                {
                    if (PartialReadModeChanged != null)
                    {
                        PartialReadModeChanged(this, ((Param<int>) _params["partialreadmode"]).Value);
                    }
                };
            }
            if (Keys.Contains("noreadmode"))
            {
                ((Param<int>) _params["noreadmode"]).ValueChanged += delegate
                {
                    if (NoReadModeChanged != null)
                    {
                        NoReadModeChanged(this, ((Param<int>) _params["noreadmode"]).Value);
                    }
                };
            }
        }

        /// <summary>
        /// Constructor
        /// </summary>
        public ResultAnalysis(IExtendedXmlDocument doc, XmlSchema schema)
            : this(ELEMENT_NAME, doc, schema)
        {

        }


        #region properties



        /// <summary>
        /// Pre- or post-processing of the results
        /// </summary>
        public IAnalysisType CollectionType
        {
            // The stored parameter is cast on each read; Key, ChangeCollectionType, the Global
            // flags, PostParse, ItemName and Dispose all go through this getter.
            get { return (IAnalysisType)_params["analysistype"]; }
            set
            {
                _params["analysistype"] = value;
                // Listeners bound to the name "AnalysisType" are notified, not ones bound to
                // "CollectionType".
                RaisePropertyChanged("AnalysisType");
            }
        }

        /// <summary>
        /// expression of test results
        /// </summary>
        public IExpressionType ExpressionType
        {
            get { return (IExpressionType)_params["expression"]; }
            set
            {
                _params["expression"] = value;
                RaisePropertyChanged("ExpressionType");
            }
        }

        /// <summary>
        /// The unique key of the element.
        /// </summary>          
        private int _key;

        /// <summary>
        /// The unique key of the element; it is passed on to the analysis type as message key.
        /// </summary>                    
        public int Key
        {
            get { return _key; }
            set
            {
                _key = value;
                // The key goes to the analysis type before listeners are notified, so
                // CollectionType must already be set; the Global flag setters also stamp this Key
                // on the events they create.
                CollectionType.SetMessageKey(_key);
                RaisePropertyChanged("Key");
            }
        }

        #endregion

        #region Implementation of IKernelCommands

        /// <summary>
        /// Plugin's commands to execute
        /// </summary>
        public IKernelCommands KernelCommands { get; set; }
        #endregion

        #region public methods

        public void NotifyObjectChanged()
        {
            // Delegates to the base class's atomic change notification, passing false for both
            // arguments.
            InvokeAtomicChangeEvent(false,false);
        }
        #endregion

        #region properties

        public int MultipleReadMode
        {
            get
            {
                // The mode properties read and write the same Param<int> objects that the
                // constructor subscribed to; any ValueChanged handler attached there relays the
                // value before PropertyChanged is raised here.
                return ((Param<int>)this._params["multiplereadmode"]).Value;
            }
            set
            {
                ((Param<int>)this._params["multiplereadmode"]).Value = value;
                RaisePropertyChanged("MultipleReadMode");
            }
        }

        public int NoReadMode
        {
            get
            {
                return ((Param<int>)this._params["noreadmode"]).Value;
            }
            set
            {
                ((Param<int>)this._params["noreadmode"]).Value = value;
                RaisePropertyChanged("NoReadMode");
            }
        }

        public int PartialReadMode
        {
            get
            {
                return ((Param<int>)this._params["partialreadmode"]).Value;
            }
            set
            {
                ((Param<int>)this._params["partialreadmode"]).Value = value;
                RaisePropertyChanged("PartialReadMode");
            }
        }

        #endregion

        public IResultElementType GetResultElement()
        {
            // Builds a new element bound to the same owner document and base schema; it is not
            // added to any collection by this method.
            return new ResultElement(OwnerDocument as IExtendedXmlDocument, _baseSchema);
        }

        public void ChangeCollectionType(Type type)
        {
            // ItemName is derived from CollectionType.AnalysisElementName, so a change of the item
            // type is announced as a change of "ItemName".
            CollectionType.ChangeType(type);
            RaisePropertyChanged("ItemName");
        }

        #region properties


        public ISerializableObservableCollection<IDeviceReferenceItem> DeviceReferenceItem
        {
            get
            {
                // The getter requires the concrete SerializableObservableCollection, while the
                // setter stores whatever implementation it is given.
                return ((SerializableObservableCollection<IDeviceReferenceItem>)_params["devicereference"]);
            }
            set
            {
                _params["devicereference"] = value;
                RaisePropertyChanged("DeviceReferenceItem");
            }
        }

        public string ResultExpression
        {
            get
            {
                return ((Param<string>)this._params["resultexpression"]).Value;
            }
            set
            {
                ((Param<string>)this._params["resultexpression"]).Value = value;
                RaisePropertyChanged("ResultExpression");
            }
        }

        public bool CanGeneratePartialRead
        {
            get
            {
                return ((Param<bool>)this._params["cangeneratepartialread"]).Value;
            }
            set
            {
                ((Param<bool>)this._params["cangeneratepartialread"]).Value = value;
                RaisePropertyChanged("CanGeneratePartialRead");
            }
        }

        public int CollectionMode
        {
            get
            {
                return ((Param<int>)this._params["collectionmode"]).Value;
            }
            set
            {
                ((Param<int>)this._params["collectionmode"]).Value = value;
                RaisePropertyChanged("CollectionMode");
            }
        }

        public bool TerminateOnFirstGoodResult
        {
            get
            {
                return ((Param<bool>)this._params["terminateonfirstgoodresult"]).Value;
            }
            set
            {
                ((Param<bool>)this._params["terminateonfirstgoodresult"]).Value = value;
                RaisePropertyChanged("TerminateOnFirstGoodResult");
            }
        }

        public bool CanGenerateMultipleRead
        {
            get
            {
                return ((Param<bool>)this._params["cangeneratemultipleread"]).Value;
            }
            set
            {
                ((Param<bool>)this._params["cangeneratemultipleread"]).Value = value;
                RaisePropertyChanged("CanGenerateMultipleRead");
            }
        }

        public bool UseOperandPriority
        {
            get
            {
                return ((Param<bool>)this._params["useoperandpriority"]).Value;
            }
            set
            {
                ((Param<bool>) _params["useoperandpriority"]).Value = value;
                RaisePropertyChanged("UseOperandPriority");
            }
        }

        public bool GlobalNoRead
        {
            get { return _globalNoRead; }
            set
            {
                _globalNoRead = value;
                // Enabling adds one NoReadEvent, carrying the current Key, only when the
                // expression item has none; enabling again with one present adds nothing.
                if (value &&
                    !((((CollectionType as IChoiceItem).Item as ResultExpressionDataType).NoReadEvent.Any())))
                {
                    ((((CollectionType as IChoiceItem).Item as ResultExpressionDataType).NoReadEvent)).Add(new Events.NoReadEvent(OwnerDocument as IExtendedXmlDocument, _baseSchema) { Key = Key });
                }
                // Disabling removes only the first no-read event. For example, with two present
                // and value false, one remains, and the backing field still reads false.
                if (!value &&
                    (((CollectionType as IChoiceItem).Item as ResultExpressionDataType).NoReadEvent.Any()))
                {
                    ((((CollectionType as IChoiceItem).Item as ResultExpressionDataType).NoReadEvent)).Remove(
                        ((CollectionType as IChoiceItem).Item as ResultExpressionDataType).NoReadEvent.First());
                }
                // The field is updated and the notification is raised even when the event list
                // needed no change.
                RaisePropertyChanged("GlobalNoRead");
            }
        }

        public bool GlobalMultipleRead
        {
            get { return _globalMultipleRead; }
            set
            {
                _globalMultipleRead = value;
                // This setter mirrors GlobalNoRead for multiple-read events. Enabling creates a
                // MultipleReadEvent keyed with Key only when the list is empty.
                if (value &&
                    !(((CollectionType as IChoiceItem).Item as ResultExpressionDataType).MultipleReadEvent.Any()))
                {
                    
                    (((CollectionType as IChoiceItem).Item as ResultExpressionDataType).MultipleReadEvent).Add(new Events.MultipleReadEvent(OwnerDocument as IExtendedXmlDocument, _baseSchema) { Key = Key });
                }
                // Disabling removes only the first multiple-read event in the list.
                if (!value &&
                    (((CollectionType as IChoiceItem).Item as ResultExpressionDataType).MultipleReadEvent.Any()))
                {
                    (((CollectionType as IChoiceItem).Item as ResultExpressionDataType).MultipleReadEvent).Remove(
                        ((CollectionType as IChoiceItem).Item as ResultExpressionDataType).MultipleReadEvent.First());
                }
                RaisePropertyChanged("GlobalMultipleRead");
            }
        }

        #endregion

        #region Override methods

        /// <summary>
        /// Compute name of XML schema datatype corresponding to class
        /// </summary>
        protected override string GetXsdTypeName()
        {
            // The base class uses this name to find the matching type in the schema.
            return "resultAnalysisType";
        }

        /// <summary>
        /// Compute name of XML element corresponding to class
        /// </summary>
        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        protected override void PostParse()
        {
            // The flags are only synced when the analysis item is a result expression. Each flag
            // receives exactly the Any() result it tests, so the setters add or remove nothing
            // here and only set the field and raise notifications.
            if ((CollectionType as IChoiceItem).Item is ResultExpressionDataType)
            {
                GlobalNoRead = Enumerable.Any((((CollectionType as IChoiceItem).Item as ResultExpressionDataType).NoReadEvent));
                GlobalMultipleRead = Enumerable.Any((((CollectionType as IChoiceItem).Item as ResultExpressionDataType).MultipleReadEvent));
            }
        }

        public int MulReadType
        {
            get
            {
                return ((Param<int>)this._params["multiplereadmode"]).Value;
            }
            set
            {
                // This writes the same multiplereadmode parameter as MultipleReadMode, but the
                // base class's parameter-change notification is switched off for the write and
                // switched back on afterwards.
                IsEnabledParamChangedNotification = false;
                ((Param<int>)this._params["multiplereadmode"]).Value = value;
                IsEnabledParamChangedNotification = true;
                RaisePropertyChanged("MulReadType");
            }
        }

        public int NoReadType
        {
            get
            {
                return ((Param<int>)this._params["noreadmode"]).Value;
            }
            set
            {
                // NoReadType does the same for noreadmode as MulReadType does for
                // multiplereadmode.
                IsEnabledParamChangedNotification = false;
                ((Param<int>)this._params["noreadmode"]).Value = value;
                IsEnabledParamChangedNotification = true;
                RaisePropertyChanged("NoReadType");
            }
        }

        #endregion
    
        #region Override

        public string ItemName
        {
            get 
            {
                // This value is computed on each read. ChangeCollectionType raises its change
                // notification by hand.
                return CollectionType.AnalysisElementName;
            }
        }

        public void Dispose()
        {
            // Subscribers are dropped before CollectionType is disposed, so none of the three mode
            // events can reach outside code afterwards.
            NoReadModeChanged = null;
            MulReadModeChanged = null;
            PartialReadModeChanged = null;
            ((IDisposable)CollectionType).Dispose();
        }

        #endregion
    }
}
