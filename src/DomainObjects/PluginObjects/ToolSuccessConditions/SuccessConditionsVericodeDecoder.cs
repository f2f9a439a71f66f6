/*
 * Keeps the IsCodeFilter flag true whenever a visible setting in the base class's _params table
 * differs from its default, or either code-content list holds an item. CkeckValues recomputes the
 * flag after parsing, on DefineImageProcessingToolImage, on parameter changes and on list
 * additions or removals. The character settings and both lists read and write _params entries
 * directly, so they share state with the parsed XML.
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using System.Runtime.Serialization;
using System;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.ToolSuccessConditions
{
    [DataContract]
    public class SuccessConditionsVericodeDecoder : DomainObjects.Base.DomainObjectBase, ISuccessConditionsVericodeDecoderType
    {
        public SuccessConditionsVericodeDecoder(string name, IExtendedXmlDocument doc, System.Xml.Schema.XmlSchema schema)
            : base(name, doc, schema)
        {

            // Handlers attach to the list instances present at construction; a list assigned later
            // through either content setter gets no CodeContentOnCollectionChanged.
            ParamChangedEvent += OnParamChangedEvent;
            ((INotifyCollectionChanged)ExpectedCodeContent).CollectionChanged += CodeContentOnCollectionChanged;
            ((INotifyCollectionChanged)NotExpectedCodeContent).CollectionChanged += CodeContentOnCollectionChanged;
        }

        private bool _isCodeFilter;
        /// <summary>
        /// Not a data member, so it is not serialized; it is derived state that is rebuilt by
        /// CkeckValues.
        /// </summary>
        public bool IsCodeFilter
        {
            get
            {
                return _isCodeFilter;
            }
            set { _isCodeFilter = value;
                RaisePropertyChanged("IsCodeFilter");
            }
        }
       [DataMember]
        public string WildCardChar
        {
            get{ return (_params["wildcardchar"] as Param<string>).Value;}
            set
            {
                (_params["wildcardchar"] as Param<string>).Value = value;
                RaisePropertyChanged("WildCardChar");
            }
        }
       [DataMember]
        public string PlaceholderChar
        {
            get { return (_params["placeholderchar"] as Param<string>).Value; }
            set
            {
                (_params["placeholderchar"] as Param<string>).Value = value;
                RaisePropertyChanged("PlaceholderChar");
            }
        }

        public ISerializableObservableCollection<IParam<string>> ExpectedCodeContent
        {
            get
            {
                return _params["expectedcodecontent"] as SerializableObservableCollection<IParam<string>>;
            }
            set {_params["expectedcodecontent"] = value; }
        }

        public ISerializableObservableCollection<IParam<string>> NotExpectedCodeContent
        {
            get
            {
                return _params["notexpectedcodecontent"] as SerializableObservableCollection<IParam<string>>;
            }
            set{ _params["notexpectedcodecontent"] = value; }
        }


        private void OnParamChangedEvent(string parameterName, IParamTool<string, object> parameterSerializationBaseParentObject)
        {

            // && binds tighter than ||, so the flag is true when the changed entry is a collection
            // whose string value differs from its default, or otherwise whenever CkeckValues finds
            // any visible change.
            IsCodeFilter = ((parameterSerializationBaseParentObject[parameterName]) as Param).DefaultValue != ((parameterSerializationBaseParentObject[parameterName]) as Param).GetStringValue()
                && parameterSerializationBaseParentObject[parameterName] is ObservableCollection<IParam<string>> || CkeckValues();
        }
  
 
        public void DefineImageProcessingToolImage()
        {
            IsCodeFilter = CkeckValues();
        }

        /// <summary>
        /// Stops at the first changed entry: an int parameter whose Value text differs from its
        /// DefaultValue (Value 3 against default "0" gives true), a differing string parameter, or
        /// a non-empty string collection. Hidden IParam entries are skipped; with nothing changed
        /// the result is false.
        /// </summary>
        private  bool CkeckValues()
        {
            var res = false;
            foreach (var param in _params.Values)
            {
                if ((!(param is IParam) || (param as IParam).VisibilityState != Common.Enums.VisibilityState.Not_visible))
                {
                    // One hidden item excludes the whole collection from the check, even if it
                    // holds other items.
                    if ((param is ObservableCollection<IParam<string>>)) if ((param as ObservableCollection<IParam<string>>).Where(strParam => strParam.VisibilityState == Common.Enums.VisibilityState.Not_visible).Any()) continue;
                    if (param is IParam<int>)
                    {
                        // The comparison is textual, so the int is formatted before it is compared
                        // with the string default.
                        if ((param as IParam<int>).Value.ToString() != (param as Param).DefaultValue)
                        {
                            res = true;
                            break;
                        }
                    }
                    if (param is IParam<string>)
                    {
                        if ((param as IParam<string>).Value != (param as Param).DefaultValue)
                        {
                            res = true;
                            break;
                        }
                    }
                    if (param is ObservableCollection<IParam<string>>)
                    {
                        if(CkeckCollectionValue(param as ObservableCollection<IParam<string>>))
                        {
                            res = true;
                            break;
                        }
                    }

                }

                    }
            return res;
        }

        /// <summary>
        /// An empty list counts as unchanged; any item, whatever its value, counts as changed.
        /// </summary>
        private bool CkeckCollectionValue(ObservableCollection<IParam<string>> item)
        {
            return !(item.Count == 0);
        }
  
        /// <summary>
        /// ObservableCollection.Clear raises a Reset with both item lists null, so clearing leaves
        /// IsCodeFilter at its previous value.
        /// </summary>
        private void CodeContentOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Additions and removals trigger a recheck, and the atomic change event is always
            // raised.
            if(notifyCollectionChangedEventArgs.NewItems!=null || notifyCollectionChangedEventArgs.OldItems!=null)
            {
                IsCodeFilter = CkeckValues();
            }
            InvokeAtomicChangeEvent(true, true);
        }  
        
        /// <summary>
        /// Runs after the base class has parsed the XML, so the flag reflects the loaded values
        /// instead of starting false.
        /// </summary>
        protected override void PostParse()
        {
            IsCodeFilter = CkeckValues();
        }


        #region Public Methods

        ///<summary>
        /// Provides the name of the Xsd type for the specific object.
        ///</summary>
        protected override string GetXsdTypeName()
        {
            return "successConditionsVericodeDecoderType";
        }

        ///<summary>
        /// Provides the element name for the specific object.
        ///</summary>
        protected override string GetElementName()
        {
            // Yields "successconditionsvericodedecoder", so renaming the class changes the XML
            // element name.
            return typeof(SuccessConditionsVericodeDecoder).Name.ToLower();
        }

        #endregion
    }
}
