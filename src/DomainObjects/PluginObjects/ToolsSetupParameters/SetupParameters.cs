namespace DomainObjects.PluginObjects.ToolsSetupParameters
{
    using System;
    using System.Collections.Generic;
    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Schema;
    using System.Linq;
    using System.Runtime.Serialization;

    using Common.Interfaces.DomainObjects;
    using Common.Helpers;

    /// <summary>
    /// Класс SetupParameters 
    /// </summary>
    [DataContract]
    [KnownType(typeof(Base.SetupParameterBase))]
    [KnownType(typeof(SetupParameterFilterType))]
    [KnownType(typeof(SetupParameter1DDecoderType))]
    [KnownType(typeof(SetupParameter2DDecoderType))]
    [KnownType(typeof(SetupParameterPostalCodesDecoderType))]
    [KnownType(typeof(SetupParameterVericodeDecoderType))]
    [KnownType(typeof(ImageProcessingTool))]
    public class SetupParameters : Base.DomainObjectBase, ISetupParametersType
    {

        /// <summary>
        /// Holds the single tool-specific setup item; it is also appended as a child node of this
        /// element, so replacing it must detach the old one first.
        /// </summary>
        private ISetupParameter _item;

        /// <summary>
        /// Инициализирует объект SetupParameters из параметров, контекста и схемы
        /// </summary>
        /// <param name="name">Идентификатор контекста</param>
        /// <param name="doc">Контекст</param>
        /// <param name="schema">Схема</param>
        public SetupParameters(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Событие вызывается при изменении имени
        /// </summary>
        [field: NonSerialized]
        public event EventHandler<EventArgs> NameChanged;

        #region Fields

        /// <summary>
        /// Имя, храняшее тип SetupParameter'a
        /// </summary>
        private string _elementName;

        /// <summary>
        /// Имя, хранящее тип SetupParameter'a для дальнейшей сериализации
        /// </summary>
        public string ElementName
        {
            get
            {
                return _elementName;
            }

            set
            {
                // Setting the same name again returns early, so an already created item is not
                // replaced by a fresh empty one.
                if (_elementName == value)
                {
                    return;
                }

                _elementName = value;

                // Если значение не равно null, то можно создать настройку и добавить ее в список
                // created item
                if (value != null)
                {
                    // Creating the item throws KeyNotFoundException for a name that is not a key
                    // of ItemTypeDictionary2; a null name leaves the current item in place.
                    CreateNewItem();
                }

                RaisePropertyChanged("ElementName");
            }
        }

        /// <summary>
        /// Словарь с соответствиями SetupParameter'ов для перехода с нового формата данных на старый
        /// </summary>
        private static readonly Dictionary<Type, string> ItemTypeDictionary = new Dictionary<Type, string>
                {
                    { typeof(SetupParameter1DDecoderType), "setupparameter1ddecoder" },
                    { typeof(SetupParameter2DDecoderType), "setupparameter2ddecoder" },
                    { typeof(SetupParameterPostalCodesDecoderType), "setupparameterpostalcodesdecoder" },
                    { typeof(SetupParameterVericodeDecoderType), "setupparametervericodedecoder" },
                    { typeof(SetupParameterFilterType),  "setupparameterfilter" },
                    { typeof(OperatingMode), "operatingmode" },
                };

        /// <summary>
        /// Словарь с соответствиями SetupParameter'ов для перехода с старого формата данных на новый
        /// </summary>
        public static readonly Dictionary<string, Type> ItemTypeDictionary2 = new Dictionary<string, Type>
                {
                    { "setupparameter1ddecoder", typeof(ISetupParameter1DDecoderType) },
                    { "setupparameter2ddecoder", typeof(ISetupParameter2DDecoderType) },
                    { "setupparameterpostalcodesdecoder", typeof(ISetupParameterPostalCodesDecoderType) },
                    { "setupparametervericodedecoder", typeof(ISetupParameterVericodeDecoderType) },
                    { "setupparameterfilter",  typeof(ISetupParameterFilterType) }
                };

        /// <summary>
        /// Регион searchingRegions данной настройки 
        /// </summary>
        public ExtendedRoi Roi
        {
            // Returns null when no item is set, so callers must check the result before using the
            // region.
            get
            {
                if (Item is ISetupParameter)
                {
                    return (ExtendedRoi)(Item as ISetupParameter).SearchingRoi;
                }

                return null;
            }
        }

        /// <summary>
        /// Информация о настройках tool'a
        /// </summary>
        [DataMember]
        public object Item
        {
            get
            {
                return _item;
            }

            set
            {
                // The old item is unsubscribed and removed from the child nodes before the new one
                // is stored, so the element never holds two items.
                if (_item != null)
                {
                    RemoveSubscription(_item);

                    if (Item != null && ChildNodes.OfType<XmlElement>().Contains(Item))
                    {
                        // удаляем параметр из child xml-узлов
                        // remove param from child xml-nodes
                        RemoveChild(_item as XmlNode);
                    }
                }

                // The cast throws InvalidCastException for a value that is not an ISetupParameter.
                _item = (ISetupParameter)value;

                if (_item != null)
                {
                    (Item as ISetupParameter).PropertyChanged -= ItemOnPropertyChanged;
                    (Item as ISetupParameter).PropertyChanged += ItemOnPropertyChanged;
                }

                // Clearing the parameter dictionary here means any parameters stored on this
                // object are dropped whenever the item is replaced.
                _params.Clear();

                AddSubscription(_item);

                if (_item != null)
                {
                    // The child is appended before the XPath is set, because the item's XPath is
                    // built from this object's XPath plus the item's element name.
                    AppendChild(_item as XmlNode);
                    SetItemsXpath();

                    AddSubscription(_item);
                }
            }
        }

        /// <summary>
        /// Изменяет XPath для item'a
        /// </summary>
        public void SetItemsXpath()
        {
            // Types missing from ItemTypeDictionary keep their old XPath; for example a
            // SetupParameter1DDecoderType under "a/setupparameters" gets
            // "a/setupparameters/setupparameter1ddecoder".
            if (ItemTypeDictionary.Keys.Contains(Item.GetType()))
            {
                (Item as Base.DomainObjectBase).XPath = String.Format("{0}/{1}", XPath, ItemTypeDictionary[Item.GetType()]);
            }
        }

        /// <summary>
        /// Параметр, хранящий возможность модификации пользователем
        /// </summary>
        public bool EndUserModifiable { get; set; }

        #endregion

        private void ItemOnPropertyChanged(object sender, PropertyChangedEventArgs propertyChangedEventArgs)
        {
            // Only name-like changes ("Name", "Key", "ItemName") are forwarded as NameChanged;
            // other item changes are ignored here.
            if (propertyChangedEventArgs.PropertyName == "Name" ||
                propertyChangedEventArgs.PropertyName == "Key" ||
                propertyChangedEventArgs.PropertyName == "ItemName")
            {
                OnItemsPropertyChanged();
            }
        }

        /// <summary>
        /// Создает настройку, в случае, если мы загружаем проект
        /// </summary>
        private void CreateNewItem()
        {
            // The element name chooses the interface type the document builds, e.g.
            // "setupparameterfilter" gives an ISetupParameterFilterType item.
            Item = (OwnerDocument as IExtendedXmlDocument).CreateElement(ElementName, ItemTypeDictionary2[ElementName]);
        }

        #region Methods

        /// <summary>
        /// Предварительная обработка настроек, используется для устранения отличий версии файла
        /// </summary>
        /// <param name="element">Xml-элемент c настройками</param>
        protected override bool PreParse(XmlElement element)
        {
            // Only the first child whose name is a known key is used; later matching children are
            // ignored.
            var knownNodeNames = ItemTypeDictionary2.Keys.ToList();

            XmlNode toolSuccessConditions = element.ChildNodes.Cast<XmlNode>()
                .AsQueryable()
                .FirstOrDefault(s => knownNodeNames.Contains(s.Name));

            if (toolSuccessConditions != null)
            {
                // Setting ElementName first creates the empty item, which Parse then fills from
                // the same XML node.
                ElementName = toolSuccessConditions.Name;
                Parse(toolSuccessConditions as XmlElement, (IDomainObject)Item);
            }

            // Returning false is the value this override always gives after handling the item
            // itself.
            return false;
        }

        /// <summary>
        /// Переопределяем сериализацию
        /// </summary>
        /// <param name="element">Xml-элемент c настройками</param>
        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            SerializeSetupParameteItem(xmlDoc, element);

            return false;
        }

        /// <summary>
        /// Возвращает имя xsd-типа
        /// </summary>
        /// <returns>Имя xsd-типа</returns>
        protected override string GetXsdTypeName()
        {
            return "setupParametersType";
        }

        /// <summary>
        /// Возвращает имя xml-элемента
        /// </summary>
        /// <returns>Имя xml-элемента</returns>
        protected override string GetElementName()
        {
            return typeof(SetupParameters).Name.ToLower();
        }

        /// <summary>
        /// Вызывает событие об изменении имени
        /// </summary>
        private void OnItemsPropertyChanged()
        {
            if (NameChanged != null)
            {
                NameChanged(this, EventArgs.Empty);
            }
        }

        /// <summary>
        /// Сериализация item в xml
        /// </summary>
        /// <param name="xmlDoc">Документ, в котором проходит сериализация</param>
        /// <param name="setupParameterElement">Элемент, к которому прикрепляется сериализуемый элемент</param>
        private void SerializeSetupParameteItem(XmlDocument xmlDoc, XmlElement setupParameterElement)
        {
            // Throws KeyNotFoundException when the item's runtime type has no entry in
            // ItemTypeDictionary.
            var xmlItem = xmlDoc.CreateElement(ItemTypeDictionary[Item.GetType()]);
            Serialize(xmlDoc, xmlItem, (ISetupParameter)Item);
            setupParameterElement.AppendChild(xmlItem);
        } 

        #endregion
    }
}
