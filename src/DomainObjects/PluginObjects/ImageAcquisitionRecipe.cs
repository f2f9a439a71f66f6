/*
 * Models one image acquisition recipe on top of the base object's `_params` dictionary. Most
 * properties read or write entries by key, such as "internallighting", "croppingregion" and
 * "focuslevel", while a few keep plain fields and raise change notifications. The constructor
 * creates empty parent and child maps, registers the allowed setup-parameter child types, sets a
 * default name and starts listening to the cropping-region collection so that each region added
 * later gets its subscription rewired. SetCrOrientation and ReplaceCroppingRegion change the first
 * cropping region and then raise one atomic change event. Before serialization, the plain
 * orientation field is copied into its parameter.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Windows.Media.Imaging;
using System.Xml;
using System.Xml.Schema;
using DomainObjects.Base;
using Common.Helpers;
using Common.Interfaces;
using Common.Interfaces.DomainObjects;
using DomainObjects.PluginObjects.ToolsSetupParameters;

namespace DomainObjects.PluginObjects
{
    public partial class ImageAcquisitionRecipe : DomainObjectBase, IStructureRules,
        IImageAcquisitionRecipeType{
        /// <summary>
        /// Used by the two-argument constructor and by GetElementName, so new instances and their
        /// serialized element share one name.
        /// </summary>
        private const string ELEMENT_NAME = "imageacquisitionrecipe";
        /// <summary>
        /// A plain field kept apart from the "croppingregionsorientation" parameter;
        /// SetCrOrientation sets it to 0 or 1 and PreSerialize copies it into the parameter.
        /// </summary>
        private int _croppingRegionsOrientation;

        [NonSerialized] private IInternalLightingType _internalLighting;
        private int _key;
        private string _name;

        private bool _oneCroppingRegionIsChecked;

        /// <summary>
        /// Static, so all recipes share it: setting it on one recipe changes what every other
        /// recipe reads, but only the recipe whose setter ran raises the notification.
        /// </summary>
        private static bool _croppingRegionIsExpanded;
        private string _imageDencity;
        private string _fieldOfView;
        public ImageAcquisitionRecipe(IExtendedXmlDocument doc, XmlSchema schema) :
            this(ELEMENT_NAME, doc, schema) { }

        /// <summary>
        /// Builds the recipe from the document and schema: it takes its default name and the
        /// setup parameter kinds it may hold, and follows its cropping regions' changes.
        /// </summary>
        public ImageAcquisitionRecipe(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            SupportedParentItems = new Dictionary<string, uint>();
            SupportedChildItems = new Dictionary<string, uint>();
            // The two dictionaries must exist before this call, because it checks and adds keys in
            // SupportedChildItems.
            FillSupportedChildsCollection();
            SetName();
            // Regions already in the collection when this line runs do not pass through the
            // handler; only later changes do.
            CroppingRegions.CollectionChanged += onCroppingRegionsCollectinChanged;
        }

        public IParamSet LedChains
        {
            // Reads a nested entry of the lighting object through its indexer; if that entry is
            // not an IParamSet, the result is null.
            get { return (_params["internallighting"] as IDomainObject)["ledchainstobeenabled"] as IParamSet; }
        }

        public IParam<int> LedGroup
        {
            get { return (_params["internallighting"] as IDomainObject)["ledgroup"] as IParam<int>; }
        }

        public BaseInterfaces.ICroppingRegionBase CroppingRegion
        {
            // First() throws InvalidOperationException when CroppingRegions is empty, so a region
            // must be present before this is read.
            get { return CroppingRegions.First(); }
        }

        //FOV properties
        public string ImageDencity
        {
            get { return _imageDencity; }
            set
            {
                _imageDencity = value;
                RaisePropertyChanged("ImageDencity");
            }
        }

        public string FieldOfView
        {
            get { return _fieldOfView; }
            set
            {
                _fieldOfView = value;
                RaisePropertyChanged("FieldOfView");
            }
        }

        public IParam<int> CroppingRegionOrientation
        {
            // The cast throws InvalidCastException if the stored entry is not a Param<int>. This
            // parameter is distinct from the int CroppingRegionsOrientation property, which
            // PreSerialize writes into it.
            get { return (Param<int>)_params["croppingregionsorientation"]; }
            set
            {
                _params["croppingregionsorientation"] = value;
                RaisePropertyChanged("croppingregionsorientation");
            }
        }

        public Param<int> FocusLevel
        {
            get { return (Param<int>)_params["focuslevel"]; }
            set
            {
                _params["focuslevel"] = value;
                RaisePropertyChanged("FocusLevel");
            }
        }

        public IInternalLightingType InternalLighting
        {
            get { return (IInternalLightingType)_params["internallighting"]; }
            set
            {
                _params["internallighting"] = value;
                RaisePropertyChanged("InternalLighting");
            }
        }

        public BitmapSource SelectedBitmapSource { get; set; }

        public ObservableCollection<BitmapSource> BitmapSources { get; set; }

        public string ImagesFolderPath { get; set; }

        /// <summary>
        /// Chooses the SetCrOrientation branch: when true the region keeps its ROI, and when false
        /// it is reset to the full sensor.
        /// </summary>
        public bool OneCroppingRegionIsChecked
        {
            get { return _oneCroppingRegionIsChecked; }
            set
            {
                _oneCroppingRegionIsChecked = value;
                RaisePropertyChanged("OneCroppingRegionIsChecked");
            }
        }

        public bool CroppingRegionIsExpanded
        {
            get { return _croppingRegionIsExpanded; }
            set
            {
                _croppingRegionIsExpanded = value;
                RaisePropertyChanged("CroppingRegionIsExpanded");
            }
        }

        public ISerializableObservableCollection<ICroppingRegionType> CroppingRegions
        {
            get { return (SerializableObservableCollection<ICroppingRegionType>)_params["croppingregion"]; }
        }

        public int Key
        {
            get { return _key; }
            set
            {
                _key = value;
                RaisePropertyChanged("Key");
            }
        }

        public string ItemName
        {
            get { return _name; }
            set
            {
                _name = value;
                // Raises two notifications, so listeners bound to either "IarName" or "ItemName"
                // refresh.
                RaisePropertyChanged("IarName");
                RaisePropertyChanged("ItemName");
            }
        }

        public int CroppingRegionsOrientation
        {
            get { return _croppingRegionsOrientation; }
            set
            {
                _croppingRegionsOrientation = value;
                RaisePropertyChanged("CroppingRegionsOrientation");
            }
        }

        public bool IsAutolearnNext { get; set; }

        /// <summary>
        ///     Translates XML to type implementation
        /// </summary>
        /// <param name="doc">XML document</param>
        public bool Parse(IExtendedXmlDocument doc)
        {
            // Parses from the document's root element, with this recipe as the target object.
            return Parse(doc.DocumentElement, this);
        }

        private void SetName()
        {
            ItemName = "Image Settings ";
        }


        /// <summary>
        /// Copies the field into its parameter so the serialized value matches the orientation last
        /// set by SetCrOrientation. It returns true, whereas ImageAcquisitionSettings.PreSerialize
        /// writes every parameter itself and returns false.
        /// </summary>
        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            ((Param<int>)_params["croppingregionsorientation"]).Value = CroppingRegionsOrientation;
            return true;
        }

        /// <summary>
        /// Old items lose their subscriptions. Each new item is unsubscribed before it is
        /// subscribed, so a region that arrives while still subscribed does not gain a second
        /// subscription.
        /// </summary>
        private void onCroppingRegionsCollectinChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
                foreach (var item in e.OldItems)
                {
                    RemoveSubscription(item);
                }

            if (e.NewItems != null)
                foreach (var newitem in e.NewItems)
                {
                    RemoveSubscription(newitem);
                    AddSubscription(newitem);
                }
        }

        /// <summary>
        /// Clear followed by Add leaves exactly one region, which is the one CroppingRegion and
        /// SetCrOrientation read at index 0. The atomic event is raised only while parameter-change
        /// notifications are enabled.
        /// </summary>
        public void ReplaceCroppingRegion(ICroppingRegionType croppingRegion)
        {
            CroppingRegions.Clear();
            CroppingRegions.Add(croppingRegion);
            if (IsEnabledParamChangedNotification)
                InvokeAtomicChangeEvent(true, false);
        }

        /// <summary>
        /// Creates a new region element through the owner document but does not add it to
        /// CroppingRegions; ReplaceCroppingRegion installs such a region.
        /// </summary>
        public ICroppingRegionType GetCroppingRegion()
        {
            return
                (ICroppingRegionType)
                    (OwnerDocument as IExtendedXmlDocument).CreateElement("croppingregion", typeof(ICroppingRegionType));
        }

        /// <summary>
        /// Needs at least one region, because index 0 is read directly. Notifications are turned
        /// off while the ROI coordinates are written, so those writes do not each fire. SizeChanged
        /// then runs once, and a single atomic event follows after notifications are turned back
        /// on.
        /// </summary>
        public void SetCrOrientation(BaseInterfaces.IAcquisitionSensorBase acquisitionSensor)
        {
            IsEnabledParamChangedNotification = false;
            var cr = CroppingRegions[0].CroppingRegionRoi;
            if (OneCroppingRegionIsChecked)
            {
                CroppingRegionsOrientation = 1;
            }
            else
            {
                // Resets the ROI to cover the whole sensor; for example, a 1280 × 960 sensor gives
                // an ROI at (0,0) with width 1280 and height 960, and the orientation is set to 0.
                cr.Location.X = 0;
                cr.Location.Y = 0;
                cr.Size.Height = acquisitionSensor.Height;
                cr.Size.Width = acquisitionSensor.Width;
                CroppingRegionsOrientation = 0;
            }
            cr.SizeChanged();
            IsEnabledParamChangedNotification = true;
            InvokeAtomicChangeEvent(true, true);
        }

        protected override string GetXsdTypeName()
        {
            return "imageAcquisitionRecipeType";
        }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        /// <summary>
        ///     Заполняет поддерживаемые элементы дерева
        /// </summary>
        private void FillSupportedChildsCollection()
        {
            // The ContainsKey guard avoids the ArgumentException that Dictionary.Add throws on a
            // duplicate key. Each of the five setup-parameter types is keyed by its class Name and
            // mapped to int.MaxValue.
            if (!SupportedChildItems.ContainsKey(typeof(SetupParameter1DDecoderType).Name))
                SupportedChildItems.Add(typeof(SetupParameter1DDecoderType).Name, int.MaxValue);
            if (!SupportedChildItems.ContainsKey(typeof(SetupParameter2DDecoderType).Name))
                SupportedChildItems.Add(typeof(SetupParameter2DDecoderType).Name, int.MaxValue);
            if (!SupportedChildItems.ContainsKey(typeof(SetupParameterPostalCodesDecoderType).Name))
                SupportedChildItems.Add(typeof(SetupParameterPostalCodesDecoderType).Name, int.MaxValue);
            if (!SupportedChildItems.ContainsKey(typeof(SetupParameterVericodeDecoderType).Name))
                SupportedChildItems.Add(typeof(SetupParameterVericodeDecoderType).Name, int.MaxValue);
            if (!SupportedChildItems.ContainsKey(typeof(SetupParameterFilterType).Name))
                SupportedChildItems.Add(typeof(SetupParameterFilterType).Name, int.MaxValue);
        }

        /// <summary>
        /// This class creates this map empty and adds nothing to it.
        /// </summary>
        public Dictionary<string, uint> SupportedParentItems { get; private set; }

        public Dictionary<string, uint> SupportedChildItems { get; private set; }

        public IParam<int> InternalLightingMode
        {
            get { return (_params["internallighting"] as IDomainObject)["internallightingmode"] as IParam<int>; }
        }

        public void Dispose()
        {
            // Each region is cast to IDisposable; a region that does not implement it throws
            // InvalidCastException here.
            foreach (var croppingRegion in CroppingRegions)
                ((IDisposable)croppingRegion).Dispose();
        }
    }
}
