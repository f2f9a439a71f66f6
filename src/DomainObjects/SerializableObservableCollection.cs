/*
 * Keeps an observable list of parameters or domain objects in step with the children of an XML
 * parent element. Each add or remove in OnCollectionChanged appends or removes the matching XML
 * node and moves change subscriptions on the parent. It also copies the collection's own settings
 * (limits, visibility, translation id, defaults) onto each new item, renumbers IKeyItem keys and
 * rewrites each child's indexed XPath. The same settings are exposed as notifying properties with
 * write-only Setter aliases, and the items are also offered as a string-keyed map whose keys are
 * positions. ParentElement must be set before items are added for any XML syncing to happen.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using BaseInterfaces.Enums;
using DomainObjects.Base;
using System.Collections.Specialized;
using System.Windows;

namespace DomainObjects
{
    [Serializable]
    public class SerializableObservableCollection<T> : ObservableCollection<T>, IXPath, ISerializableObservableCollection<T>, IUserVisibilityItem, IParamTool<string, object>, ISerializableObservableCollectionExtended
    {
        /// <summary>
        /// Overrides the base event; RaisePropertyChanged raises this one, including the
        /// NumberOfItems notice after every collection change.
        /// </summary>
        protected override event PropertyChangedEventHandler PropertyChanged;

        #region Конструкторы

        /// <summary>
        /// Both constructors create empty per-user-type dictionaries, so UserVisibility,
        /// UserMinOccurs and UserMaxOccurs are not null until replaced.
        /// </summary>
        public SerializableObservableCollection()
        {
            UserVisibility = new Dictionary<UserClassTypesEnum, VisibilityState>();
            UserMinOccurs = new Dictionary<UserClassTypesEnum, int>();
            UserMaxOccurs = new Dictionary<UserClassTypesEnum, int>();
        }

        /// <summary>
        /// ParentElement is still null here and the base constructor raises no change event, so the
        /// items passed in get no XML syncing, keys or XPaths.
        /// </summary>
        public SerializableObservableCollection(IEnumerable<T> collection)
            : base(collection)
        {
            UserVisibility = new Dictionary<UserClassTypesEnum, VisibilityState>();
            UserMinOccurs = new Dictionary<UserClassTypesEnum, int>();
            UserMaxOccurs = new Dictionary<UserClassTypesEnum, int>();
        }

        /// <summary>
        /// NonSerialized on the backing field keeps subscribers out of the serialized object graph.
        /// </summary>
        [field: NonSerialized]
        public override event NotifyCollectionChangedEventHandler CollectionChanged;

        /// <summary>
        /// Обработчик изменения коллекции.
        /// </summary>
        /// <param name="e"></param>
        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            Type type = GetType();
            var gt = type.GetGenericArguments()[0];
            // сбрасываем Path для всех листов
            if (!string.IsNullOrEmpty(_xPath))
            {
                // Runs before the handlers are called, so subscribers already see the new 1-based
                // positions in the child XPaths.
                ResetChildsXPath();
            }

            // Raises this class's own CollectionChanged rather than calling
            // base.OnCollectionChanged; the handler is copied to a local so it cannot turn null
            // between the check and the call.
            NotifyCollectionChangedEventHandler handler = CollectionChanged;
            if (handler != null)
            {
                // An exception thrown by a subscriber is swallowed here, so the XML update and key
                // renumbering below still run.
                try
                {
                    handler(this, e); // вызываем обработчик
                }
                catch (Exception)
                {
                }
            }
            
            // Сохраняем изменения в XML.
            if (ParentElement != null)
            {
                // Удаляем старые значения.
                if (e.OldItems != null)
                {
                    // Each removed item is taken out of the parent XML node and its subscription
                    // is dropped; ParentElement is cast to DomainObjectBase for that.
                    foreach (var i in e.OldItems)
                    {
                        ParentElement.RemoveChild(i as XmlElement);
                        (ParentElement as DomainObjectBase).RemoveSubscription(i);
                    }
                }
                // Добавляем новые.
                if (e.NewItems != null)
                {
                    foreach (var i in e.NewItems)
                    {
                        try
                        {
                            // AppendChild throws when the node belongs to another XmlDocument; the
                            // fallback then imports a deep copy into the parent's document and
                            // appends it, so the XML holds the copy while the collection still
                            // holds the original item.
                            ParentElement.AppendChild(i as XmlElement);
                        }
                        catch (Exception)
                        {
                            XmlNode newItem = ParentElement.OwnerDocument.ImportNode(i as XmlElement, true);
                            ParentElement.AppendChild(newItem);
                        }
                        (ParentElement as DomainObjectBase).AddSubscription(i);
                        // Params get the full set of collection settings; any other item is
                        // treated as a DomainObjectBase and gets only translation id, visibility
                        // and the per-user dictionaries.
                        if (i is IParam)
                        {
                            CopyAttributes(i as Param);
                        }
                        else
                        {
                            CopyDomainObjectAttributes(i as DomainObjectBase);
                        }
                    }
                }
                // Keys are renumbered from the whole list on every change. A single item gets key
                // 0; with several, keys start at 1, so items A, B, C get 1, 2, 3 and removing B
                // leaves A=1, C=2. Once the first item is an IKeyItem, every item is cast to
                // IKeyItem.
                if (this.Any() && this.First() is IKeyItem)
				{
				    int key = 0;
                    if (Items.Count == 1)
                        (Items[0] as IKeyItem).Key = key;
                    else
                    {
                        foreach (var i in Items)
                        {
                            IKeyItem baseItem = (IKeyItem)i;
                            baseItem.Key = ++key;
                        }
                    }
				}
            }
            // NumberOfItems is derived from Count, so its change has to be announced by hand; this
            // happens even when ParentElement is null.
            RaisePropertyChanged("NumberOfItems");
        }

        /// <summary>
        /// Declared without override, so it hides Collection&lt;T&gt;.Clear and only runs when
        /// called through this type; a call through a base-typed reference skips the XML removal.
        /// </summary>
        public void Clear()
        {
            if (ParentElement != null)
            {
                // The XML children are removed here because base.Clear raises a Reset event whose
                // OldItems is null, which the removal branch of OnCollectionChanged would not act
                // on.
                foreach (var i in Items)
                {
                    ParentElement.RemoveChild(i as XmlElement);
                }
            }
            base.Clear();
            RaisePropertyChanged("NumberOfItems");
        }
        #endregion

        /// <summary>
        /// Read-only mirror of Count for bindings; its change notice comes from OnCollectionChanged
        /// and Clear.
        /// </summary>
        public int NumberOfItems
        {
            get
            {
                return Count;
            }
        }

        private Type CollectionType { get; set; }

        /// <summary>
        /// The XML element whose children mirror this list; while it is null, changes update no
        /// XML, keys or subscriptions.
        /// </summary>
        public ExtendedXmlElement ParentElement { get; set; }

        /// <summary>
        /// Handed on to Param&lt;int&gt; items in CopyAttributes.
        /// </summary>
        public XmlSchema Schema { get; set; }

        /* Созданные для списка параметры, унаследованные у соответствующих атрибутов элемента */
        private decimal _minOccurs;
        private decimal _maxOccurs;
        private string _translationId;
        private VisibilityState _visibilityState;
        private VisibilityState _defaultVisibility;
        private List<int> _stepButtonNumber;
        private double _minValue;
        private double _maxValue;
        private string _defaultValue;
        private int _defaultValueInt;
        private int _visualTemplate;

        /// <summary>
        /// Формат числа
        /// </summary>
        private int _decimalFormat;
        /// <summary>
        /// Starts at No until a caller changes it.
        /// </summary>
        private NeedResetEnum _needReset = NeedResetEnum.No;
        /// <summary>
        /// Starts empty, so OnCollectionChanged skips the XPath rewrite until a path is set.
        /// </summary>
        private string _xPath = string.Empty;


        // Оповещаем о изменениях свойств элемента коллекции.
        private void RaisePropertyChanged(string propertyName)
        {
            var handler = PropertyChanged;
            if (handler != null)
            {
                handler(this, new PropertyChangedEventArgs(propertyName));
            }
        }

        /// <summary>
        /// Минимальное количество вхождений
        /// </summary>
        public decimal MinOccurs
        {
            get { return _minOccurs; }
            set
            {
                _minOccurs = value;
                RaisePropertyChanged("MinOccurs");
            }
        }

        /// <summary>
        /// Максимальное количество вхождений
        /// </summary>
        public decimal MaxOccurs
        {
            get { return _maxOccurs; }
            set
            {
                _maxOccurs = value;
                RaisePropertyChanged("MaxOccurs");
            }
        }

        /// <summary>
        /// Видимость
        /// </summary>
        public VisibilityState VisibilityState
        {
            get
            {
                return _visibilityState; 
            }
            set
            {
                // CombinedVisibilityState is derived from this value, so both notices are raised.
                _visibilityState = value;
                RaisePropertyChanged("VisibilityState");
                RaisePropertyChanged("CombinedVisibilityState");
            }
        }

        /// <summary>
        /// Признак заглушенности параметра
        /// </summary>
        private VisibilityState _hardcodedVisibilityState;

        /// <summary>
        /// Признак заглушенности параметра
        /// </summary>
        public VisibilityState HardcodedVisibilityState
        {
            get { return _hardcodedVisibilityState; }
            set
            {
                _hardcodedVisibilityState = value;
                // Pushes the new value down to every current child; children added later receive
                // it through CopyAttributes or CopyDomainObjectAttributes.
                foreach (T param in Items)
                {
                    if (param is Param)
                    {
                        (param as Param).HardcodedVisibilityState = value;
                    }
                    if (param is DomainObjectBase)
                    {
                        (param as DomainObjectBase).HardcodedVisibilityState = value;
                    }
                }
                // Only the combined state is announced for this property, not
                // HardcodedVisibilityState itself.
                RaisePropertyChanged("CombinedVisibilityState");
            }
        }

        /// <summary>
        /// Комиговання видимість
        /// </summary>
        public VisibilityState CombinedVisibilityState
        {
            // Not_visible takes priority over Disabled, and Disabled over Enabled, across both
            // sources. For example, Enabled combined with Disabled gives Disabled.
            get
            {
                if (VisibilityState == VisibilityState.Not_visible || HardcodedVisibilityState == VisibilityState.Not_visible)
                {
                    return VisibilityState.Not_visible;
                }
                
                if (VisibilityState == VisibilityState.Disabled || HardcodedVisibilityState == VisibilityState.Disabled)
                {
                    return VisibilityState.Disabled;
                }
                return VisibilityState.Enabled;
            }
        }

        /// <summary>
        /// Видимость по умолчанию.
        /// </summary>
        public VisibilityState DefaultVisibility
        {
            get { return _defaultVisibility; }
            set
            {
                _defaultVisibility = value;
                RaisePropertyChanged("DefaultVisibility");
            }
        }

        /// <summary>
        /// Id перевода
        /// </summary>
        public string TranslationId
        {
            get { return _translationId; }
            set
            {
                _translationId = value;
                RaisePropertyChanged("TranslationId");
            }
        }

        /// <summary>
        /// Копирование параметров из коллекции в параметр. Относится к случаям, когда в коллекцию добавляются новые параметры.
        /// </summary>
        /// <param name="param">Параметр</param>
        private void CopyAttributes(Param param)
        {
            // Called for each newly added Param, so the collection's current settings overwrite
            // whatever the item carried. Settings changed later on the collection are not pushed
            // to existing items, except HardcodedVisibilityState.
            param.MinOccurs = MinOccurs;
            param.MaxOccurs = MaxOccurs;
            param.VisibilityState = VisibilityState;
            param.HardcodedVisibilityState = HardcodedVisibilityState;

            param.DefaultVisibility = DefaultVisibility;
            param.TranslationId = TranslationId;
            param.MaxValue = MaxValue;            
            param.DefaultMaxValue = DefaultMaxValue;
            param.NeedAcquireImage = NeedAcquireImage;
            param.NeedGetResult = NeedGetResult;
            // Only integer params take the schema and the enum name.
            if (param is Param<int>)
            {
                (param as Param<int>).SetSchema(Schema);
                param.EnumName = EnumName;
            }
            param.MinValue = MinValue;
            param.DefaultMinValue = DefaultMinValue;
            param.DefaultValue = DefaultValue;
            param.DefaultValueInt = DefaultValueInt;
            param.AdjustShortcut = AdjustShortcut;
            param.VisualTemplate = VisualTemplate;

            if(param != null)
            {
                // These dictionaries are assigned by reference, so every item shares the
                // collection's instances and a later edit to an entry shows up in all of them.
                param.UserMaxOccurs = UserMaxOccurs;
                param.UserMinOccurs = UserMinOccurs;
                param.UserVisibility = UserVisibility;
            }
        }

        private void CopyDomainObjectAttributes(DomainObjectBase item)
        {
            // Domain objects receive only translation id, visibility, hardcoded and default
            // visibility, and the shared per-user dictionaries.
            item.TranslationId = TranslationId;
            item.VisibilityState = VisibilityState;
            item.HardcodedVisibilityState = HardcodedVisibilityState;
            item.DefaultVisibility = DefaultVisibility;
            if (item != null)
            {
                item.UserMaxOccurs = UserMaxOccurs;
                item.UserMinOccurs = UserMinOccurs;
                item.UserVisibility = UserVisibility;
            }
        }

        /// <summary>
        /// Словарь положений кнопки
        /// </summary>
        public List<int> StepButtonNumber
        {
            get
            {
                return _stepButtonNumber;
            }
            set
            {
                _stepButtonNumber = value;
                RaisePropertyChanged("StepButtonNumber");
            }
        }

        /// <summary>
        /// Максимальное значения
        /// </summary>
        public double MaxValue
        {
            get
            {
                return _maxValue;
            }
            set
            {
                _maxValue = value;
                RaisePropertyChanged("MaxValue");
            }
        }

        /// <summary>
        /// Формат числа
        /// </summary>
        public int DecimalFormat
        {
            get
            {
                return _decimalFormat;
            }
            set
            {
                _decimalFormat = value;
                RaisePropertyChanged("DecimalFormat");
            }
        }

        /// <summary>
        /// Минимальное значения
        /// </summary>
        public double MinValue
        {
            get
            {
                return _minValue;
            }
            set
            {
                _minValue = value;
                RaisePropertyChanged("MinValue");
            }
        }

        /// <summary>
        /// Значение по умолчанию
        /// </summary>
        public string DefaultValue
        {
            get
            {
                return _defaultValue;
            }
            set
            {
                _defaultValue = value;
                // Runs before the DefaultValue notice, so DefaultValueInt is updated and announced
                // first.
                OnDefaultValueSetted();
                RaisePropertyChanged("DefaultValue");
            }
        }

        /// <summary>
        /// DefaultMaxValue and DefaultMinValue are plain auto-properties with no change notice;
        /// they are copied onto each new Param.
        /// </summary>
        public double DefaultMaxValue
        {
            get;
            set;
        }

        public int DefaultValueInt
        {
            get
            {
                return _defaultValueInt;
            }
            set
            {
                _defaultValueInt = value;
                RaisePropertyChanged("DefaultValueInt");
            }
        }

        /// <summary>
        /// Действия, которые нужно совершить после задания значения по умолчанию.
        /// </summary>
        private void OnDefaultValueSetted()
        {
            int defaultValueInt;
            // Mirrors the text into DefaultValueInt only when it parses as an integer: "42" sets
            // 42, while "4.5", an empty string or null leave the previous number in place.
            if (int.TryParse(DefaultValue, out defaultValueInt))
                DefaultValueInt = defaultValueInt;
        }

        /// <summary>
        /// Тип визуального шаблона
        /// </summary>
        public int VisualTemplate
        {
            get
            {
                return _visualTemplate;
            }
            set
            {
                _visualTemplate = value;
                RaisePropertyChanged("VisualTemplate");
            }
        }

        public string XPath
        {
            get
            {
                return _xPath;
            }
            set
            {
                // Setting the path always rewrites the indexed paths of all current children, even
                // when the new path is empty.
                _xPath = value;
                ResetChildsXPath();
            }
        }

        /// <summary>
        /// Затирает путь до всех дочерних элементов.
        /// </summary>
        private void ResetChildsXPath()
        {
            foreach (T item in Items)
            {
                // Each child gets the collection path plus its 1-based position: with XPath
                // "root/item" and three items they become "root/item[1]", "root/item[2]" and
                // "root/item[3]".
                if (item is Param)
                    (item as Param).XPath = string.Format("{0}[{1}]", XPath, IndexOf(item) + 1);
                if (item is DomainObjectBase)
                    (item as DomainObjectBase).XPath = string.Format("{0}[{1}]", XPath, IndexOf(item) + 1);
            }
        }

        /// <summary>
        /// Удаляет из XPath старый индекс данного элемента в алгоритме, так как в конструкторе XPath задается как namespace+element,
        /// а в CopyAttributes добавляется индекс.
        /// </summary>
        /// <param name="elementName">Удаляемый элемент.</param>
        /// <returns>Новый XPath.</returns>
        private string RemoveOldItem(string elementName)
        {
            int pos = elementName.LastIndexOf('[');
            int newPos = _xPath.IndexOf('/', pos);
            return _xPath.Remove(0, newPos + 1);
        }

        /// <summary>
        /// Сравнивает коллекции.
        /// </summary>
        /// <param name="other">Другая коллекция.</param>
        /// <returns><code>true</code> если коллекции эквивалентны.</returns>
        public bool EqualsSerializableObservableCollection(ISerializableObservableCollection other)
        {
            // Comparison is positional and expects other to share the element type T; a different
            // count fails at once.
            var otherCol = other as ISerializableObservableCollection<T>;

            if (Count != otherCol.Count)
                return false;

            for (int i = 0; i < Items.Count; i++)
            {
                // Each item is checked by kind: domain objects through EqualsDomainObject, params
                // by their string values, nested collections recursively. An item of none of these
                // kinds is not compared, and one of several kinds must pass every matching check.
                if (Items[i] is IDomainObject)
                {
                    if (!(otherCol[i] is IDomainObject) || !(Items[i] as IDomainObject).EqualsDomainObject(otherCol[i] as IDomainObject))
                        return false;
                }

                if (Items[i] is IParam)
                {
                    if (!(otherCol[i] is IParam) || (Items[i] as IParam).GetStringValue() != (otherCol[i] as IParam).GetStringValue())
                        return false;
                }

                if (Items[i] is ISerializableObservableCollection)
                {
                    if (!(otherCol[i] is ISerializableObservableCollection) ||
                        !(Items[i] as ISerializableObservableCollection).EqualsSerializableObservableCollection(
                            otherCol[i] as ISerializableObservableCollection))
                        return false;
                }
            }
            return true;
        }

        /// <summary>
        /// Сравнивает коллекции.
        /// </summary>
        /// <param name="other">Другая коллекция.</param>
        /// <returns><code>true</code> если коллекции эквивалентны.</returns>
        public bool Equals(ISerializableObservableCollection other)
        {
            // Unlike EqualsSerializableObservableCollection, this delegates to the base Equals and
            // compares no items.
            return base.Equals(other);
        }

        /// <summary>
        /// Видимость для типов пользователей
        /// </summary>
        public Dictionary<UserClassTypesEnum, VisibilityState> UserVisibility { get; set; }

        public Dictionary<UserClassTypesEnum, int> UserMinOccurs { get; set; }
        public Dictionary<UserClassTypesEnum, int> UserMaxOccurs { get; set; }

        public string HelpLink { get; set; }

        /// <summary>
        /// Adds one empty Param named "element", built from ParentElement's document and schema,
        /// only when T is IParam&lt;Double&gt; or IParam&lt;String&gt;; for any other T nothing
        /// happens. ParentElement must be set, and the Add goes through OnCollectionChanged, so the
        /// new param is appended to the XML and takes on the collection's settings.
        /// </summary>
        public void AddNewInstance()
        {
            if (this is SerializableObservableCollection<IParam<Double>>)
                (this as SerializableObservableCollection<IParam<Double>>).Add(new Param<Double>("element", ParentElement.OwnerDocument as IExtendedXmlDocument, ParentElement.BaseSchema));
            if (this is SerializableObservableCollection<IParam<String>>)
                (this as SerializableObservableCollection<IParam<String>>).Add(new Param<String>("element", ParentElement.OwnerDocument as IExtendedXmlDocument, ParentElement.BaseSchema));
        }

        /// <summary>
        /// Имя (путь) перечисления
        /// </summary>
        private string _enumName; // path

        /// <summary>
        /// Строка с условиями для выбора нужного параметра при нажатии на +-
        /// </summary>
        private string _adjustShortcut;

        private NeedAcquireImageEnum _needAcquireImage;
        private NeedGetResultEnum _needGetResult;
        private Dictionary<int, string> _itemsSource;
        /// <summary>
        /// The Setter properties are write-only aliases that route through the notifying
        /// properties, so each one still raises its change notice.
        /// </summary>
        public decimal MinOccursSetter
        {
            set
            {
                MinOccurs = value;
            }
        }
        public decimal MaxOccursSetter
        {
            set
            {
                MaxOccurs = value;
            }
        }
        public double MinValueSetter
        {
            set
            {
                MinValue = value;
            }
        }
        public string XPathSetter
        {
            set
            {
                XPath = value;
            }
        }
        public string TranslationIdSetter
        {
            set
            {
                TranslationId = value;
            }
        }
        public string HelpLinkSetter
        {
            set
            {
                HelpLink = value;
            }
        }
        /// <summary>
        /// Имя перечисления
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
            }
        }

        public Dictionary<int, string> EnumSource
        {
            get
            {
                return null;
            }
        }

        /// <summary>
        /// Максимальное значения
        /// </summary>
        public double MaxValueSetter
        {
            set
            {
                MaxValue = value;
            }
        }

        /// <summary>
        /// Словарь положений кнопки
        /// </summary>
        public List<int> StepButtonNumberSetter
        {
            set
            {
                StepButtonNumber = value;
            }
        }

        /// <summary>
        /// Видимость по умолчанию.
        /// </summary>
        public VisibilityState DefaultVisibilitySetter
        {
            set
            {
                DefaultVisibility = value;
            }
        }

        public string AdjustShortcut
        {
            get
            {
                return _adjustShortcut;
            }
            set
            {
                _adjustShortcut = value;
                RaisePropertyChanged("AdjustShortcut");
            }
        }

        public Dictionary<int, string> ItemsSource
        {
            get { return _itemsSource; }
            set 
            { 
                _itemsSource = value;
                RaisePropertyChanged("ItemsSource");
            }
        }

        public double DefaultMinValue
        {
            get;
            set;
        }

        public NeedAcquireImageEnum NeedAcquireImage
        {
            get { return _needAcquireImage; }
            set { _needAcquireImage = value;
            RaisePropertyChanged("NeedAcquireImage");}
        }

        public NeedAcquireImageEnum NeedAcquireImageSetter
        {
            set { NeedAcquireImage = value; }
        }

        public NeedGetResultEnum NeedGetResult
        {
            get { return _needGetResult; }
            set { _needGetResult = value;
            RaisePropertyChanged("NeedGetResult");}
        }

        public NeedGetResultEnum NeedGetResultSetter
        {
            set { NeedGetResult = value; }
        }

        /// <summary>
        /// Признак необходимости инициализации объекта
        /// </summary>
        public NeedResetEnum NeedReset
        {
            get
            {
                return _needReset;
            }
            set
            {
                _needReset = value;
                RaisePropertyChanged("NeedReset");
            }
        }
        #region IParamTool
        /// <summary>
        /// Keys are item positions written as decimal text, "0" to Count-1, and the full key list
        /// is built on each call; a list of three items accepts "0", "1" and "2" but not "01" or
        /// "3".
        /// </summary>
        public bool ContainsKey(string key)
        {
            return Keys.Contains(key);
        }

        public ICollection<string> Keys
        {
            get
            {
                // A fresh list is built on every read, so editing it does not affect the
                // collection.
                var tmp = new ObservableCollection<string>();
                for (int i = 0; i < Items.Count; i++)
                {
                    tmp.Add(i.ToString());
                }
                return tmp;
            }
        }

        public ICollection<object> Values
        {
            // Returns a snapshot copy of the items in their current order.
            get { return new ObservableCollection<object>((Items.Cast<object>())); }
        }

        public object this[string key]
        {
            get
            {
                // int.Parse throws on text that is not an integer; an index outside 0..Count-1
                // returns null instead of throwing.
                int index = int.Parse(key);
                if(Items.Count > index && index >= 0)
                {
                    return (Items[index]);
                }
                return null;
            }
            set
            {
                int index = int.Parse(key);
                if (Items.Count > index && index >= 0)
                {
                    // Writing through Items bypasses ObservableCollection, so no CollectionChanged
                    // fires and the XML, keys and XPaths are not updated; only a PropertyChanged
                    // named after the key, such as "2", is raised. Out-of-range writes are
                    // ignored.
                    Items[index] = (T)value;
                    RaisePropertyChanged(key);
                }
                
            }
        }
        #endregion
    }
}
