namespace DomainObjects.PluginObjects.ToolSuccessConditions
{
    using System.Collections.ObjectModel;
    using System.Linq;
    using System.Collections.Specialized;

    using Common.Helpers;

    using Common.Interfaces.DomainObjects;
    using System;
    using System.Runtime.Serialization;
    using System.Xml.Schema;

    /// <summary>
    /// Класс SuccessConditions2DDecoder
    /// </summary>
    [DataContract]
    public class SuccessConditions2DDecoder : Base.DomainObjectBase, ISuccessConditions2DDecoderType
    {
        /// <summary>
        /// Инициализиреут объект SuccessConditions2DDecoder из параметров, контекста и схемы
        /// </summary>
        /// <param name="name">Идентификатор контекста</param>
        /// <param name="doc">Контекст</param>
        /// <param name="schema">Схема</param>
        public SuccessConditions2DDecoder(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            // слушаем событие на изменение внутренних параметров
            // it listens event from inner param's change
            ParamChangedEvent += OnParamChangedEvent;

            // Выполняет синхронизацию параметров
            // it syncs params
            ExpectedCodeContent.CollectionChanged += CodeContentOnCollectionChanged;
            // Subscriptions are made in the constructor, so both collections must already exist in
            // the parameter dictionary when the base constructor finishes.
            NotExpectedCodeContent.CollectionChanged += CodeContentOnCollectionChanged;
        }

        // Если выделен любой Code Content Area или ISO/IEC, то показываем это через filter-image
        /// <summary>
        /// Параметр, хранящий, является ли данная настройка самостоятельной или зависит от других
        /// </summary>
        private bool _isCodeFilter;

        /// <summary>
        /// Параметр, хранящий, является ли данная настройка самостоятельной или зависит от других
        /// </summary>
        public bool IsCodeFilter
        {
            get
            {
                return _isCodeFilter;
            }

            set
            {
                _isCodeFilter = value;
                RaisePropertyChanged("IsCodeFilter");
            }
        }
        /// <summary>
        /// Содержит код, который должен содержать code
        /// </summary>
        public ISerializableObservableCollection<Common.Interfaces.DomainObjects.IParam<string>> ExpectedCodeContent
        {
            get
            {
                return _params["expectedcodecontent"] as SerializableObservableCollection<IParam<string>>;
            }

            set
            {
                _params["expectedcodecontent"] = value;
            }
        }

        /// <summary>
        /// Содержит код, который не должен содержать code
        /// </summary>
        public ISerializableObservableCollection<Common.Interfaces.DomainObjects.IParam<string>> NotExpectedCodeContent
        {
            get
            {
                return _params["notexpectedcodecontent"] as SerializableObservableCollection<IParam<string>>;
            }

            set
            {
                _params["notexpectedcodecontent"] = value;
            }
        }

        /// <summary>
        /// Символ для wildcard в коде
        /// </summary>
        [DataMember]
        public string WildCardChar
        {
            get
            {
                return (_params["wildcardchar"] as Param<string>).Value;
            }

            set
            {
                (_params["wildcardchar"] as Param<string>).Value = value;
                RaisePropertyChanged("WildCardChar");
            }
        }

        /// <summary>
        /// Символ для placeholder в коде
        /// </summary>
        [DataMember]
        public string PlaceholderChar
        {
            get
            {
                return (_params["placeholderchar"] as Param<string>).Value;
            }

            set
            {
                (_params["placeholderchar"] as Param<string>).Value = value;
                RaisePropertyChanged("PlaceholderChar");
            }
        }

        #region Methods 

        /// <summary>
        /// Действия после загрузки проекта
        /// </summary>
        protected override void PostParse()
        {
            IsCodeFilter = CkeckValues();
        }

