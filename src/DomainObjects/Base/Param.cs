/*
 * Holds the metadata of one schema-described parameter: occurrences, value range, default,
 * enumeration choices, visibility, help and shortcut data, plus a numeric id kept in the "paramId"
 * attribute. The enumeration flows from EnumName and Schema through GetEnumeration into a cached
 * ItemsSource. RecreateItemsSource narrows that cache with the allow-list and block-list, then
 * fixes an int value or a param set that lost its selection. Visibility is the rule-driven
 * VisibilityState combined with a hardcoded state. MaxParamId and the shortcut registries are
 * static, so every param in the process shares them until Job resets them before a load.
 */
using System;
using System.Xml;
using Common.Enums;
using Common.Helpers;
using System.ComponentModel;
using System.Xml.Schema;
using Common.Interfaces.DomainObjects;
using System.Collections.Generic;
using System.Linq;
using BaseInterfaces.CrossConditionRules;
using GeneralRulesManager.CrossConditionRules;
using BaseInterfaces.Enums;
using System.Collections.ObjectModel;
using System.Globalization;

namespace DomainObjects.Base
{
    /// <summary>
    /// Base for a schema-described parameter: value range, enumeration, visibility per user class
    /// and source, and shortcut data.
    /// </summary>
    public abstract class Param : ExtendedXmlElement, IParam, ICrossConditionRuleParamPropertiesContainter, ICcrVisibilityItem
    {
        private int _paramId;
        private string _defaultValue;
        private int _defaultValueInt;
        private decimal _minOccurs;
        private decimal _maxOccurs;
        private int _visualTemplate;
        private NeedResetEnum _needReset;
        private VisibilityState _defaultVisibility;
        private string _translationId;
        private VisibilityState _visibilityState;
        private int _decimalFormat;
        private string _helpLink;

        /// <summary>
        /// Static across all params: the next free id, raised whenever a higher ParamId is set.
        /// </summary>
        protected static int MaxParamId = 0;
        private string _enumName;
        private AdjustabilityTypes _adjustability;
        private NeedAcquireImageEnum _needAcquireImage;
        private Dictionary<int, string> _itemsSource;
        private NeedGetResultEnum _needGetResult;
        private string _adjustShortcut;
        private string _shortcut;

        /// <summary>
        /// Starts as Enabled, so until something sets it CombinedVisibilityState follows
        /// VisibilityState alone.
        /// </summary>
        private VisibilityState _hardcodedVisibilityState = VisibilityState.Enabled;

        /// <summary>
        /// Starts empty rather than null, so readers of XPath can use it before any path is
        /// assigned.
        /// </summary>
        private string _xPath = string.Empty;

        public string Shortcut
        {
            get { return _shortcut; }
            set { _shortcut = value; }
        }

        public string XPath
        {
            get { return _xPath; }
            set { _xPath = value; }
        }
        
        /// <summary>
        /// Rule Set cross-condition rules
        /// </summary>
        public IRuleSetBase RuleSet { get; protected set; }

        /// <summary>
        /// The setter is private; Adjustability changes only through the AdjustShortcut setter.
        /// </summary>
        public AdjustabilityTypes Adjustability
        {
            get { return _adjustability; }
            private set
            {
                _adjustability = value;
                RaisePropertyChanged(nameof(Adjustability));
            }
        }
        /// <summary>
        /// Order matters: Shortcut is regenerated before the change notices, so handlers see the
        /// new Shortcut. A null value leaves Shortcut at its previous value.
        /// </summary>
        public string AdjustShortcut
        {
            get { return _adjustShortcut; }
            set
            {
                _adjustShortcut = value;
                if (_adjustShortcut != null)
                    Shortcut = GetNewShortcut();
                RaisePropertyChanged(nameof(AdjustShortcut));
                // A null AdjustShortcut makes the param not adjustable; any other value, even
                // empty, makes it adjustable.
                Adjustability = value == null ? AdjustabilityTypes.Not_adjustable : AdjustabilityTypes.Adjustable;
            }
}
        /// <summary>
        /// The base version yields an empty string, so a non-null AdjustShortcut sets Shortcut to
        /// empty unless a derived class overrides this.
        /// </summary>
        protected virtual string GetNewShortcut()
        {
            return string.Empty;
        }
        public NeedAcquireImageEnum NeedAcquireImage
        {
            get { return _needAcquireImage; }
            set
            {
                _needAcquireImage = value;
                RaisePropertyChanged(nameof(NeedAcquireImage));
            }
        }

