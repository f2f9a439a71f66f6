/*
 * Models one output message as a domain object whose message fields and channel references live in
 * the inherited _params store, and writes them to XML. The constructor hooks the messagefield
 * collection, so every add, insert or remove renumbers the fields and keeps expression tool fields
 * tied to labels of the job's result analysis. Channel, fieldbus and event contexts are turned
 * into checkable item lists; toggling an item adds or removes an OutputChannelReference, or sets
 * an event's Message to this object. PreSerialize can first copy the global fill-in settings onto
 * every field and drops expression fields without a usable label before writing each param.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Runtime.Serialization;
using System.Xml;
using System.Xml.Schema;
using ApplicationDiagnostics;
using BaseInterfaces.Enums;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;
using DomainObjects.Helpers;
using DomainObjects.HelpersExPlugin;

namespace DomainObjects.PluginObjects.OutputDataformat
{
  
  /// <summary>
  /// Lets data-contract serialization accept OutputChannelReference instances where a broader
  /// declared type is used.
  /// </summary>
  [KnownType(typeof(OutputChannelReference))]
  
  public class OutputMessage : DomainObjectBase, IOutputMessageType
  {

    #region Private Members

    /// <summary>
    /// Used both by the two-argument constructor and by GetElementName.
    /// </summary>
    private const String ELEMENT_NAME = "outputmessage";

    /// <summary>
    /// The key.
    /// </summary>
    int _key;

    /// <summary>
    /// Backing fields for the Global* properties; ApplyGlobalValues reads the GlobalField param
    /// object instead of these.
    /// </summary>
    int _globalFillingMode;
    int _globalFieldJustification;
    String _globalFillingPattern;
    int _globalFieldLength;
    bool _globalFieldFormat;
    Common.Enums.enumPatternCutting _globalPatternCuttingMode;

    /// <summary>
    /// Current channel source; ChannelsCollectionChanged stays subscribed to its CollectionChanged
    /// until the context is replaced.
    /// </summary>
    private IChannelType _channelsContext;
    private MessageField _globalField;
    private IFieldbusType _fieldbusContext;
    /// <summary>
    /// Created inline so the constructor can attach OnReferencedEventsChanged to it.
    /// </summary>
    private ObservableCollection<IResultCollectionEvent> _referencedEvents = new ObservableCollection<IResultCollectionEvent>();
    
    private IEnumerable<IResultCollectionEvent> _eventsContext;
    /// <summary>
    /// Cached display text rebuilt by RefreshReferencedEventNames.
    /// </summary>
    String _referencedEventNames;
    private IResultAnalysisType _analysisContext;
    private UserClassTypesEnum _currentUserType;

    #endregion

    #region Constructors

    /// <summary>
    /// Overloaded constructor with element name and base schema.
    /// </summary>
    /// 
    /// <param name="name">
    /// Element name.
    /// </param>
    /// 
    /// <param name="doc">
    /// The base XML document to create the element with.
    /// </param>
    /// 
    /// <param name="schema">
    /// OutputMessage manager base schema.
    /// </param>
    public OutputMessage(String name, IExtendedXmlDocument doc, XmlSchema schema)
      : base(name, doc, schema)
    {
      (_params["messagefield"] as ObservableCollection<IOutputMessageFieldType>).CollectionChanged += onFieldsCollectionChanged;
      // Param-change notification is off only while the global field defaults are built, and back
      // on afterwards.
      IsEnabledParamChangedNotification = false;
      InitializeGlobalFieldSettingsProperies();
      IsEnabledParamChangedNotification = true;
      // Both lists start empty; they are filled by OnChannelsContextChanged and
      // OnEventsContextChanged once contexts are assigned.
      OutputChannelReferenceItems = new ObservableCollection<OutputChannelReferenceItem>();
      EventReferenceItems = new ObservableCollection<OutputChannelReferenceItem>();
      // Only the collection created above is hooked; a collection later assigned through
      // ReferencedEvents does not get this handler.
      _referencedEvents.CollectionChanged += OnReferencedEventsChanged;
    }


    /// <summary>
    /// Constructor with base schema.
    /// </summary>
    /// 
    /// <param name="doc">
    /// The base XML document to create the element with.
    /// </param>
    /// 
    /// <param name="schema">
    /// OutputMessage manager base schema.
    /// </param>
    public OutputMessage(IExtendedXmlDocument doc, XmlSchema schema)
      : this(ELEMENT_NAME, doc, schema)
    { }
    
    #endregion

    /// <summary>
    /// Keeps the display names in step with the referenced events and, in one case, overwrites the
    /// FieldString of every field whose field type element is customfieldtype with a fixed value.
    /// </summary>
    private void OnReferencedEventsChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      // NewItems is null for remove and reset notifications, so the null check comes first; only
      // the first new item is tested for IFailureEvtType.
      if (_referencedEvents.Count == 0 &&  e.NewItems != null && e.NewItems[0] is IFailureEvtType)
      {
        if (MessageFields.Any(msgField => msgField.FieldType.FieldTypeElementName=="customfieldtype"))
        {
          foreach (IOutputMessageFieldType outputMessageFieldType in MessageFields.Where(msgField => msgField.FieldType.FieldTypeElementName == "customfieldtype"))
          {
            (outputMessageFieldType.FieldType.Item as CustomFieldType).FieldString="GA==";   
          }
        }
      }
      // Runs for every kind of change, including removals.
      RefreshReferencedEventNames();
    }

    /// <summary>
    /// Joins the translated names of all referenced events with ", ".
    /// </summary>
    private void RefreshReferencedEventNames()
    {
      // Each name is translated under the "Text" key, then ", " is appended. Example: two events
      // translated as "Start" and "Stop" give "Start, Stop, ".
      var eventsText = ReferencedEvents.Aggregate("", (current, resultCollectionEvent) => current + (DefaultInstances.LanguagesManager.Translate(resultCollectionEvent.ItemName, "Text", "") + ", "));
      if (ReferencedEvents.Any())
      {
        // Drops the last two characters, so "Start, Stop, " becomes "Start, Stop"; an empty list
        // stays "" because of the Any guard.
        eventsText = eventsText.Substring(0,eventsText.Length-2);
      }
      // Assigned through the property so the change is raised for binding.
      ReferencedEventNames = eventsText;
    }

    /// <summary>
    /// Display text of the referenced events, written by RefreshReferencedEventNames.
    /// </summary>
    public String ReferencedEventNames
    {
      get { return _referencedEventNames; }
      set 
      {
        _referencedEventNames = value; 
        RaisePropertyChanged("ReferencedEventNames");
      }
    }

    #region IOutputMessageType members

    /// <summary>
    /// Creates the global field as a separate MessageField on the same document and schema, not as
    /// part of MessageFields.
    /// </summary>
    private void InitializeGlobalFieldSettingsProperies()
    {
      GlobalField = new MessageField(OwnerDocument as IExtendedXmlDocument, _baseSchema);
      // The handler forwards edits of the global field as changes of this message.
      GlobalField.ParamChangedEvent += onGlobalFieldPropertyChanged;
      // Default cutting mode; the setter already raises an atomic change during construction.
      GlobalPatternCuttingMode = enumPatternCutting.Keep_Middle;
    }

    /// <summary>
    /// Any param change on the global field becomes an atomic change of this message; the parameter
    /// name is ignored.
    /// </summary>
    private void onGlobalFieldPropertyChanged(String parametername, IParamTool<String, object> parameterserializationbaseparentobject)
    {
      InvokeAtomicChangeEvent(false, false);
    }

    /// <summary>
    /// Sets or gets the global fill-in config
    /// </summary>
    public MessageField GlobalField
    {
      get { return _globalField; }
      set
      {
        _globalField = value;
        RaisePropertyChanged("GlobalField");
      }
    }

    /// <summary>
    /// Switch read by PreSerialize: when true, the global field's settings overwrite each message
    /// field's own settings when serializing.
    /// </summary>
    public bool GlobalFieldFormat
    {
      get { return _globalFieldFormat; }
      set
      {
        _globalFieldFormat = value;
        InvokeAtomicChangeEvent(false, false);
        RaisePropertyChanged("GlobalFieldFormat");
      }
    }

    /// <summary>
    /// Sets or gets the global fill-in config
    /// </summary>
    public int GlobalFillingMode
    {
      get { return _globalFillingMode; }
      set
      {
        _globalFillingMode = value;
        InvokeAtomicChangeEvent(false, false);
        RaisePropertyChanged("GlobalFillingMode");
      }
    }

    /// <summary>
    /// Sets the global fill-in config
    /// </summary>
    public String GlobalFillingPattern
    {
      get { return _globalFillingPattern; }
      set
      {
        _globalFillingPattern = value;
        InvokeAtomicChangeEvent(false, false);
        RaisePropertyChanged("GlobalFillingPattern");
      }
    }

    /// <summary>
    /// Sets the global fill-in config
    /// </summary>
    public int GlobalFieldLength
    {
      get { return _globalFieldLength; }
      set
      {
        _globalFieldLength = value;
        InvokeAtomicChangeEvent(false, false);
        RaisePropertyChanged("GlobalFieldLength");
      }
    }

    /// <summary>
    /// Copies four settings from GlobalField onto every message field: filling mode, filling
    /// pattern, field length and justification.
    /// </summary>
    private void ApplyGlobalValues()
    {
      // Each field's param-change notification is turned off around the copy and turned back on
      // after it.
      foreach (IOutputMessageFieldType messageFieldType in (_params["messagefield"] as ISerializableObservableCollection<IOutputMessageFieldType>))
      {
        (messageFieldType as DomainObjectBase).IsEnabledParamChangedNotification = false;
        // Filling mode and justification go through the properties, while pattern and length are
        // written straight into the Param values.
        messageFieldType.FillingMode = GlobalField.FillingMode;
        (messageFieldType["fillingpattern"] as Param<String>).Value = (GlobalField["fillingpattern"] as Param<String>).Value;
        (messageFieldType["fieldlength"] as Param<int>).Value = (GlobalField["fieldlength"] as Param<int>).Value;
        messageFieldType.FieldJustification = GlobalField.FieldJustification;
        (messageFieldType as DomainObjectBase).IsEnabledParamChangedNotification = true;
      }
    }

    /// <summary>
    /// Sets the global fill-in config
    /// </summary>
    public int GlobalFieldJustification
    {
      get { return _globalFieldJustification; }
      set
      {
        _globalFieldJustification = value;
        InvokeAtomicChangeEvent(false, false);
        RaisePropertyChanged("GlobalFieldJustification");
      }
    }


    /// <summary>
    /// Not copied by ApplyGlobalValues, which handles only mode, pattern, length and justification.
    /// </summary>
    public enumPatternCutting GlobalPatternCuttingMode
    {
      get { return _globalPatternCuttingMode; }
      set
      {
        _globalPatternCuttingMode = value;
        InvokeAtomicChangeEvent(false, false);
        RaisePropertyChanged("GlobalPatternCuttingMode");
      }
    }

    /// <summary>
    /// Gets or sets the key.
    /// </summary>
    public int Key
    {
      get { return _key; }
      set
      {
        _key = value;
        RaisePropertyChanged("Key");
      }
    }

    /// <summary>
    /// Collection of messages in output message.
    /// </summary>
    public ISerializableObservableCollection<IOutputMessageFieldType> MessageFields
    {
      // Direct cast: the getter throws if the stored object isn't a
      // SerializableObservableCollection. The setter raises no property change, and the
      // constructor's CollectionChanged hook stays on the collection present at construction.
      get { return (SerializableObservableCollection<IOutputMessageFieldType>)_params["messagefield"]; }
      set { _params["messagefield"] = value; }
    }

    /// <summary>
    /// Moves ChannelsCollectionChanged from the old fieldbus context to the new one, so reassigning
    /// doesn't stack handlers, then rebuilds the item list.
    /// </summary>
    public IFieldbusType FieldbusContext
    {
      get { return _fieldbusContext; }
      set
      {
        if (_fieldbusContext != null)
        {
          _fieldbusContext.CollectionChanged -= ChannelsCollectionChanged;
        }
        _fieldbusContext = value;
        if (_fieldbusContext != null)
        {
          _fieldbusContext.CollectionChanged += ChannelsCollectionChanged;
        }
        // Has no effect until ChannelsContext is also set; see OnChannelsContextChanged.
        OnChannelsContextChanged();
        RaisePropertyChanged("FieldbusContext");
      }
    }

    /// <summary>
    /// Looked up once by the XPath from this node and cached. A null result isn't cached, so the
    /// lookup repeats on each get until a node is found; a node of another type makes the cast
    /// throw.
    /// </summary>
    public IResultAnalysisType AnalysisContext
    {
      get
      {
        return _analysisContext ?? (_analysisContext = (IResultAnalysisType)SelectSingleNode("//job/task/resultanalysis"));
      }
      set { _analysisContext = value; }
    }

    public ObservableCollection<DomainObjects.HelpersExPlugin.OutputChannelReferenceItem> OutputChannelReferenceItems { get; set; }

    public ObservableCollection<OutputChannelReferenceItem> EventReferenceItems { get; set; }


    #endregion

    #region Implementation of IMessageType

    public string ItemName
    {
      // Fixed name, not the same as the XML element name "outputmessage".
      get { return "outputdataformat"; }
    }

    public EnumMessageEventType EventType { get; set; }

    /// <summary>
    /// The setter swaps the collection without moving the change handler attached in the
    /// constructor.
    /// </summary>
    public ObservableCollection<IResultCollectionEvent> ReferencedEvents
    {
      get { return _referencedEvents; }
      set { _referencedEvents = value; }
    }

    #endregion

    public UserClassTypesEnum CurrentUserType
    {
      get { return _currentUserType; }
      set
      {
        _currentUserType = value;
        RaisePropertyChanged("CurrentUserType");
      }
    }

    /// <summary>
    /// When an expression tool field's ReferencedLabel changes, moves the field out of the analysis
    /// label that lists it in ReferedFields and into the new label's list.
    /// </summary>
    private void childFieldPropertyChanged(Object sender, PropertyChangedEventArgs e)
    {
      if (e.PropertyName == "ReferencedLabel")
      {
        if (sender is IExpressionIdToolFieldType)
        {
          var element = sender as IExpressionIdToolFieldType;
          // Only the first label listing the field is cleaned; the analysis context must be
          // available, or the old entry stays.
          if (AnalysisContext != null && AnalysisContext.ExpressionType.Labels.Any(s => s.ReferedFields.Contains(element)))
          {
            AnalysisContext.ExpressionType.Labels.First(s => s.ReferedFields.Contains(element)).ReferedFields.Remove(element);
          }
          // A null new label leaves the field in no label's list.
          if (element.ReferencedLabel != null)
          {
            element.ReferencedLabel.ReferedFields.Add(element);
          }
        }

        else if (sender is IExpressionQIndexToolFieldType)
        {
          // Same handling as the id-tool branch, for QIndex tool fields.
          var element = sender as IExpressionQIndexToolFieldType;
          if (AnalysisContext != null && AnalysisContext.ExpressionType.Labels.Any(s => s.ReferedFields.Contains(element)))
          {
            AnalysisContext.ExpressionType.Labels.First(s => s.ReferedFields.Contains(element)).ReferedFields.Remove(element);
          }
          if (element.ReferencedLabel != null)
          {
            element.ReferencedLabel.ReferedFields.Add(element);
          }
        }
      }
    }


    /// <summary>
    /// Reacts to every change of MessageFields: renumbers all fields, detaches removed expression
    /// fields from their labels, and validates and hooks added ones.
    /// </summary>
    private void onFieldsCollectionChanged(Object sender, NotifyCollectionChangedEventArgs e)
    {
      // Runs before the per-item work, so numbering is current even for removals.
      enumerateFields();

      if (e.OldItems != null)
      {
        foreach (var item in e.OldItems)
        {
          // Removed id-tool fields stop reporting label changes and are taken out of the first
          // label listing them.
          if ((item as IOutputMessageFieldType).FieldType.Item is IExpressionIdToolFieldType)
          {
            ((item as IOutputMessageFieldType).FieldType.Item as IExpressionIdToolFieldType).PropertyChanged -= childFieldPropertyChanged;
            // Without an analysis context only the handler is detached.
            if (AnalysisContext != null)
            {
              if (AnalysisContext.ExpressionType.Labels.Any(s => s.ReferedFields.Contains((item as IOutputMessageFieldType).FieldType.Item)))
              {
                ILabel label = AnalysisContext.ExpressionType.Labels.First(s => s.ReferedFields.Contains((item as IOutputMessageFieldType).FieldType.Item));
                label.ReferedFields.Remove((item as IOutputMessageFieldType).FieldType.Item);
              }
            }
          }

          if ((item as IOutputMessageFieldType).FieldType.Item is IExpressionQIndexToolFieldType)
          {
            ((item as IOutputMessageFieldType).FieldType.Item as IExpressionQIndexToolFieldType).PropertyChanged -= childFieldPropertyChanged;
            if (AnalysisContext != null)
            {
              if (AnalysisContext.ExpressionType.Labels.Any(s => s.ReferedFields.Contains((item as IOutputMessageFieldType).FieldType.Item)))
              {
                ILabel label = AnalysisContext.ExpressionType.Labels.First(s => s.ReferedFields.Contains((item as IOutputMessageFieldType).FieldType.Item));
                label.ReferedFields.Remove((item as IOutputMessageFieldType).FieldType.Item);
              }
            }
          }
        }
      }

      if (e.NewItems != null)
      {
        foreach (var item in e.NewItems)
        {
          // An added id-tool field keeps its label only if that label is one of the analysis
          // labels; otherwise it takes the first label. Example: labels [L1, L2], field on L2
          // keeps L2, field on L3 gets L1, field with no label stays null.
          if ((item as IOutputMessageFieldType).FieldType.Item is IExpressionIdToolFieldType)
          {
            if (AnalysisContext != null)
            {
              // A field with no label, or an analysis with no labels, ends up with a null
              // ReferencedLabel.
              if (((item as IOutputMessageFieldType).FieldType.Item as IExpressionIdToolFieldType).ReferencedLabel != null &&
                  AnalysisContext.ExpressionType.Labels.Any())
              {
                var label =(item as IOutputMessageFieldType).FieldType.Item as IExpressionIdToolFieldType;
                // Labels are matched with ==; no match means the first analysis label is used
                // instead.
                if (AnalysisContext.ExpressionType.Labels.FirstOrDefault(s => s== label.ReferencedLabel) == null)
                {
                  label.ReferencedLabel = AnalysisContext.ExpressionType.Labels.First();  
                }
                else
                {
                  label.ReferencedLabel = AnalysisContext.ExpressionType.Labels.FirstOrDefault(s => s == label.ReferencedLabel);  
                }   
              }
              else
              {
                ((item as IOutputMessageFieldType).FieldType.Item as IExpressionIdToolFieldType).ReferencedLabel
                  = null;
              }
            }

            ((item as IOutputMessageFieldType).FieldType.Item as IExpressionIdToolFieldType).PropertyChanged += childFieldPropertyChanged;
          }

          // Unlike the id-tool branch, this branch runs, including the hook, only when an analysis
          // context is found. Labels are assigned before the hook, so these assignments don't
          // reach childFieldPropertyChanged.
          if ((item as IOutputMessageFieldType).FieldType.Item is IExpressionQIndexToolFieldType && AnalysisContext != null)
          {
            if (((item as IOutputMessageFieldType).FieldType.Item as IExpressionQIndexToolFieldType).ReferencedLabel != null &&
                AnalysisContext.ExpressionType.Labels.Any())
            {
              var label = (item as IOutputMessageFieldType).FieldType.Item as IExpressionQIndexToolFieldType;
              if (AnalysisContext.ExpressionType.Labels.FirstOrDefault(s => s == label.ReferencedLabel) == null)
              {
                label.ReferencedLabel = AnalysisContext.ExpressionType.Labels.First();
              }
              else
              {
                label.ReferencedLabel = AnalysisContext.ExpressionType.Labels.FirstOrDefault(s => s == label.ReferencedLabel);  
              }
            }
            else
            {
              ((item as IOutputMessageFieldType).FieldType.Item as IExpressionQIndexToolFieldType).ReferencedLabel
                = null;
            }

            ((item as IOutputMessageFieldType).FieldType.Item as IExpressionQIndexToolFieldType).PropertyChanged += childFieldPropertyChanged;
          }
        }
      }
    }

    /// <summary>
    /// Gives every field a 1-based Number by position and a 1-based ToolNumber counted separately
    /// per field type element name. Example: fields [text, custom, text] get Numbers 1, 2, 3 and
    /// ToolNumbers 1, 1, 2.
    /// </summary>
    private void enumerateFields()
    {
      // An empty collection leaves nothing to number.
      if((_params["messagefield"] as ObservableCollection<IOutputMessageFieldType>).Any())
      {
        int currentIndex = 1; 
        var dict = new Dictionary<String, int>();

        foreach (IOutputMessageFieldType outputMessageFieldType in (_params["messagefield"] as ObservableCollection<IOutputMessageFieldType>))
        {
          outputMessageFieldType.Number = currentIndex++;

          if (!dict.Keys.Contains(outputMessageFieldType.FieldType.FieldTypeElementName))
          {
            dict.Add(outputMessageFieldType.FieldType.FieldTypeElementName, 1);
          }

          // Post-increment: the field gets the current count and the counter advances for the next
          // field of that type.
          outputMessageFieldType.ToolNumber = dict[outputMessageFieldType.FieldType.FieldTypeElementName]++;
        }
      }
    }


    /// <summary>
    /// Stored under "outputchannelreference"; the `as` cast yields null if another type is stored
    /// there.
    /// </summary>
    public ObservableCollection<IOutputChannelReferenceType> OutputChannelReferences
    {
      get
      {
        return _params["outputchannelreference"] as ObservableCollection<IOutputChannelReferenceType>;
      }
      set
      {
        _params["outputchannelreference"] = value;
        RaisePropertyChanged("OutputChannelReferences");
      }
    }

    /// <summary>
    /// Same subscription move as FieldbusContext, on the channel context.
    /// </summary>
    public IChannelType ChannelsContext
    {
      get { return _channelsContext; }
      set
      {
        if (_channelsContext != null)
        {
          _channelsContext.CollectionChanged -= ChannelsCollectionChanged;
        }
        _channelsContext = value;
        if (_channelsContext != null)
        {
          _channelsContext.CollectionChanged += ChannelsCollectionChanged;
        }
        OnChannelsContextChanged();
        RaisePropertyChanged("ChannelsContext");
      }
    }

    /// <summary>
    /// Rebuilds EventReferenceItems on assignment; no property change is raised.
    /// </summary>
    public IEnumerable<IResultCollectionEvent> EventsContext
    {
      get { return _eventsContext; }
      set
      {
        _eventsContext = value;
        OnEventsContextChanged();
      }
    }

    /// <summary>
    /// Determines whether this instance has reference in outputChannelReferences
    /// </summary>
    public Boolean HasChannelReferences
    {
      // Evaluated on each read, with no change notification of its own.
      get { return OutputChannelReferences.Any(); }
    }

    public Boolean IsCollectionSeparatorVisible
    {
      // True only when the collectionseparator param's VisibilityState equals Enabled.
      get { return ((_params["collectionseparator"] as Param).VisibilityState).Equals(VisibilityState.Enabled); }
    }


    /// <summary>
    /// Creates a new messagefield.
    /// </summary>
    /// 
    /// <returns></returns>
    public IOutputMessageFieldType GetMessageField()
    {

      // Builds a new field on this document and schema but does not add it; the caller adds it
      // with AddMessageField or InsertMessageField.
      var rv = new MessageField("messagefield",
                                           (IExtendedXmlDocument)OwnerDocument, _baseSchema);

      return rv;


    }

    public ObservableCollection<IImageProcessingToolType> IptsContext { get; set; }

    /// <summary>
    /// Writes this message in three steps: optionally apply global values, prune expression fields
    /// with no usable label, then write each param by its runtime type.
    /// </summary>
    protected override Boolean PreSerialize(XmlDocument xmlDoc, XmlElement element)
    {

      if (GlobalFieldFormat)
      {
        ApplyGlobalValues();
      }

      // Iterates over a copy, because removing from MessageFields inside the loop would invalidate
      // an enumerator on the live collection.
      foreach (var field in new ObservableCollection<IOutputMessageFieldType>(MessageFields))
      {
        if (AnalysisContext != null && field.FieldType.Item is IExpressionIdToolFieldType)
        {
          // An id-tool field is kept only if its ReferencedLabel is one of the analysis labels and
          // that label has at least one result item. A field with a null label is removed too.
          if (!AnalysisContext.ExpressionType.Labels.Any(s => s == (field.FieldType.Item as IExpressionIdToolFieldType).ReferencedLabel && s.ResultItems.Any()))
          {
            // The removal changes the model, not just the XML, and fires
            // onFieldsCollectionChanged, which renumbers and unhooks.
            MessageFields.Remove(field);
          }
        }

        if (AnalysisContext != null && field.FieldType.Item is IExpressionQIndexToolFieldType)
        {
          if (!AnalysisContext.ExpressionType.Labels.Any(s => s == (field.FieldType.Item as IExpressionQIndexToolFieldType).ReferencedLabel && s.ResultItems.Any()))
          {
            MessageFields.Remove(field);
          }
        }


      }

      // The param id is written as an attribute of the message element before any children.
      ExtendedXmlElement.SetParamIdAttribute(element, ParamId);
      // Int, bool and string params become one child element named after their key; the two
      // collections become one element per item; any other type is logged as an error and skipped.
      foreach (String paramName in _params.Keys)
      {
        if (_params[paramName] is Param<int>)
        {
          XmlElement paramElement = xmlDoc.CreateElement(paramName);
          (_params[paramName] as Param<int>).Serialize(xmlDoc, paramElement);
          element.AppendChild(paramElement);
        }

        else if (_params[paramName] is Param<bool>)
        {
          XmlElement paramElement = xmlDoc.CreateElement(paramName);
          (_params[paramName] as Param<bool>).Serialize(xmlDoc, paramElement);
          element.AppendChild(paramElement);
        }

        else if (_params[paramName] is Param<String>)
        {
          XmlElement paramElement = xmlDoc.CreateElement(paramName);
          (_params[paramName] as Param<String>).Serialize(xmlDoc, paramElement);
          element.AppendChild(paramElement);
        }

        else if (_params[paramName] is ObservableCollection<IOutputMessageFieldType>)
        {
          SerializeParamSet<IOutputMessageFieldType>(xmlDoc, element, paramName);
        }
        else if (_params[paramName] is ObservableCollection<IOutputChannelReferenceType>)
        {
          SerializeChannelReferences(xmlDoc, element, paramName);
        }
        else
        {
          log(logLevels.Error, SERIALIZE_LOG_MESSAGE, GetType().Name, paramName, _params[paramName].GetType().ToString());
        }
      }
      return false;
    }

    /// <summary>
    /// Writes one element named elementName for each item, serialized through the base Serialize as
    /// an IDomainObject.
    /// </summary>
    private void SerializeParamSet<T>(XmlDocument xmlDoc, XmlElement element, String elementName)
    {
      var paramNode = _params[elementName] as ObservableCollection<T>;
      foreach (var cp in paramNode)
      {
        var parameterElement = xmlDoc.CreateElement(elementName);
        Serialize(xmlDoc, parameterElement, cp as IDomainObject);
        element.AppendChild(parameterElement);

      }
    }

    /// <summary>
    /// Same pattern as SerializeParamSet, for channel references.
    /// </summary>
    private void SerializeChannelReferences(XmlDocument xmlDoc, XmlElement element, String elementName)
    {
      var paramNode = _params[elementName] as ObservableCollection<IOutputChannelReferenceType>;

      foreach (var cp in paramNode)
      {
        var parameterElement = xmlDoc.CreateElement(elementName);
        Serialize(xmlDoc, parameterElement, cp);
        element.AppendChild(parameterElement);
      }
    }


    /// <summary>
    /// Replaces all channel references with new OutputChannelReference objects parsed from child
    /// elements named name, with param-change notification off during the rebuild.
    /// </summary>
    private void ParseChannelReferences(XmlElement element, String name)
    {
      var paramNode = _params[name] as ObservableCollection<IOutputChannelReferenceType>;
      IsEnabledParamChangedNotification = false;
      paramNode.Clear();
      XmlNodeList paramList = element.SelectNodes(name);
      // With no matching child elements the collection is left empty.
      if (paramList != null && paramList.Count != 0)
      {
        foreach (XmlNode xmlNode in paramList)
        {
          var channelReferenceElement = (xmlNode as XmlElement);
          
          var instance = new OutputChannelReference(OwnerDocument as IExtendedXmlDocument, _baseSchema);
          Parse(channelReferenceElement, instance);
          // Parsed references are added without AddSubscription or event hooks, unlike those added
          // through AddOutputChannelReferenceWithCheck.
          paramNode.Add(instance);

        }
      }
      IsEnabledParamChangedNotification = true;
    }

    /// <summary>
    /// Get xsd type name.
    /// </summary>
    /// 
    /// <returns>
    /// xsdTypeName
    /// </returns>
    protected override String GetXsdTypeName()
    {
      // Schema type name of this element.
      return "outputMessageType";
    }

    /// <summary>
    /// Gets element name.
    /// </summary>
    /// 
    /// <returns>
    /// element name 
    /// </returns>
    protected override String GetElementName()
    {
      return ELEMENT_NAME;
    }

    /// <summary>
    /// Adds an OutputChannelReference.
    /// </summary>
    /// <param name="paramId">
    /// The value of param id
    /// </param>
    public void AddOutputChannelReferenceWithCheck(Int32 paramId)
    {
      // Does nothing if a reference with this RefKey exists; otherwise adds one, subscribes to it,
      // hooks its param and object change events, and raises one atomic change.
      if(!OutputChannelReferences.Any(s => s.RefKey == paramId))
      {
       
      var instance = new OutputChannelReference(OwnerDocument as IExtendedXmlDocument, _baseSchema) { RefKey = paramId };
      OutputChannelReferences.Add(instance);
        AddSubscription(instance);
        instance.ParamChangedEvent += OnNotifyParamChanged;
        instance.ObjectChangedEvent += OnNotifyAtomicChange;
        InvokeAtomicChangeEvent(false, false);
      }
    }

    /// <summary>
    /// Undoes AddOutputChannelReferenceWithCheck for one reference.
    /// </summary>
    public void RemoveChannelReference(IOutputChannelReferenceType reference)
    {
      
      OutputChannelReferences.Remove(reference);
      RemoveSubscription(reference);
      reference.ParamChangedEvent -= OnNotifyParamChanged;
      (reference as OutputChannelReference).ObjectChangedEvent -= OnNotifyAtomicChange;
      InvokeAtomicChangeEvent(false, false);
    }

    /// <summary>
    /// Removes and unsubscribes each given reference, then raises a single atomic change for the
    /// batch. Passing OutputChannelReferences itself would throw, since it is changed while being
    /// enumerated.
    /// </summary>
    public void RemoveChannelReferences(IEnumerable<IOutputChannelReferenceType> reference)
    {
      foreach (IOutputChannelReferenceType outputChannelReferenceType in reference)
      {
        OutputChannelReferences.Remove(outputChannelReferenceType);
        RemoveSubscription(outputChannelReferenceType);
      }
      InvokeAtomicChangeEvent(false, false);
    }

    /// <summary>
    /// Adds the channel reference.
    /// </summary>
    /// <param name="child">The child.</param>
    public bool AddChannelReference(object child)
    {
      // Returns true only when a new reference was created; channels and fieldbuses are matched to
      // existing references by ParamId.
      var isNew = false;

      if (child is IChannel || child is IFieldbus)
      {
        var allreferences =
        OutputChannelReferences.FirstOrDefault(s => s.RefKey == (child as IParamId).ParamId);
        if (allreferences == null)
        {
          allreferences = new OutputChannelReference(OwnerDocument as IExtendedXmlDocument, _baseSchema);
          // RefKey is set only when the new reference is compatible with the child; an
          // incompatible one is still added with its default RefKey.
          if ((allreferences as IReferencable).IsCompatible(child as IDomainObject))
          {
            allreferences.RefKey = (child as IParamId).ParamId;
          }
          OutputChannelReferences.Add(allreferences);
          AddSubscription(allreferences);
          InvokeAtomicChangeEvent(false, false);
          isNew = true;
        }
        else if ((allreferences as IReferencable).IsCompatible(child as IDomainObject))
        {
          allreferences.RefKey = (child as IParamId).ParamId;
        }
        // Rebuilds the item list on both paths, so the checked states reflect the current
        // references.
        OnChannelsContextChanged();
      }
      return isNew;
    }

    /// <summary>
    /// Removes the channel reference.
    /// </summary>
    /// <param name="child">The child.</param>
    public void RemoveChannelReference(object child)
    {
      // Removes only the first reference whose RefKey matches the child's ParamId, then rebuilds
      // the item list.
      if (child is IChannel || child is IFieldbus)
      {
        if (OutputChannelReferences.Any(s => s.RefKey == (child as IParamId).ParamId))
        {
          RemoveChannelReference(OutputChannelReferences.First(s => s.RefKey == (child as IParamId).ParamId));
          OnChannelsContextChanged();
        }
      }
    }

    /// <summary>
    /// Adding fires onFieldsCollectionChanged, which numbers the field and validates its label,
    /// before the field is subscribed.
    /// </summary>
    public void AddMessageField(IMessageField mf)
    {
      var field = mf as IOutputMessageFieldType;
      MessageFields.Add(field);
      AddSubscription(field);
      InvokeAtomicChangeEvent(false, false);
    }

    public void RemoveMessageField(IMessageField mf)
    {
      var field = mf as IOutputMessageFieldType;
      MessageFields.Remove(field);
      RemoveSubscription(field);
      InvokeAtomicChangeEvent(false, false);
    }

    /// <summary>
    /// Position must lie within 0..Count; the insert renumbers every field.
    /// </summary>
    public void InsertMessageField(Int32 position, IMessageField mf)
    {
      var field = mf as IOutputMessageFieldType;
      MessageFields.Insert(position, field);
      AddSubscription(field);
      InvokeAtomicChangeEvent(false, false);
    }

    /// <summary>
    /// Moves a field already in the list. The target position is counted before removal, so it
    /// drops by one when the field came from earlier. Example: [A,B,C,D], moving A to 3 gives
    /// [B,C,A,D]; moving D to 1 gives [A,D,B,C].
    /// </summary>
    public void ReplaceMessageField(Int32 position, IMessageField mf)
    {
      var field = mf as IOutputMessageFieldType;
      var index = MessageFields.IndexOf(field);
      // Remove and insert each fire onFieldsCollectionChanged, so numbering and label handling run
      // twice.
      MessageFields.Remove(field);
      MessageFields.Insert(index < position ? position - 1 : position, field);
      InvokeAtomicChangeEvent(false, false);
    }

    /// <summary>
    /// Rebuilds the event checklist. Each event is checked if its Message is this object, and
    /// enabled if its Message is null or this object, so events owned by another message appear
    /// disabled.
    /// </summary>
    private void OnEventsContextChanged()
    {
      if (EventsContext == null)
      {
        return;
      }
      // Old items are unhooked before clearing, so discarded items no longer write to their
      // events.
      foreach (var item in EventReferenceItems)
      {
        item.IsCheckedChanged -= EventReferenceIsCheckedChanged;
      }
      EventReferenceItems.Clear();
     
      if(EventsContext != null)
      {
        foreach (var resultCollectionEvent in EventsContext)
        {
          var instance = new OutputChannelReferenceItem{IsChecked = resultCollectionEvent.Message == this,Item = resultCollectionEvent,IsEnabled = resultCollectionEvent.Message == null || resultCollectionEvent.Message == this};
          instance.IsCheckedChanged += EventReferenceIsCheckedChanged;
          EventReferenceItems.Add(instance);
        }  
      }
    }

    /// <summary>
    /// Rebuilds the channel checklist only when both contexts are set: dataformat channels first,
    /// then all fieldbuses. Each item is checked when a reference with the same ParamId exists.
    /// </summary>
    private void OnChannelsContextChanged()
    {
      if (ChannelsContext == null || FieldbusContext == null)
      {
        return;
      }
      // Unhooks the old items so toggling a discarded item has no effect.
      foreach (var item in OutputChannelReferenceItems)
      {
        item.IsCheckedChanged -= EventItemIsCheckedChanged;
      }
      OutputChannelReferenceItems.Clear();
      {
        if (ChannelsContext != null)
        {
          foreach (var channel in ChannelsContext.DataformatChannelsSet)
          {
            // The channel must implement IParamId, or this cast throws.
            var outputChannelRef = OutputChannelReferences.FirstOrDefault(s => s.RefKey == ((IParamId)channel).ParamId);
            var instance = new OutputChannelReferenceItem
                             {
                               IsChecked = outputChannelRef != null,
                               Item = channel,
                               ChannelReference = outputChannelRef
                             };
            instance.IsCheckedChanged += EventItemIsCheckedChanged;
            OutputChannelReferenceItems.Add(instance);
          }
        }
        {
          if (FieldbusContext != null)
          {
            foreach (var channel in FieldbusContext.AllFieldbuses)
            {
              var outputChannelRef = OutputChannelReferences.FirstOrDefault(s => s.RefKey == ((IParamId)channel).ParamId);
              var instance = new OutputChannelReferenceItem
                               {
                                 IsChecked = outputChannelRef != null,
                                 Item = channel,
                                 ChannelReference = outputChannelRef
                               };
              instance.IsCheckedChanged += EventItemIsCheckedChanged;
              OutputChannelReferenceItems.Add(instance);
            }
          }
        }
      }
    }

    /// <summary>
    /// Checking an item adds a reference; unchecking removes it. Either call rebuilds the item
    /// list, so the sender is replaced while its event is still being handled.
    /// </summary>
    private void EventItemIsCheckedChanged(object sender, EventArgs e)
    {
      var instance = sender as OutputChannelReferenceItem;
      if (instance.IsChecked)
      {
        AddChannelReference(instance.Item);
      }
      else
      {
        RemoveChannelReference(instance.Item);
      }
    }

    /// <summary>
    /// Checking assigns the event to this message and unchecking clears its Message; the item list
    /// is not rebuilt here.
    /// </summary>
    private void EventReferenceIsCheckedChanged(object sender, EventArgs e)
    {
      var instance = sender as OutputChannelReferenceItem;
      if (instance.IsChecked)
      {
        (instance.Item as IResultCollectionEvent).Message = this;
      }
      else
      {
        (instance.Item as IResultCollectionEvent).Message = null;
      }
    }

    /// <summary>
    /// Shared by both contexts; any change in either collection rebuilds the whole channel item
    /// list.
    /// </summary>
    private void ChannelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
    {
      OnChannelsContextChanged();
    }
  }
}