        /// <summary>
        /// Реагирует на изменение внутренних параметров
        /// </summary>
        /// <param name="parameterName">Имя изменяемого параметра</param>
        /// <param name="parameterSerializationBaseParentObject">Объект, которому принадлежит данный параметр</param>
        private void OnParamChangedEvent(string parameterName, IParamTool<string, object> parameterSerializationBaseParentObject)
        {
            // Same precedence as in the 1D condition: a changed string collection, or any
            // non-default visible value from CkeckValues, sets the flag.
            IsCodeFilter = (parameterSerializationBaseParentObject[parameterName] as Base.Param).DefaultValue != (parameterSerializationBaseParentObject[parameterName] as Base.Param).GetStringValue()
                           && parameterSerializationBaseParentObject[parameterName] is ObservableCollection<IParam<string>>
                           || CkeckValues();
        }

        /// <summary>
        /// Проверяет, является ли является ли данная настройка самостоятельной или зависит от других
        /// </summary>
        public void DefineImageProcessingToolImage()
        {
            IsCodeFilter = CkeckValues();
        }

        /// <summary>
        /// Проверяет, является ли является ли данная настройка самостоятельной или зависит от других
        /// </summary>
        private bool CkeckValues()
        {
            var isFilter = false; // подразумевает фильтр

            foreach (object item in _params.Values)
            {
                // Является ли данная настройка самостоятельной или зависит от других
                if (item is IParam && (item as IParam).VisibilityState == Common.Enums.VisibilityState.Not_visible)
                {
                    continue;
                }

                // One hidden entry makes the whole collection be skipped, whatever its visible
                // entries hold.
                if (item is ObservableCollection<IParam<string>>)
                {
                    if ((item as ObservableCollection<IParam<string>>).Any(strParam => ((IParam)strParam).VisibilityState == Common.Enums.VisibilityState.Not_visible))
                    {
                        continue;
                    }
                }

                if (item is IParam<int>)
                {
                    // Integer parameters are compared through their string form with the default
                    // text.
                    if ((item as IParam<int>).Value.ToString() != (item as Base.Param).DefaultValue)
                    {
                        isFilter = true;
                        break;
                    }
                }

                if (item is IParam<string>)
                {
                    if ((item as IParam<string>).Value != (item as Base.Param).DefaultValue)
                    {
                        isFilter = true;
                        break;
                    }
                }

                if (item is ObservableCollection<IParam<string>>)
                {
                    // A non-empty collection sets the flag no matter what its entries contain.
                    if (CheckCollectionValue(item as ObservableCollection<IParam<string>>))
                    {
                        isFilter = true;
                        break;
                    }
                }

                // Unlike the other checks this one does not break, so the loop goes on over the
                // remaining parameters after a changed set is found.
                if (item is IParamSet)
                {
                    if ((item as Base.ParamSet).DefaultValue != (item as IParamSet).GetStringValue())
                    {
                        isFilter = true;
                    }
                }
            }

            return isFilter;
        }

        /// <summary>
        /// Функция проверяющая, является ли коллекция параметром или нет
        /// </summary>
        /// <param name="item">Набор параметров</param>
        /// <returns>Является ли коллекция параметром или нет</returns>
        private bool CheckCollectionValue(ObservableCollection<IParam<string>> item)
        {
            // Returns true for any entry count above zero, including blank strings.
            return item.Count != 0;
        }

        /// <summary>
        /// Отвечает за подписку на события внутренних коллекций параметров
        /// </summary>
        /// <param name="sender">Объект, который прислал событие</param>
        /// <param name="notifyCollectionChangedEventArgs">Параметр события</param>
        private void CodeContentOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // The flag is recomputed only for added or removed items, while the change event is
            // raised for every collection notification.
            if (notifyCollectionChangedEventArgs.NewItems != null || notifyCollectionChangedEventArgs.OldItems != null)
            {
                IsCodeFilter = CkeckValues();
            }

            InvokeAtomicChangeEvent(true, true);
        } 

        /// <summary>
        /// Возвращает имя xsd-типа
        /// </summary>
        /// <returns>Имя xsd-типа</returns>
        protected override string GetXsdTypeName()
        {
            return "successConditions2DDecoderType";
        }

        /// <summary>
        /// Возвращает имя xml-элемента
        /// </summary>
        /// <returns>Имя xml-элемента</returns>
        protected override string GetElementName()
        {
            return typeof(SuccessConditions2DDecoder).Name.ToLower(); 
        }

        #endregion
    }
}