        public NeedGetResultEnum NeedGetResult
        {
            get { return _needGetResult; }
            set
            {
                _needGetResult = value;
                RaisePropertyChanged(nameof(NeedGetResult));
            }
        }

        /// <summary>
        /// The setter raises no PropertyChanged for EnumName itself; it only lets OnEnumNameChanged
        /// fill ItemsSource.
        /// </summary>
        public string EnumName
        {
            get
            { 
                return _enumName; 
            }
            set
            {
                _enumName = value;
                OnEnumNameChanged();
            }
        }

        /// <summary>
        /// Used for enum retrieving
        /// </summary>
        internal XmlSchema Schema{ get; set; }

        /// <summary>
        /// Built anew from the schema on each read, unlike the cached ItemsSource, so
        /// RecreateItemsSource always filters the full current enumeration.
        /// </summary>
        public Dictionary<int, string> EnumSource 
        {
            get
            {
                return EnumName != null ? GetEnumeration(EnumName, Schema) : null;
            }
        }

        public Dictionary<int, string> ItemsSource
        {
            // Filled from the schema enumeration on first read and cached; later changes to
            // EnumName don't rebuild it unless ItemsSource is null.
            get { return _itemsSource ?? (_itemsSource = GetEnumeration(EnumName, Schema)); }
            set
            {
                _itemsSource = value;
                RaisePropertyChanged(nameof(ItemsSource));
            }
        }

        /// <summary>
        /// Keys listed here are always removed by RecreateItemsSource.
        /// </summary>
        readonly Dictionary<int, string> _outItemsSource = new Dictionary<int, string>();

        public Dictionary<int, string> OutItemsSource
        {
            get { return _outItemsSource; }
        }

        /// <summary>
        /// When not empty this works as an allow-list; when empty every enumeration key is allowed.
        /// </summary>
        readonly Dictionary<int, string> _inItemsSource = new Dictionary<int, string>();

        public Dictionary<int, string> InItemsSource
        {
            get { return _inItemsSource; }
        }

        public double DefaultMinValue { get; set; }
        public double DefaultMaxValue { get; set; }

        /// <summary>
        /// Reading ItemsSource already loads the enumeration when nothing is cached. The assignment
        /// runs only when that load gives null; it then loads once more and raises the change
        /// notice. A cache that is already filled is kept.
        /// </summary>
        protected virtual void OnEnumNameChanged()
        {
            if (ItemsSource == null)
                ItemsSource = GetEnumeration(EnumName, Schema);
        }

        /// <summary>
        /// DefaultValueInt is updated, with its own notice, before DefaultValue's notice is raised.
        /// For example "12" sets both, while "abc" changes only the string.
        /// </summary>
        public string DefaultValue
        {
            get { return _defaultValue; }
            set
            {
                _defaultValue = value;
                OnDefaultValueSetted();
                RaisePropertyChanged(nameof(DefaultValue));
            }
        }

        public int DefaultValueInt
        {
            get { return _defaultValueInt; }
            set
            {
                _defaultValueInt = value;
                RaisePropertyChanged(nameof(DefaultValueInt));
            }
        }

        public decimal MinOccurs
        {
            get { return _minOccurs; }
            set
            {
                _minOccurs = value;
                RaisePropertyChanged(nameof(MinOccurs));
            }
        }

        public decimal MaxOccurs
        {
            get { return _maxOccurs; }
            set
            {
                _maxOccurs = value;
                RaisePropertyChanged(nameof(MaxOccurs));
            }
        }

        /// <summary>
        /// Defaults to the int range even though stored as double, so an unset param allows any int
        /// value.
        /// </summary>
        private double _maxValue = int.MaxValue;
        public double MaxValue
        {
            get { return _maxValue; }
            set
            {
                _maxValue = value;
                RaisePropertyChanged(nameof(MaxValue));
            }
        }
        private double _minValue = int.MinValue;
        public double MinValue
        {
            get { return _minValue; }
            set
            {
                _minValue = value;
                RaisePropertyChanged(nameof(MinValue));
            }
        }

        public int VisualTemplate
        {
            get { return _visualTemplate; }
            set
            {
                _visualTemplate = value;
                RaisePropertyChanged("VisualTemplate");
            }
        }

        public NeedResetEnum NeedReset
        {
            get { return _needReset; }
            set
            {
                _needReset = value;
                RaisePropertyChanged(nameof(NeedReset));
            }
        }

