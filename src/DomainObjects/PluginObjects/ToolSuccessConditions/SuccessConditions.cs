namespace DomainObjects.PluginObjects.ToolSuccessConditions
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Xml;
    using System.Xml.Schema;


    using Common.Helpers;

    using Common.Interfaces.DomainObjects;
    using System.Runtime.Serialization;

    /// <summary>
    /// Класс SuccessConditions
    /// </summary>
    [KnownType(typeof(SuccessConditions1DDecoder))]
    [KnownType(typeof(SuccessConditionsPostalCodesDecoder))]
    [KnownType(typeof(SuccessConditions2DDecoder))]
    [KnownType(typeof(SuccessConditionsVericodeDecoder))]
    [KnownType(typeof(SuccessConditionsFilter))]
    [DataContract]
    public class SuccessConditions : Base.DomainObjectBase, ISuccessConditionsType
    {
        /// <summary>
        /// Holds the single tool-specific success condition, kept as a child node of this element
        /// and subscribed to for changes.
        /// </summary>
        private IToolSuccessCondition _item;

        /// <summary>
        /// Инициализирует объект SuccessConditions из параметров, контекста и схемы
        /// </summary>
        /// <param name="name">Идентификатор контекста</param>
        /// <param name="doc">Контекст</param>
        /// <param name="schema">Схема</param>
        public SuccessConditions(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }

        /// <summary>
        /// Параметр, хранящий возможность модификации пользователем
        /// </summary>
        public bool EndUserModifiable { get; set; }

        /// <summary>
        /// Имя, храняшее тип SuccessCondition'a
        /// </summary>
        private string _elementName;

        /// <summary>
        /// Имя, хранящее тип SuccessCondition'a для дальнейшей сериализации
        /// </summary>
        public string ElementName
        {
            get
            {
                return _elementName;
            }

            set
            {
                // Repeating the same name returns early so the existing condition is not replaced
                // by a new empty one.
                if (_elementName == value)
                {
                    return;
                }

                _elementName = value;

                // Если значение не равно null, то можно создать настройку и добавить ее в список
                if (value != null)
                {
                    // A name missing from ItemTypeDictionary2 makes CreateNewItem throw
                    // KeyNotFoundException; null keeps the current item.
                    CreateNewItem();
                }

                RaisePropertyChanged("ElementName");
            }
        }

        /// <summary>
        /// Ключ в словаре типов
        /// </summary>
        private const string SuccessConditionsFilterKey = "successconditionsfilter";

        /// <summary>
        /// Словарь с соответствиями SuccessCondition'ов для перехода с нового формата данных на старый
        /// </summary>
        private static Dictionary<Type, string> _itemTypeDictionary = new Dictionary<Type, string>
                {
                    { typeof(SuccessConditions1DDecoder), "successconditions1ddecoder" },
                    { typeof(SuccessConditions2DDecoder), "successconditions2ddecoder" },
                    { typeof(SuccessConditionsPostalCodesDecoder), "successconditionspostalcodesdecoder" },
                    { typeof(SuccessConditionsVericodeDecoder), "successconditionsvericodedecoder" },
                    { typeof(SuccessConditionsFilter), 
                      SuccessConditionsFilterKey} 
                };

        /// <summary>
        /// Словарь с соответствиями SuccessCondition'ов для перехода с старого формата данных на новый
        /// </summary>
        public static readonly Dictionary<string, Type> ItemTypeDictionary2 = new Dictionary<string, Type>
                {
                    { "successconditions1ddecoder", typeof(ISuccessConditions1DDecoderType) },
                    { "successconditions2ddecoder", typeof(ISuccessConditions2DDecoderType) },
                    { "successconditionspostalcodesdecoder", typeof(ISuccessConditionsPostalCodesDecoderType) },
                    { "successconditionsvericodedecoder", typeof(ISuccessConditionsVericodeDecoderType) },
                    { "successconditionsfilter", typeof(ISuccessConditionsFilterType) }
                };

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
                // The old condition is unsubscribed and detached before the new one is stored, so
                // only one condition stays among the child nodes.
                if (_item != null)
                {
                    RemoveSubscription(_item);

                    if (Item != null && ChildNodes.OfType<XmlElement>().Contains(Item))
                    {
                        // удаляем параметр из child xml-узлов
                        // remove param from child xml-nodes
                        this.RemoveChild(_item as XmlNode);
                    }
                }

                // The cast throws InvalidCastException for values that do not implement
                // IToolSuccessCondition; null clears the item without appending anything.
                _item = (IToolSuccessCondition)value;

                if (_item != null)
                {
                    // Appending before SetItemsXpath keeps the item's XPath built as this XPath
                    // plus its element name.
                    AppendChild(_item as XmlNode);
                    SetItemsXpath();

                    AddSubscription(_item);
                }
            }
        }

        /// <summary>
        /// Создает SuccessCondition, в случае, если мы загружаем проект
        /// </summary>
        private void CreateNewItem()
        {
            Item = (OwnerDocument as IExtendedXmlDocument).CreateElement(ElementName, ItemTypeDictionary2[ElementName]);
        }

        #region Methods

        /// <summary>
        /// Изменяет XPath для item'a
        /// </summary>
        public void SetItemsXpath()
        {
            // A null item is allowed here, so this method can be called before any condition has
            // been created.
            if (Item == null)
            {
                return;
            }

            if (_itemTypeDictionary.Keys.Contains(Item.GetType()))
            {
                (Item as Base.DomainObjectBase).XPath = String.Format("{0}/{1}", XPath, _itemTypeDictionary[Item.GetType()]);
            }
        }

        /// <summary>
        /// Предварительная обработка настроек, используется для устранения отличий версии файла
        /// </summary>
        /// <param name="element">Xml-элемент c настройками</param>
        protected override bool PreParse(XmlElement element)
        {
            var knownNodeNames = ItemTypeDictionary2.Keys.ToList();

            // The first child with a known condition name decides the concrete type; any further
            // matching children are skipped.
            XmlNode toolSuccessConditions = element.ChildNodes.Cast<XmlNode>()
                .AsQueryable()
                .FirstOrDefault(s => knownNodeNames.Contains(s.Name));

            if (toolSuccessConditions != null)
            {
                // Assigning ElementName creates the empty condition that Parse then fills from the
                // same node.
                ElementName = toolSuccessConditions.Name;
                Parse(toolSuccessConditions as XmlElement, (IDomainObject)Item);
            }

            return false;
        }

        /// <summary>
        /// Возвращает имя xsd-типа
        /// </summary>
        /// <returns>Имя xsd-типа</returns>
        protected override string GetXsdTypeName()
        {
            return "successConditionsType";
        }

        /// <summary>
        /// Возвращает имя xml-элемента
        /// </summary>
        /// <returns>Имя xml-элемента</returns>
        protected override string GetElementName()
        {
            return typeof(SuccessConditions).Name.ToLower();
        }

        /// <summary>
        /// Переопределяем сериализацию
        /// </summary>
        /// <param name="element">Xml-элемент c настройками</param>
        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            SerializeSuccessConditionItem(xmlDoc, element);

            return false;
        }
        
        /// <summary>
        /// Реагирует на изменение state-а SuccessCondition'a 
        /// </summary>
        /// <param name="sender">Объект, который прислал событие</param>
        /// <param name="e">Параметр события</param>
        public void ImageProcessingToolNameChanged(object sender, EventArgs e)
        {
            // Throws NullReferenceException if no condition has been set yet when a tool name
            // change arrives.
            _item.DefineImageProcessingToolImage();
        }

        /// <summary>
        /// Сериализация item в xml
        /// </summary>
        /// <param name="xmlDoc">Документ, в котором проходит сериализация</param>
        /// <param name="successConditionsElement">Элемент, к которому прикрепляется сериализуемый элемент</param>
        private void SerializeSuccessConditionItem(XmlDocument xmlDoc, XmlElement successConditionsElement)
        {
            // Serialization needs the item's runtime type to be a key of _itemTypeDictionary,
            // otherwise KeyNotFoundException is thrown.
            if (Item == null)
            {
                return;
            }

            var xmlItem = xmlDoc.CreateElement(_itemTypeDictionary[Item.GetType()]);
            Serialize(xmlDoc, xmlItem, (IToolSuccessCondition)Item);
            successConditionsElement.AppendChild(xmlItem);
        } 
        #endregion

    }
}
