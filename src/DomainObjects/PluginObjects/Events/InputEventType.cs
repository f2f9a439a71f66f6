using System.Xml;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.Events
{
  #region Types

  /// <summary>
  /// Предназначен для работы с параметрами XmlSchemaComplexType InputEvtType
  /// </summary>
  public class InputEventType : DomainObjectBase, IInputEvtType
  {
    private const string ELEMENT_NAME = "inputevt";
    private int _refKey;

    /// <summary>
    /// Создает экземпляр класса InputEventType с заданными аргументами.
    /// </summary>
    /// <param name="name"> Заданное имя. </param>
    /// <param name="doc"> XML документ. </param>
    /// <param name="schema"> XML схема. </param>
    public InputEventType(string name, IExtendedXmlDocument doc, XmlSchema schema)
        : base(name, doc, schema)
    {
    }

    /// <summary>
    /// Создает экземпляр класса InputEventType с заданными аргументами.
    /// </summary>
    /// <param name="doc"> XML документ. </param>
    /// <param name="schema"> XML схема. </param>
    public InputEventType(IExtendedXmlDocument doc, XmlSchema schema)
        : this(ELEMENT_NAME, doc, schema)
    {
    }

    /// <summary>
    ///   Получает или задает значение, указывающее на первичный ключ.
    /// </summary>
    /// <value>
    ///   Целочисленный тип данных, содержащий значение первичного ключа.
    /// </value>
    /// <remarks>
    ///   Ссылка на DomainObject реализованная в виде первичного ключа.
    ///   Например, для "ссылки" на уровень входного сигнала.
    /// </remarks>
    public int RefKey
    {
      get { return _refKey; }
      set
      {
        // The old attribute is dropped before the new one is written so the element never carries
        // two paramRefKey values; the field and the XML attribute are kept in step.
        RemoveAttribute("paramRefKey");
        _refKey = value;
        SetAttribute("paramRefKey", value.ToString());
      }
    }

    /// <summary>
    /// Получает или задает указатель на объект к которому относится RefKey
    /// </summary>
    public IDomainObject ReferencedItem { get; set; }

    public int Key { get; set; }
    public string EventName { get; set; }

    /// <summary>
    /// Получает или задает встроочный рабочий фронт настройки срабатывания события
    /// (по возрастанию или по убыванию).
    /// </summary>
    /// <value>The edge.</value>
    public int Edge
    {
      // Throws a NullReferenceException if the parsed parameter set has no "edge" entry or it is
      // not an IParam<int>.
      get { return (_params["edge"] as IParam<int>).Value; }
      set { (_params["edge"] as IParam<int>).Value = value; }
    }

    /// <summary>
    /// Заготовка на случай если событию можно будет подставить в соответствие что-нибудь значащее
    /// </summary>
    public string ItemName
    {
      // Always empty: an input event has no displayable item name of its own.
      get { return ""; }
    }

    /// <summary>
    /// Устанавливает указатель на объект к которому относится RefKey
    /// </summary>
    /// <param name="referencedItem"></param>
    public void SetReferencedItem(IDomainObject referencedItem)
    {
      ReferencedItem = referencedItem;
    }

    protected override string GetXsdTypeName()
    {
      return "inputEvtType";
    }

    protected override string GetElementName()
    {
      return ELEMENT_NAME;
    }

    public bool IsCompatible(BaseInterfaces.IDomainObjectBase item)
    {
      // Only input objects can be referenced by this event; any other domain object is rejected.
      return item is IInputType;
    }
  }

  /// <summary>
  /// Предназначен для работы с параметрами XmlSchemaComplexType MultiDelayEvtType
  /// </summary>
  public class MultiDelayEventType : DomainObjectBase, IMultiDelayEvtType
  {
    private const string ELEMENT_NAME = "multidelayevt";
    private int _refKey;

    /// <summary>
    /// Создает экземпляр класса MultiDelayEventType с заданными аргументами.
    /// </summary>
    /// <param name="name"> Заданное имя. </param>
    /// <param name="doc"> XML документ. </param>
    /// <param name="schema"> XML схема. </param>
    public MultiDelayEventType(string name, IExtendedXmlDocument doc, XmlSchema schema)
        : base(name, doc, schema)
    {
      // Every add or remove of a delay raises an atomic change, so editing the list counts as a
      // change of the whole event.
      Delay.CollectionChanged += Delay_CollectionChanged;
    }

    /// <summary>
    /// Создает экземпляр класса MultiDelayEventType с заданными аргументами.
    /// </summary>
    /// <param name="doc"> XML документ. </param>
    /// <param name="schema"> XML схема. </param>
    public MultiDelayEventType(IExtendedXmlDocument doc, XmlSchema schema) : this(ELEMENT_NAME, doc, schema)
    {
      // This constructor chains to the one above, which has already subscribed, so the handler
      // runs twice for each collection change.
      Delay.CollectionChanged += Delay_CollectionChanged;
    }

    /// <summary>
    ///   Получает или задает значение, указывающее на первичный ключ.
    /// </summary>
    /// <value>
    ///   Целочисленный тип данных, содержащий значение первичного ключа.
    /// </value>
    /// <remarks>
    ///   Ссылка на DomainObject реализованная в виде первичного ключа.
    ///   Например, для "ссылки" на уровень входного сигнала.
    /// </remarks>
    public int RefKey
    {
      get { return _refKey; }
      set
      {
        // Same rule as for input events: remove, store, then write, keeping one paramRefKey
        // attribute in step with the field.
        RemoveAttribute("paramRefKey");
        _refKey = value;
        SetAttribute("paramRefKey", value.ToString());
      }
    }

    public int Key { get; set; }
    public string ItemName
    {
      get { return ""; }
    }

    /// <summary>
    ///   Получает или задает коллекцию объектов 'delay' в XML документе.
    /// </summary>
    public ISerializableObservableCollection<IParam<double>> Delay
    {
      // The getter returns null when the stored value is not a SerializableObservableCollection,
      // even if the setter stored another ISerializableObservableCollection.
      get { return _params["delay"] as SerializableObservableCollection<IParam<double>>; }
      set { _params["delay"] = value; }
    }

    /// <summary>
    /// Gets or sets the name of the event.
    /// </summary>
    /// <value>The name of the event.</value>
    public string EventName
    {
      // The name is fixed to the class name and the setter ignores assignments, so it cannot be
      // renamed.
      get { return (typeof(MultiDelayEventType)).Name; }
      set { }
    }

    protected override string GetXsdTypeName()
    {
      return "multiDelayEvtType";
    }

    protected override string GetElementName()
    {
      return ELEMENT_NAME;
    }

    private void Delay_CollectionChanged(object sender, System.Collections.Specialized.NotifyCollectionChangedEventArgs e)
    {
      // Forwards any collection change as one atomic change of this object.
      InvokeAtomicChangeEvent();
    }
  }

  public class PeriodicEventType : DomainObjectBase, IPeriodicEvtType
  {
    private const string ELEMENT_NAME = "periodicevt";
    private int _refKey;

    /// <summary>
    /// Создает экземпляр класса PeriodicEventType с заданными аргументами.
    /// </summary>
    /// <param name="name"> Заданное имя. </param>
    /// <param name="doc"> XML документ. </param>
    /// <param name="schema"> XML схема. </param>
    public PeriodicEventType(string name, IExtendedXmlDocument doc, XmlSchema schema)
        : base(name, doc, schema)
    {
    }

    /// <summary>
    /// Создает экземпляр класса PeriodicEventType с заданными аргументами.
    /// </summary>
    /// <param name="doc"> XML документ. </param>
    /// <param name="schema"> XML схема. </param>
    public PeriodicEventType(IExtendedXmlDocument doc, XmlSchema schema) : this(ELEMENT_NAME, doc, schema)
    {
    }

    /// <summary>
    /// Получает или задает значение параметра 'period' (целочисленный тип данных, 
    /// содержало значение периода сигнала).
    /// </summary>
    public int Period
    {
      // Period is an integer parameter; the cast assumes the schema produced a Param<int> under
      // "period".
      get { return (_params["period"] as Param<int>).Value; }
      set { (_params["period"] as Param<int>).Value = value; }
    }

    public string ItemName
    {
      get { return ""; }
    }

    /// <summary>
    ///   Получает или задает значение, указывающее на первичный ключ.
    /// </summary>
    /// <value>
    ///   Целочисленный тип данных, содержащий значение первичного ключа.
    /// </value>
    /// <remarks>
    ///   Ссылка на DomainObject реализованная в виде первичного ключа.
    ///   Например, для "ссылки" на уровень входного сигнала.
    /// </remarks>
    public int RefKey
    {
      get { return _refKey; }
      set
      {
        RemoveAttribute("paramRefKey");
        _refKey = value;
        SetAttribute("paramRefKey", value.ToString());
      }
    }

    public int Key { get; set; }

    /// <summary>
    /// Gets or sets the name of the event.
    /// </summary>
    /// <value>The name of the event.</value>
    public string EventName
    {
      // Fixed to the class name; assignments are ignored.
      get { return (typeof(PeriodicEventType)).Name; }
      set { }
    }

    /// <summary>
    /// Writes one child element per value of an integer parameter array, each named after the
    /// parameter, appended in array order.
    /// </summary>
    private void SerializeIntParamSet(XmlDocument xmlDoc, XmlElement element, string elementName)
    {
      Param<int>[] paramSet = _params[elementName] as Param<int>[];
      XmlElement paramElement;

      foreach (Param<int> param in paramSet)
      {
        paramElement = xmlDoc.CreateElement(elementName);
        param.Serialize(xmlDoc, paramElement);
        element.AppendChild(paramElement);
      }
    }

    protected override string GetXsdTypeName()
    {
      return "periodicEvtType";
    }

    protected override string GetElementName()
    {
      return ELEMENT_NAME;
    }
  }

  public class TimeoutEventType : DomainObjectBase, ITimeoutEvtType
  {
    private const string ELEMENT_NAME = "timeoutevt";
    private int _refKey;

    /// <summary>
    /// Создает экземпляр класса TimeoutEventType с заданными аргументами.
    /// </summary>
    /// <param name="name"> Заданное имя. </param>
    /// <param name="doc"> XML документ. </param>
    /// <param name="schema"> XML схема. </param>
    public TimeoutEventType(string name, IExtendedXmlDocument doc, XmlSchema schema)
        : base(name, doc, schema)
    {
    }

    /// <summary>
    /// Создает экземпляр класса TimeoutEventType с заданными аргументами.
    /// </summary>
    /// <param name="name"> XML документ. </param>
    /// <param name="schema"> XML схема. </param>
    public TimeoutEventType(IExtendedXmlDocument name, XmlSchema schema) : this(ELEMENT_NAME, name, schema)
    {
    }

    public string ItemName
    {
      get { return ""; }
    }

    /// <summary>
    /// Получает или задает значение параметра 'interval'.
    /// </summary>
    /// <value>The interval.</value>
    public int Interval
    {
      // Interval is read from the "interval" parameter, which must be a Param<int>.
      get { return (_params["interval"] as Param<int>).Value; }
      set { (_params["interval"] as Param<int>).Value = value; }
    }

    /// <summary>
    /// Gets or sets the name of the event.
    /// </summary>
    /// <value>The name of the event.</value>
    public string EventName
    {
      // Fixed to the class name; assignments are ignored.
      get { return (typeof(TimeoutEventType)).Name; }
      set { }
    }

    /// <summary>
    ///   Получает или задает значение, указывающее на первичный ключ.
    /// </summary>
    /// <value>
    ///   Целочисленный тип данных, содержащий значение первичного ключа.
    /// </value>
    /// <remarks>
    ///   Ссылка на DomainObject реализованная в виде первичного ключа.
    ///   Например, для "ссылки" на уровень входного сигнала.
    /// </remarks>
    public int RefKey
    {
      get { return _refKey; }
      set
      {
        RemoveAttribute("paramRefKey");
        _refKey = value;
        SetAttribute("paramRefKey", value.ToString());
      }
    }

    public int Key { get; set; }

    protected override string GetXsdTypeName()
    {
      return "timeoutEvtType";
    }

    protected override string GetElementName()
    {
      return ELEMENT_NAME;
    }
  }

  #endregion
}