        private void OnDefaultValueSetted()
        {
            int value;
            // Non-numeric defaults leave DefaultValueInt as it was.
            if (int.TryParse(DefaultValue, out value))
                DefaultValueInt = value;
        }

        public VisibilityState DefaultVisibility
        {
            get { return _defaultVisibility; }
            set
            {
                _defaultVisibility = value;
                RaisePropertyChanged(nameof(DefaultVisibility));
            }
        }
        public string TranslationId
        {
            get { return _translationId; }
            set
            {
                _translationId = value;
                RaisePropertyChanged(nameof(TranslationId));
            }
        }
        /// <summary>
        /// CombinedVisibilityState is derived from this value, so its notice is raised as well.
        /// </summary>
        public VisibilityState VisibilityState
        {
            get
            {
                return _visibilityState;
            }
            set
            {
                _visibilityState = value;
                RaisePropertyChanged("VisibilityState");
                RaisePropertyChanged("CombinedVisibilityState");
            }
        }

        /// <summary>
        /// Only the derived CombinedVisibilityState notice is raised here, not one for
        /// HardcodedVisibilityState itself.
        /// </summary>
        public VisibilityState HardcodedVisibilityState
        {
            get
            {
                return _hardcodedVisibilityState;
            }
            set
            {
                _hardcodedVisibilityState = value;
                RaisePropertyChanged("CombinedVisibilityState");
            }
        }

        /// <summary>
        /// Hide in either source wins over Show; e.g. rule Show with hardcoded Hide gives Hide.
        /// </summary>
        public VisibilityState CombinedVisibilityState
        {
            // The last two returns give the same value, so the result is only ever Not_visible or
            // Enabled.
            get
            {
                if (VisibilityState == VisibilityState.Not_visible || HardcodedVisibilityState == VisibilityState.Not_visible)
                { return VisibilityState.Not_visible; }
                if (VisibilityState == VisibilityState.Enabled || HardcodedVisibilityState == VisibilityState.Enabled)
                { return VisibilityState.Enabled; }
                return VisibilityState.Enabled;
            }
        }

        public int DecimalFormat
        {
            get { return _decimalFormat; }
            set
            {
                _decimalFormat = value;
                RaisePropertyChanged(nameof(DecimalFormat));
            }
        }
        /// <summary>
        /// Cross-condition rules write through VisibilityState, so both visibility notices fire.
        /// </summary>
        public VisibilityState CCRVisibility { get { return VisibilityState; } set { VisibilityState = value; } }

        public Dictionary<UserClassTypesEnum, VisibilityState> UserVisibility { get; set; }
        public Dictionary<UserClassTypesEnum, int> UserMinOccurs { get; set; }
        public Dictionary<UserClassTypesEnum, int> UserMaxOccurs { get; set; }

        public string HelpLink
        {
            get { return _helpLink; }
            set
            {
                _helpLink = value; 
                RaisePropertyChanged(nameof(HelpLink));
            }
        }

