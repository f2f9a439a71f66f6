namespace DomainObjects.PluginObjects.ToolSuccessConditions
{
    using System;
    using System.Collections.Specialized;
    using System.Collections.ObjectModel;
    using System.Linq;

    using Common.Helpers;

    using Common.Interfaces.DomainObjects;
    using System.Runtime.Serialization;

    /// <summary>
    /// Класс SuccessConditions1DDecoder
    /// </summary>
    [DataContract]
    public class SuccessConditions1DDecoder : Base.DomainObjectBase, ISuccessConditions1DDecoderType
    {
        /// <summary>
        /// Builds the 1D decoder success conditions from the document and schema, and recomputes
        /// IsCodeFilter whenever an inner param or an expected code list changes.
        /// </summary>
        public SuccessConditions1DDecoder(string name, IExtendedXmlDocument doc, System.Xml.Schema.XmlSchema schema)
            : base(name, doc, schema)
        {
            ParamChangedEvent += OnParamChangedEvent;
            ExpectedCodeContent.CollectionChanged += CodeContentOnCollectionChanged;
            NotExpectedCodeContent.CollectionChanged += CodeContentOnCollectionChanged;
        }

        #region Properties

        // Если выделен любой Code Content Area, то показываем это через filter-image
        /// <summary>
        /// Параметр, хранящий, является ли данная настройка самостоятельной или зависит от других
        /// </summary>
        private bool _isCodeFilter;

        /// <summary>
        /// Является ли данная настройка самостоятельной или зависит от других
        /// </summary>
        public bool IsCodeFilter
        {
            get
            {
                return _isCodeFilter;
            }

            set
            {
                // Raises PropertyChanged even when the value is unchanged, so listeners are
                // notified on every recalculation.
                _isCodeFilter = value;
                RaisePropertyChanged("IsCodeFilter");
            }
        }
        #endregion
        /// <summary>
        /// Код, который должен содержать код
        /// </summary>
        public ISerializableObservableCollection<Common.Interfaces.DomainObjects.IParam<string>> ExpectedCodeContent
        {
            get
            {
                // The getter gives null when the stored entry is not a
                // SerializableObservableCollection, even if it implements the interface.
                return _params["expectedcodecontent"] as SerializableObservableCollection<IParam<string>>;
            }

            set
            {
                _params["expectedcodecontent"] = value;
            }
        }

        /// <summary>
        /// Код, который не должен содержать code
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
                // Throws KeyNotFoundException if "wildcardchar" was never added to the parameter
                // dictionary.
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
        /// Реагирует на изменение внутренних параметров
        /// </summary>
        /// <param name="parameterName">Имя изменяемого параметра</param>
        /// <param name="parameterSerializationBaseParentObject">Объект, которому принадлежит данный параметр</param>
        private void OnParamChangedEvent(string parameterName, IParamTool<string, object> parameterSerializationBaseParentObject)
        {
            // The && binds tighter than ||, so the result is true when a changed parameter is a
            // string collection, or else whenever CkeckValues finds any non-default visible value.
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
            // The result becomes true at the first visible parameter that differs from its default
            // or is a non-empty string collection.
            var isFilter = false; // подразумевает фильтр

            foreach (object item in _params.Values)
            {
                // Является ли данная настройка самостоятельной или зависит от других
                if (item is IParam && (item as IParam).VisibilityState == Common.Enums.VisibilityState.Not_visible)
                {
                    continue;
                }

                if (item is ObservableCollection<IParam<string>>)
                {
                    // A collection with even one hidden entry is skipped as a whole, including its
                    // visible entries.
                    if ((item as ObservableCollection<IParam<string>>).Any(strParam => ((IParam)strParam).VisibilityState == Common.Enums.VisibilityState.Not_visible))
                    {
                        continue;
                    }
                }

                if (item is IParam<int>)
                {
                    // Integer values are compared as text, e.g. value 5 against default "0" counts
                    // as changed.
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
                    if (CkeckCollectionValue(item as ObservableCollection<IParam<string>>))
                    {
                        isFilter = true;
                        break;
                    }
                }
            }

            return isFilter;
        }

        /// <summary>
        /// Функция проверяющая, является ли коллекция параметром или нет
        /// </summary>
        /// <param name="item">набор параметров</param>
        /// <returns>является ли коллекция параметром или нет</returns>
        private bool CkeckCollectionValue(ObservableCollection<IParam<string>> item)
        {
            // Any entry counts, even an empty string, so one blank expected code still sets the
            // flag.
            return item.Count != 0;
        }

        /// <summary>
        /// Отвечает за подписку на события внутренних коллекций параметров
        /// </summary>
        /// <param name="sender">Объект, который прислал событие</param>
        /// <param name="notifyCollectionChangedEventArgs">Параметр события</param>
        private void CodeContentOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
        {
            // Only adds and removals trigger a recalculation; the change event is raised for every
            // notification.
            if (notifyCollectionChangedEventArgs.NewItems != null || notifyCollectionChangedEventArgs.OldItems != null)
            {
                IsCodeFilter = CkeckValues();
            }

            InvokeAtomicChangeEvent(true, true);
        }

        /// <summary>
        /// Действия после загрузки проекта
        /// </summary>
        protected override void PostParse()
        {
            // Recomputed after loading because values set during parsing may differ from their
            // defaults.
            IsCodeFilter = CkeckValues();
        }

        /// <summary>
        /// Возвращает имя xsd-типа
        /// </summary>
        /// <returns>Имя xsd-типа</returns>
        protected override string GetXsdTypeName()
        {
            return "successConditions1DDecoderType";
        }

        /// <summary>
        /// Возвращает имя xml-элемента
        /// </summary>
        /// <returns>Имя xml-элемента</returns>
        protected override string GetElementName()
        {
            return typeof(SuccessConditions1DDecoder).Name.ToLower();
        }
        #endregion
    }
}
