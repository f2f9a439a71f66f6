namespace DomainObjects.PluginObjects.OutputDataformat
{
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Xml.Schema;
    using Base;
    using Common.Helpers;
    using Common.Interfaces.DomainObjects;

    /// <summary>
    /// The CustomAim Identifiers type
    /// </summary>
    public class CustomAimIdentifiersType : DomainObjectBase, ICustomAimIdentifiersType
    {
        /// <summary>
        /// The element name
        /// </summary>
        private new const string ELEMENT_NAME = "customaimidentifiers";

        /// <summary>
        /// Full symbology lists read from the schema enumerations, kept apart from the public enum
        /// properties.
        /// </summary>
        private readonly IDictionary<int, string> _allOneDCodes;
        private readonly IDictionary<int, string> _allTwoDCodes;
        private readonly IDictionary<int, string> _allPostalCodes;

        /// <summary>
        /// Initializes a new instance of the <see cref="CustomAimIdentifiersType"/> class.
        /// </summary>
        /// <param name="name">The name of the Domain Object.</param>
        /// <param name="doc">The owner document DOM-object where the parameter is.</param>
        /// <param name="schema">The XML schema of the xml document with which the parameter is.</param>
        public CustomAimIdentifiersType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            // Each enumeration maps a symbology code to its name; the field and the public
            // property start as the same dictionary instance.
            _allOneDCodes = OneDEnum = ExtendedXmlElement.GetEnumeration("enum1DSymbologyOut", schema);
            _allTwoDCodes = TwoDEnum = ExtendedXmlElement.GetEnumeration("enum2DSymbologyOut", schema);
            _allPostalCodes = PostalCodesEnum = ExtendedXmlElement.GetEnumeration("enumPostalCodesSymbologyOut", schema);

            // Editable views of the stored entries as code and prefix pairs; they are filled after
            // parsing, not here.
            CustomAim1DCollection = new ObservableCollection<KeyValuePair<int, string>>();
            CustomAim2DCollection = new ObservableCollection<KeyValuePair<int, string>>();
            CustomAimPostalCodesCollection = new ObservableCollection<KeyValuePair<int, string>>();
        }
        
        /// <summary>
        /// Pre-processing of data recorded in the parameters.
        /// </summary>
        protected override void PostParse()
        {
            // Detach and empty the views first so a repeated parse neither rebuilds the list being
            // read nor duplicates entries.
            CustomAim1DCollection.CollectionChanged -= OnOneDCollectionChanged;
            CustomAim2DCollection.CollectionChanged -= OnTwoDCollectionChanged;
            CustomAimPostalCodesCollection.CollectionChanged -= OnPostalCodesCollectionChanged;
            CustomAim1DCollection.Clear();
            CustomAim2DCollection.Clear();
            CustomAimPostalCodesCollection.Clear();

            // parse data to collection
            foreach(ICustomAim1DType parameterItem in _params["customaim_1D"] as ISerializableObservableCollection<ICustomAim1DType>)
            {
                // Copies each parsed entry into the editable view; duplicates in the XML are
                // copied as they are.
                CustomAim1DCollection.Add(new KeyValuePair<int, string>(parameterItem.Symbology, parameterItem.CustomAim));
            }
            foreach (ICustomAim2DType parameterItem in _params["customaim_2D"] as ISerializableObservableCollection<ICustomAim2DType>)
            {
                CustomAim2DCollection.Add(new KeyValuePair<int, string>(parameterItem.Symbology, parameterItem.CustomAim));
            }
            foreach (ICustomAimPostalType parameterItem in _params["customaim_Postal"] as ISerializableObservableCollection<ICustomAimPostalType>)
            {
                CustomAimPostalCodesCollection.Add(new KeyValuePair<int, string>(parameterItem.Symbology, parameterItem.CustomAim));
            }

            // Removing before adding keeps exactly one handler per collection if parsing runs more
            // than once, so a change is not written back twice.
            CustomAim1DCollection.CollectionChanged -= OnOneDCollectionChanged;
            CustomAim2DCollection.CollectionChanged -= OnTwoDCollectionChanged;
            CustomAimPostalCodesCollection.CollectionChanged -= OnPostalCodesCollectionChanged;

            // Handlers are attached only after filling, so loading the entries does not rebuild
            // the parameters or raise change notices.
            CustomAim1DCollection.CollectionChanged += OnOneDCollectionChanged;
            CustomAim2DCollection.CollectionChanged += OnTwoDCollectionChanged;
            CustomAimPostalCodesCollection.CollectionChanged += OnPostalCodesCollectionChanged;
        }

        /// <summary>
        /// Any change to the view rebuilds the stored 1D list completely from it, keeping both in
        /// the same order and count.
        /// </summary>
        private void OnOneDCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // add to custom aim list with new parile
            (_params["customaim_1D"] as ISerializableObservableCollection<ICustomAim1DType>).Clear();
            foreach (KeyValuePair<int, string> item in CustomAim1DCollection)
            {
                (_params["customaim_1D"] as ISerializableObservableCollection<ICustomAim1DType>).Add(new CustomAim1DType(OwnerDocument as IExtendedXmlDocument, BaseSchema) { Symbology = item.Key, CustomAim = item.Value });
            }

            // Notifies listeners once after the whole list has been rebuilt rather than once per
            // entry.
            InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// Same full rebuild as the 1D handler, for 2D entries.
        /// </summary>
        private void OnTwoDCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // add to custom aim list with new parile
            (_params["customaim_2D"] as ISerializableObservableCollection<ICustomAim2DType>).Clear();
            foreach (KeyValuePair<int, string> item in CustomAim2DCollection)
            {
                (_params["customaim_2D"] as ISerializableObservableCollection<ICustomAim2DType>).Add(new CustomAim2DType(OwnerDocument as IExtendedXmlDocument, BaseSchema) { Symbology = item.Key, CustomAim = item.Value });
            }

            // One change notice for the whole rebuilt 2D list.
            InvokeAtomicChangeEvent(false, false);
        }

        /// <summary>
        /// Same full rebuild as the 1D handler, for postal entries.
        /// </summary>
        private void OnPostalCodesCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            (_params["customaim_Postal"] as ISerializableObservableCollection<ICustomAimPostalType>).Clear();
            foreach (KeyValuePair<int, string> item in CustomAimPostalCodesCollection)
            {
                (_params["customaim_Postal"] as ISerializableObservableCollection<ICustomAimPostalType>).Add(new CustomAimPostalType(OwnerDocument as IExtendedXmlDocument, BaseSchema) { Symbology = item.Key, CustomAim = item.Value });
            }

            // One change notice for the whole rebuilt postal list.
            InvokeAtomicChangeEvent(false, false);
        }

        #region Implementation of ICustomAimIdentifiersType

        /// <summary>
        /// Gets or sets the 1D CustomAim enum.
        /// </summary>
        /// <value>The 1D CustomAim enum.</value>
        public IDictionary<int, string> OneDEnum { get; private set; }

        /// <summary>
        /// Gets or sets the 2D CustomAim enum.
        /// </summary>
        /// <value>The 2D CustomAim enum.</value>
        public IDictionary<int, string> TwoDEnum { get; private set; }

        /// <summary>
        /// Gets or sets the postal CustomAim enum.
        /// </summary>
        /// <value>The postal enum.</value>
        public IDictionary<int, string> PostalCodesEnum { get; private set; }

        /// <summary>
        /// Gets or sets the 1D CustomAim collection.
        /// </summary>
        /// <value>The 1D CustomAim collection.</value>
        public ObservableCollection<KeyValuePair<int, string>> CustomAim1DCollection { get; private set; }

        /// <summary>
        /// Gets or sets the 2D CustomAim collection.
        /// </summary>
        /// <value>The 2D CustomAim collection.</value>
        public ObservableCollection<KeyValuePair<int, string>> CustomAim2DCollection { get; private set; }

        /// <summary>
        /// Gets or sets the postal CustomAim collection.
        /// </summary>
        /// <value>The postal collection.</value>
        public ObservableCollection<KeyValuePair<int, string>> CustomAimPostalCodesCollection { get; private set; }

        /// <summary>
        /// Gets the 1D custom aim maximum length.
        /// </summary>
        /// <value>The 1D custom aim maximum length.</value>
        public int CustomAim1DMaxLength
        {
            get
            {
                // A throwaway instance is built only to read the schema limit; each read creates a
                // new object.
                return new CustomAim1DType(OwnerDocument as IExtendedXmlDocument, BaseSchema).CustomAimMaxLength;
            }
        }
        /// <summary>
        /// Gets the 2D custom aim maximum length.
        /// </summary>
        /// <value>The 2D custom aim maximum length.</value>
        public int CustomAim2DMaxLength
        {
            get
            {
                // A throwaway instance is built only to read the schema limit for 2D prefixes.
                return new CustomAim2DType(OwnerDocument as IExtendedXmlDocument, BaseSchema).CustomAimMaxLength;
            }
        }
        /// <summary>
        /// Gets the postal custom aim maximum length.
        /// </summary>
        /// <value>The postal custom aim maximum length.</value>
        public int CustomAimPostalMaxLength
        {
            get
            {
                // A throwaway instance is built only to read the schema limit for postal prefixes.
                return new CustomAimPostalType(OwnerDocument as IExtendedXmlDocument, BaseSchema).CustomAimMaxLength;
            }
        }
        #endregion

        /// <summary>
        /// Gets the name of the XSD type.
        /// </summary>
        /// <returns>The XSD type name.</returns>
        protected override string GetXsdTypeName()
        {
            // Must match the schema type holding the three "customaim_*" lists read in PostParse.
            return "customAimIdentifiersType";
        }

        /// <summary>
        /// Gets the name of the element.
        /// </summary>
        /// <returns>The element name.</returns>
        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }
    }
}
