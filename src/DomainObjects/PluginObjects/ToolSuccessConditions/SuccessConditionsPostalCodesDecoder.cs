using System;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml.Schema;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.ToolSuccessConditions
{
    /// <summary>
    /// Class for tool SuccessConditionsPostalCodesDecoder
    /// </summary>
    [DataContract]
    public class SuccessConditionsPostalCodesDecoder : DomainObjectBase, ISuccessConditionsPostalCodesDecoderType
    {
        #region private field

        /// <summary>
        /// Set only from CkeckValues or the parameter change handler and never serialized; it is
        /// recomputed after parsing instead.
        /// </summary>
        private bool _isCodeFilter;

        #endregion

        #region Construct

        /// <summary>
        /// Initializes a new instance of the <see cref="SuccessConditionsPostalCodesDecoder" /> class.
        /// </summary>
        /// <param name="name">tool name</param>
        /// <param name="doc">xml document for serialization</param>
        /// <param name="schema">xml schema</param>
        public SuccessConditionsPostalCodesDecoder(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            // Both code-content collections are watched as well, so adding an expected or a
            // not-expected code updates IsCodeFilter without a parameter change event.
            ParamChangedEvent += OnParamChangedEvent;
            (ExpectedCodeContent as INotifyCollectionChanged).CollectionChanged += CodeContentOnCollectionChanged;
            (NotExpectedCodeContent as INotifyCollectionChanged).CollectionChanged += CodeContentOnCollectionChanged;
        }

        #endregion

        #region Properties

        /// <summary>
        /// Gets or sets a value indicating whether this instance is code filter.
        /// </summary>
        /// <value>
        ///   <c>true</c> if this instance is code filter; otherwise, <c>false</c>.
        /// </value>
        public bool IsCodeFilter
        {
            get { return _isCodeFilter; }
            set
            {
                _isCodeFilter = value;
                // The notification is raised on every set, even when the value stays the same.
                RaisePropertyChanged("IsCodeFilter");
            }
        }

        /// <summary>
        /// Gets or sets the wildcard char.
        /// </summary>
        [DataMember]
        public string WildCardChar
        {
            // The cast assumes the "wildcardchar" entry is a Param<string>; any other type makes
            // the cast yield null and reading Value throws.
            get { return (_params["wildcardchar"] as Param<string>).Value; }
            set
            {
                (_params["wildcardchar"] as Param<string>).Value = value;
                RaisePropertyChanged("WildCardChar");
            }
        }

        /// <summary>
        /// Gets or sets the placeholder char.
        /// </summary>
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

        /// <summary>
        /// The Expected Code Content.
        /// </summary>
        public ISerializableObservableCollection<IParam<string>> ExpectedCodeContent
        {
            // If the stored entry is not a SerializableObservableCollection, this returns null,
            // and the constructor's event subscription would then throw.
            get { return _params["expectedcodecontent"] as SerializableObservableCollection<IParam<string>>; }
            set { _params["expectedcodecontent"] = value; }
        }

        /// <summary>
        /// The Not Expected Code Content.
        /// </summary>
        public ISerializableObservableCollection<IParam<string>> NotExpectedCodeContent
        {
            get { return _params["notexpectedcodecontent"] as SerializableObservableCollection<IParam<string>>; }
            set { _params["notexpectedcodecontent"] = value; }
        }

        #endregion

        #region Private function

        /// <summary>
        /// Called when [param changed event].
        /// </summary>
        /// <param name="parameterName">Name of the parameter.</param>
        /// <param name="parameterSerializationBaseParentObject">The parameter serialization base parent object.</param>
        private void OnParamChangedEvent(string parameterName, IParamTool<string, object> parameterSerializationBaseParentObject)
        {
            // The filter is on when the changed parameter is a collection whose string form
            // differs from its default, or when any other parameter is off its default.
            IsCodeFilter = ((parameterSerializationBaseParentObject[parameterName] as Param).DefaultValue !=
                (parameterSerializationBaseParentObject[parameterName] as Param).GetStringValue() &&
                parameterSerializationBaseParentObject[parameterName] is ObservableCollection<IParam<string>>) ||
                CkeckValues();
        }

        /// <summary>
        /// Defines the image processing tool image.
        /// </summary>
        public void DefineImageProcessingToolImage()
        {
            // Recomputes the flag from all parameters, ignoring which one changed.
            IsCodeFilter = CkeckValues();
        }

        /// <summary>
        /// Checks the values.
        /// </summary>
        private bool CkeckValues()
        {
            bool ret = false;
            // The loop stops at the first parameter off its default; when none is, the result
            // stays false.
            foreach (var param in (_params.Values))
            {
                // Hidden (Not_visible) params are skipped; non-IParam entries such as plain
                // collections are always examined.
                if (!(param is IParam) || (param as IParam).VisibilityState != VisibilityState.Not_visible)
                {
                    // A collection holding any hidden item is skipped whole, so its contents never
                    // turn the filter on.
                    if (param is ObservableCollection<IParam<string>> && ((param as ObservableCollection<IParam<string>>).Any(strParam => strParam.VisibilityState == VisibilityState.Not_visible)))
                    {
                        continue;
                    }

                    // Int values are compared by their ToString form with the string default, so
                    // "5" and "05" count as different.
                    if (param is IParam<int> && (param as IParam<int>).Value.ToString() != (param as Param).DefaultValue)
                    {
                        ret = true;
                        break;
                    }

                    if (param is IParam<string> && (param as IParam<string>).Value != (param as Param).DefaultValue)
                    {
                        ret = true;
                        break;
                    }

                    // Any non-empty collection counts as a change, whatever its items are.
                    if (param is ObservableCollection<IParam<string>> && CkeckCollectionValue(param as ObservableCollection<IParam<string>>))
                    {
                        ret = true;
                        break;
                    }
                }
            }

            return ret;
        }

        /// <summary>
        /// Checks the collection value.
        /// </summary>
        /// <param name="item">The item.</param>
        /// <returns></returns>
        private bool CkeckCollectionValue(ObservableCollection<IParam<string>> item)
        {
            return item.Count != 0;
        }

        /// <summary>
        /// Handles the CollectionChanged event of the CodeContent control.
        /// </summary>
        /// <param name="sender">The source of the event.</param>
        /// <param name="notifyCollectionChangedEventArgs">The <see cref="NotifyCollectionChangedEventArgs" /> instance containing the event data.</param>
        private void CodeContentOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Additions, removals and replacements recompute the flag; the atomic change event is
            // always raised.
            if (notifyCollectionChangedEventArgs.NewItems != null || notifyCollectionChangedEventArgs.OldItems != null)
            {
                IsCodeFilter = CkeckValues();
            }

            InvokeAtomicChangeEvent(true, true);
        }

        /// <summary>
        /// do a post parse with the parsed element
        /// </summary>
        protected override void PostParse()
        {
            // After parsing, the flag follows the loaded values, since IsCodeFilter itself is not
            // read from XML.
            IsCodeFilter = CkeckValues();
        }

        /// <summary>
        /// Returns xsd type name
        /// </summary>
        /// <returns>xsd type name</returns>
        protected override string GetXsdTypeName()
        {
            return "successConditionsPostalCodesDecoderType";
        }

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        /// <returns />
        protected override string GetElementName()
        {
            // Yields "successconditionspostalcodesdecoder", the lowercased class name, so renaming
            // the class changes the element name.
            return typeof(SuccessConditionsPostalCodesDecoder).Name.ToLower();
        }

        #endregion
    }
}