        /// <summary>
        /// RuleSet is created only for rule documents; otherwise it stays null. The per-user-class
        /// dictionaries always start empty.
        /// </summary>
        protected Param(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
        {
            UserVisibility = new Dictionary<UserClassTypesEnum, VisibilityState>();
            UserMinOccurs = new Dictionary<UserClassTypesEnum, int>();
            UserMaxOccurs = new Dictionary<UserClassTypesEnum, int>();
            if (doc.IsRuleDocument)
                RuleSet = new RulesSet();
        }

        /// <summary>
        /// Rebuilds the allowed keys from the enumeration, the allow-list and the block-list.
        /// Returns true if an int value had to move to another key or a set lost a selected item.
        /// </summary>
        public bool RecreateItemsSource()
        {
            // Throws if EnumName is null, because EnumSource is then null.
            var newItemsSource = new Dictionary<int, string>(EnumSource);
            var result = false;
            // The keys are copied first because entries are removed from newItemsSource while
            // looping.
            if (InItemsSource.Any())
                foreach (var realizedItem in new ObservableCollection<int>(newItemsSource.Keys))
                {
                    if (!InItemsSource.Keys.Contains(realizedItem))
                        newItemsSource.Remove(realizedItem);
                }
            foreach (var removedItem in new ObservableCollection<int>(OutItemsSource.Keys))
                newItemsSource.Remove(removedItem);
            // Key-set comparison only, so changed texts with the same keys don't replace
            // ItemsSource.
            if (!new HashSet<int>(ItemsSource.Keys.ToList()).SetEquals(newItemsSource.Keys.ToList()))
            {
                ItemsSource = new Dictionary<int, string>(newItemsSource);
                if(this is IParam<int>)
                    result = CheckParamInSet(this as IParam<int>);
                // For a param set this result replaces the one from the int check.
                if(this is IParamSet)
                    result = ApplyNewSourceForParamSet(this as ParamSet);
            }
            else if(this is IParamSet)
                ApplyNewSourceForParamSet(this as ParamSet);
            return result;
        }

        /// <summary>
        /// Compares against param.ItemsSource, which has just been replaced with the filtered keys.
        /// </summary>
        private bool CheckParamInSet(IParam<int> param)
        {
            if (!param.ItemsSource.ContainsKey(param.Value))
            {
                // An invalid value moves to the first allowed key; with no keys left the value
                // stays but true is still returned.
                if (param.ItemsSource.Any()) param.Value = param.ItemsSource.First().Key;
                return true;
            }
            return false;
        }

        private bool ApplyNewSourceForParamSet(ParamSet affected)
        {
                // Checked before RecreateSet, while the old selections are still present.
                bool itemOffline =  affected.Set.Any(s => s.State && !affected.ItemsSource.Keys.Contains(s.Item.Key));
                affected.RecreateSet();
                return itemOffline;
        }

        /// <summary>
        /// Static shortcut registries shared by all params; CleanShortcuts resets them between
        /// jobs.
        /// </summary>
        protected static List<string> _shorcutsList = new List<string>();
        protected static Dictionary<string, List<int>> _assignedShortcutNumbers = new Dictionary<string, List<int>>();

        /// <summary>
        /// Job.PreParse calls this before a job is loaded.
        /// </summary>
        public static void CleanShortcuts()
        {
            _shorcutsList.Clear();
            _assignedShortcutNumbers.Clear();
           
        }

        /// <summary>
        /// The counter only grows. With MaxParamId 5, setting 7 makes it 8, setting 5 makes it 6,
        /// and setting 3 leaves it at 5.
        /// </summary>
        public int ParamId
        {
            get { return _paramId; }
            set
            {
                // Removed and set again so the attribute always holds the invariant-culture text
                // of the current id.
                RemoveAttribute("paramId");
                _paramId = value;
                SetAttribute("paramId", value.ToString(CultureInfo.InvariantCulture));
                RaisePropertyChanged(nameof(ParamId));
                if (value >= MaxParamId)
                    MaxParamId = value + 1;
            }
        }

        public bool IsChangedByCcr { get; set; }

        /// <summary>
        /// DefaultValue is copied through its setter, so DefaultValueInt also follows the
        /// collection when the text is numeric. Every assignment raises its own change notice.
        /// </summary>
        public void SetAttributes(ISerializableObservableCollection collection)
        {
            MinOccurs = collection.MinOccurs;
            MaxOccurs = collection.MaxOccurs;
            DefaultValue = collection.DefaultValue;
            MinValue = collection.MinValue;
            MaxValue = collection.MaxValue;
            VisualTemplate = collection.VisualTemplate;
            NeedReset = collection.NeedReset;
        }

        #region serialize/parse

        /// <summary>
        /// Derived params write their own value and attributes into paramElement, which the caller
        /// creates.
        /// </summary>
        public abstract void Serialize(XmlDocument xmlDoc, XmlElement paramElement);

        public abstract string GetStringValue();

        public abstract event EventHandler ValueChanged;

        #endregion
    }

    /// <summary>
    /// Nodes with the same name count as equal, whatever their content or namespace.
    /// </summary>
    class XmlNodeListComparer : System.Collections.Generic.IEqualityComparer<XmlNode>
    {
        #region IEqualityComparer<XmlNode> Members

        /// <summary>
        /// The string comparison is ordinal and case-sensitive, so "Item" and "item" are different
        /// nodes.
        /// </summary>
        public bool Equals(XmlNode x, XmlNode y)
        {
            return x.Name.Equals(y.Name);
        }

        /// <summary>
        /// Hashes the same Name that Equals compares, so nodes that are equal always hash alike.
        /// </summary>
        public int GetHashCode(XmlNode obj)
        {
            return obj.Name.GetHashCode();
        }

        #endregion
    }
}
