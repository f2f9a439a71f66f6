namespace DomainObjects.PluginObjects.OutputDataformat
{
  using Common.Interfaces.DomainObjects;
  using System;
  using System.Collections.ObjectModel;
  using System.Linq;
  using System.Xml.Schema;
  using System.Collections.Specialized;
  using System.ComponentModel;
  using System.Collections.Generic;
  using System.Xml;
  using ApplicationDiagnostics;
  using BaseInterfaces;
  using Common.Helpers;
  using Common.Interfaces.Job;
  using Common.Interfaces.Job.Base;
  using DomainObjects.Base;
  using DomainObjects.HelpersExPlugin;

  /// <summary>
  /// Class diagnosticMessageType
  /// </summary>
  public class DiagnosticMessage : DomainObjectBase, IDiagnosticMessageType, IAtomicChangeNotificatorObject, IParamChangedNotificatorObject, IParamId, IMessageType
  {
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="DiagnosticMessage"/> class.
    /// </summary>
    /// <param name="name">
    /// name of instance
    /// </param>
    /// <param name="doc">
    /// ExtendedXmlDocument which this instance belongs to
    /// </param>
    /// <param name="schema">
    /// schema which is used to verify this instance
    /// </param>
    public DiagnosticMessage( string name, IExtendedXmlDocument doc, XmlSchema schema) : base( name, doc, schema)
    {
      (this._params["messagefield"] as ObservableCollection<IDiagnosticMessageFieldType>).CollectionChanged += this.onFieldsCollectionChanged;

      // Toggling the flag off and back on leaves param-changed notification enabled once
      // construction ends, whatever the base constructor left it as.
      IsEnabledParamChangedNotification = false;
      IsEnabledParamChangedNotification = true; 

      // Created after the collection subscription, so it is never null by the time
      // OnChannelsContextChanged runs from the context setters.
      OutputChannelReferenceItems = new ObservableCollection<OutputChannelReferenceItem>();
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="DiagnosticMessage"/> class.
    /// </summary>
    /// <param name="doc">
    /// ExtendedXmlDocument which this instance belongs to
    /// </param>
    /// <param name="schema">
    /// schema which is used to verify this instance
    /// </param>
    public DiagnosticMessage( IExtendedXmlDocument doc, XmlSchema schema) : this( ELEMENT_NAME, doc, schema)
    {
    }
    #endregion
    #region Properties
    /// <summary>
    /// Key
    /// </summary>
    public int Key
    {
      get
      {
        return this._key;
      }
      set
      {
        this._key = value;
        this.RaisePropertyChanged( "Key");
      }
    }

    /// <summary>
    /// MessageFields
    /// </summary>
    public ISerializableObservableCollection<IDiagnosticMessageFieldType> MessageFields
    {
      get
      {
        return (SerializableObservableCollection<IDiagnosticMessageFieldType>)this._params["messagefield"];
      }
      set
      {
        this._params["messagefield"] = value;
      }
    }

    /// <summary>
    /// OutputChannelReferences
    /// </summary>
    public ObservableCollection<IOutputChannelReferenceType> OutputChannelReferences
    {
      get
      {
        return this._params["outputchannelreference"] as ObservableCollection<IOutputChannelReferenceType>;
      }
      set
      {
        this._params["outputchannelreference"] = value; 
        this.RaisePropertyChanged( "OutputChannelReferences");
      }
    }

    private IChannelType _channelsContext;
    /// <summary>
    /// ChannelsContext
    /// </summary>
    public IChannelType ChannelsContext
    {
      get
      {
        return this._channelsContext;
      }
      set
      {
        // Unhook from the previous context before replacing it, so a replaced context no longer
        // triggers a rebuild of the reference items.
        if (this._channelsContext != null)
        {
          this._channelsContext.CollectionChanged -= this.ChannelsCollectionChanged;
        }
        this._channelsContext = value;
        if (this._channelsContext != null)
        {
          this._channelsContext.CollectionChanged += this.ChannelsCollectionChanged;
        }
        // The rebuild does nothing until both ChannelsContext and FieldbusContext are set, so the
        // first of the two assignments only subscribes.
        this.OnChannelsContextChanged();
        this.RaisePropertyChanged( "ChannelsContext");
      }
    }

    private IFieldbusType _fieldbusContext;
    /// <summary>
    /// FieldbusContext
    /// </summary>
    public IFieldbusType FieldbusContext
    {
      get
      {
        return this._fieldbusContext;
      }
      set
      {
        if (this._fieldbusContext != null)
        {
          // Both contexts share ChannelsCollectionChanged, so a change in either one rebuilds the
          // complete item list.
          this._fieldbusContext.CollectionChanged -= this.ChannelsCollectionChanged;
        }
        this._fieldbusContext = value;
        if (this._fieldbusContext != null)
        {
          this._fieldbusContext.CollectionChanged += this.ChannelsCollectionChanged;
        }
        this.OnChannelsContextChanged();
        this.RaisePropertyChanged( "FieldbusContext");
      }
    }

    /// <summary>
    /// AnalysisContext
    /// </summary>
    public IResultAnalysisType AnalysisContext { get; set; }

    /// <summary>
    /// IptsContext
    /// </summary>
    public ObservableCollection<IImageProcessingToolType> IptsContext { get; set; }

    /// <summary>
    /// OutputChannelReferenceItems
    /// </summary>
    public ObservableCollection<OutputChannelReferenceItem> OutputChannelReferenceItems { get; set; }
    
    /// <summary>
    /// ItemName
    /// </summary>
    public string ItemName
    {
      get
      {
        return "outputdataformat";
      }
    }
    #endregion
    #region Methods
    // keeps the label references of expression fields up to date
    private void childFieldPropertyChanged( object sender, PropertyChangedEventArgs e)
    {
      if ( e.PropertyName == "ReferencedLabel")
      {
        if ( sender is IExpressionIdToolFieldType)
        {
          var item = sender as IExpressionIdToolFieldType;

          // check if field was already referenced to another label ( because the reference is edited ) remove reference to other field first then
          if ( this.AnalysisContext != null && this.AnalysisContext.ExpressionType.Labels.Any( s => s.ReferedFields.Contains( item)))
          {
            // remove it from referenced list
            this.AnalysisContext.ExpressionType.Labels.First( s => s.ReferedFields.Contains( item)).ReferedFields.Remove( item);
          }

          // add this field to new label refered fields
          if ( item.ReferencedLabel != null)
          {
            // A null ReferencedLabel clears the link: the field is removed from its old label and
            // added to none.
            item.ReferencedLabel.ReferedFields.Add( item);
          }
        }
        else if ( sender is IExpressionQIndexToolFieldType)
        {
          // Same bookkeeping as the branch above, for the other expression field interface.
          var item = sender as IExpressionQIndexToolFieldType;
  
          // check if field was already referenced to another label ( because the reference is edited ) remove reference to other field first then
          if ( this.AnalysisContext != null && this.AnalysisContext.ExpressionType.Labels.Any( s => s.ReferedFields.Contains( item)))
          {
            // remove it from referenced list
            this.AnalysisContext.ExpressionType.Labels.First( s => s.ReferedFields.Contains( item)).ReferedFields.Remove( item);
          }

          // add this field to new label refered fields
          if ( item.ReferencedLabel != null)
          {
            item.ReferencedLabel.ReferedFields.Add( item);
          }
        }
      }
    }

    private void onFieldsCollectionChanged( object sender, NotifyCollectionChangedEventArgs e)
    {
      // Every add, remove, insert or move renumbers all fields, so Number and ToolNumber always
      // follow the current collection order.
      this.enumerateFields();
    }

    private void enumerateFields()
    {
      // An empty collection is left untouched and nothing is renumbered.
      if ((this._params["messagefield"] as ObservableCollection<IDiagnosticMessageFieldType>).Any())
      {
        var counter = 1;
        var toolDict = new Dictionary<string, int>();

        foreach (var field in this._params["messagefield"] as ObservableCollection<IDiagnosticMessageFieldType>)
        {
          // enumerate general counters
          field.Number = counter++;

          // enumerate per type indices
          if (!toolDict.Keys.Contains(field.FieldType.FieldTypeElementName))
          {
            toolDict.Add(field.FieldType.FieldTypeElementName, 1);
          }
          field.ToolNumber = toolDict[field.FieldType.FieldTypeElementName]++;
        }
      }
    }

    /// <summary>
    /// Neues MessageField erzeugen
    /// </summary>
    /// <returns></returns>
    public IDiagnosticMessageFieldType GetMessageField()
    {
      return new DiagnosticMessageField( "messagefield", this.OwnerDocument as IExtendedXmlDocument, this._baseSchema);
    }

    /// <summary>
    /// Writes each param as a child element, choosing the writer by its runtime type. Any other
    /// type is logged as an error and left out of the XML.
    /// </summary>
    protected override bool PreSerialize( XmlDocument xmlDoc, XmlElement element)
    {
      ExtendedXmlElement.SetParamIdAttribute( element, this.ParamId);

      foreach ( string paramName in this._params.Keys)
      {
        if ( this._params[paramName] is Param<int>)
        {
          var intNode = xmlDoc.CreateElement( paramName);
          (this._params[paramName] as Param<int>).Serialize( xmlDoc, intNode);
          element.AppendChild( intNode);
        }
        else if ( this._params[paramName] is Param<bool>)
        {
          var boolNode = xmlDoc.CreateElement( paramName);
          (this._params[paramName] as Param<bool>).Serialize( xmlDoc, boolNode);
          element.AppendChild( boolNode);
        }
        else if ( this._params[paramName] is Param<string>)
        {
          var stringNode = xmlDoc.CreateElement( paramName);
          (this._params[paramName] as Param<string>).Serialize( xmlDoc, stringNode);
          element.AppendChild( stringNode);
        }
        else if ( this._params[paramName] is ObservableCollection<IDiagnosticMessageFieldType>)
        {
          this.SerializeParamSet<IDiagnosticMessageFieldType>( xmlDoc, element, paramName);
        }
        else if ( this._params[paramName] is ObservableCollection<IOutputChannelReferenceType>)
        {
          this.SerializeChannelReferences(xmlDoc, element, paramName);
        }
        else
        {
          this.log( logLevels.Error, SERIALIZE_LOG_MESSAGE, this.GetType().Name, paramName, this._params[paramName].GetType().ToString());
        }
      }

      // Returning false after the params have been written here.
      return false;
    }

    private void SerializeParamSet<T>( XmlDocument xmlDoc, XmlElement element, string elementName)
    {
      foreach ( T item in this._params[elementName] as ObservableCollection<T>)
      {
        var node = xmlDoc.CreateElement( elementName);
        this.Serialize( xmlDoc, node, item as IDomainObject);
        element.AppendChild( node);
      }
    }

    private void SerializeChannelReferences( XmlDocument xmlDoc, XmlElement element, string elementName)
    {
      foreach ( IOutputChannelReferenceType item in this._params[elementName] as ObservableCollection<IOutputChannelReferenceType>)
      {
        var node = xmlDoc.CreateElement( elementName);
        this.Serialize( xmlDoc, node, item);
        element.AppendChild( node);
      }
    }

    private void ParseChannelReferences( XmlElement element, string name)
    {
      var newStateMachines = this._params[name] as ObservableCollection<IOutputChannelReferenceType>;
      // Notifications stay off while the list is cleared and refilled, so parsing does not raise a
      // change for each reference.
      this.IsEnabledParamChangedNotification = false;
      newStateMachines.Clear();

      XmlNodeList nodes = element.SelectNodes( name);

      if ( nodes != null && nodes.Count != 0)
      {
        foreach ( var node in nodes)
        {
          var child = node as XmlElement;
          var sm = new OutputChannelReference( this.OwnerDocument as IExtendedXmlDocument, this._baseSchema);
          this.Parse( child, sm);
          newStateMachines.Add( sm);
        }
      }

      this.IsEnabledParamChangedNotification = true;
    }

    #region ITreeItems
    /// <summary>
    /// <see cref="DomainObjectBase.GetXsdTypeName"/>
    /// </summary>
    protected override string GetXsdTypeName()
    {
      return "diagnosticMessageType";
    }

    /// <summary>
    /// <see cref="DomainObjectBase.GetElementName"/>
    /// </summary>
    protected override string GetElementName()
    {
      return ELEMENT_NAME;
    }
    #endregion //ITreeItems

    public void AddOutputChannelReferenceWithCheck(int paramId)
    {
      // Does nothing if a reference with this RefKey already exists, so the same paramId is never
      // stored twice.
      if ( OutputChannelReferences.All( s => s.RefKey != paramId))
      {
        var outputChannelReference = new OutputChannelReference( this.OwnerDocument as IExtendedXmlDocument, this._baseSchema)
          {RefKey = paramId};
        OutputChannelReferences.Add( outputChannelReference);
        this.AddSubscription( outputChannelReference);
        outputChannelReference.ParamChangedEvent += this.OnNotifyParamChanged;
        outputChannelReference.ObjectChangedEvent += this.OnNotifyAtomicChange;
        // Unlike the other add paths, this one also passes the reference's param and atomic change
        // events up to this message.
        this.InvokeAtomicChangeEvent( false, false);
      }
    }
    
    /// <summary>
    /// Removes the given OutputChannelReference element from this DiagnosticMessage
    /// </summary>
    /// <param name="reference"> The reference. </param>
    public void RemoveChannelReference( IOutputChannelReferenceType reference)
    {
      this.OutputChannelReferences.Remove( reference);
      this.RemoveSubscription( reference);
      reference.ParamChangedEvent -= this.OnNotifyParamChanged;
      (reference as OutputChannelReference).ObjectChangedEvent -= this.OnNotifyAtomicChange;
      this.InvokeAtomicChangeEvent( false, false);
    }

    /// <summary>
    /// Removes the reference to given channels / fieldbuses
    /// </summary>
    /// <param name="reference">
    /// The reference.
    /// </param>
    public void RemoveChannelReferences( IEnumerable<IOutputChannelReferenceType> reference)
    {
      // Removing a reference that is not in the list leaves the collection as it was, but
      // RemoveSubscription is still called for it.
      foreach ( var referenceType in reference)
      {
        this.OutputChannelReferences.Remove( referenceType);
        this.RemoveSubscription( referenceType);
      }

      this.InvokeAtomicChangeEvent( false, false);
    }

    /// <summary>
    /// Adds a reference to given channels / fieldbuses if not already there affected childs will be updated
    /// </summary>
    /// <param name="child">
    /// The child to add.
    /// </param>
    /// <returns>
    /// indicating if new reference was added
    /// </returns>
    public bool AddChannelReference( object child)
    {
      var newRefAdded = false;
      if ( child is IChannel || child is IFieldbus)
      {
        // get existing reference to child
        var reference = this.OutputChannelReferences.FirstOrDefault( s => s.RefKey == (child as IParamId).ParamId);
        if ( reference == null)
        {
          // if no reference is present create new one for channel
          reference = new OutputChannelReference( this.OwnerDocument as IExtendedXmlDocument, this._baseSchema);

          // RefKey is only set when IsCompatible approves the child. If it does not, the new
          // reference is still added with its default RefKey.
          if ( (reference as IReferencable).IsCompatible( child as IDomainObject)) // reapeat necessary cause of performance optimization in IsCompatible Method for only if reference is not yet set ==> other need for initialising without new reference
          {
            reference.RefKey = (child as IParamId).ParamId;
          }

          this.OutputChannelReferences.Add( reference);
          this.AddSubscription( reference);
          this.InvokeAtomicChangeEvent( false, false);
          newRefAdded = true;
        }
        else if ( (reference as IReferencable).IsCompatible( child as IDomainObject))
        {
          // otherwise update the current one
          reference.RefKey = (child as IParamId).ParamId;
        }

        // Rebuilds the reference items so that IsChecked matches the updated reference list.
        this.OnChannelsContextChanged();
      }

      return newRefAdded;
    }

    /// <summary>
    /// Removes reference to given channels / fieldbuses affected childs will be updated
    /// </summary>
    /// <param name="child">
    /// The child to remove.
    /// </param>
    public void RemoveChannelReference( object child)
    {
      if ( child is IChannel || child is IFieldbus)
      {
        if ( this.OutputChannelReferences.Any( s => s.RefKey == (child as IParamId).ParamId))
        {
          // First is safe here because Any was checked just above with the same predicate.
          this.RemoveChannelReference( this.OutputChannelReferences.First( s => s.RefKey == (child as IParamId).ParamId));
          this.OnChannelsContextChanged();
        }
      }
    }

    /// <summary>
    /// Adds a messageField to MessageField Collection and all dependets will be updated
    /// </summary>
    /// <param name="mf"> The message field. </param>
    public void AddMessageField( IMessageField mf)
    {
      var diagnosticMessageFieldType = mf as IDiagnosticMessageFieldType;
      this.MessageFields.Add( diagnosticMessageFieldType);
      this.AddSubscription( diagnosticMessageFieldType);
      this.InvokeAtomicChangeEvent( false, false);
    }

    /// <summary>
    /// Removes a messageField from MessageField Collection and all dependets will be updated
    /// </summary>
    /// <param name="mf"> The message field. </param>
    public void RemoveMessageField( IMessageField mf)
    {
      var diagnosticMessageFieldType = mf as IDiagnosticMessageFieldType;
      this.MessageFields.Remove( diagnosticMessageFieldType);
      this.RemoveSubscription( diagnosticMessageFieldType);
      this.InvokeAtomicChangeEvent( false, false);
    }

    /// <summary>
    /// Inserts a messageField to MessageField Collection and all dependets will be updated
    /// </summary>
    /// <param name="position"> The position. </param>
    /// <param name="mf"> The message field. </param>
    public void InsertMessageField( int position, IMessageField mf)
    {
      var diagnosticMessageFieldType = mf as IDiagnosticMessageFieldType;
      this.MessageFields.Insert( position, diagnosticMessageFieldType);
      this.AddSubscription( diagnosticMessageFieldType);
      this.InvokeAtomicChangeEvent( false, false);
    }

    /// <summary>
    /// Moves a messageField by removing and readding in Collection MessageField Collection and all dependets will be updated
    /// </summary>
    /// <param name="position"> The position. </param>
    /// <param name="mf"> The message field. </param>
    public void ReplaceMessageField( int position, IMessageField mf)
    {
      var diagnosticMessageFieldType = mf as IDiagnosticMessageFieldType;

      var old = this.MessageFields.IndexOf( diagnosticMessageFieldType);
      this.MessageFields.Remove( diagnosticMessageFieldType);
      // After the item is removed, every later index shifts down by one. For example, moving from
      // 1 to 4 reinserts it at 3, which puts it just before the item that used to sit at 4.
      this.MessageFields.Insert( old < position ? position - 1 : position, diagnosticMessageFieldType);

      this.InvokeAtomicChangeEvent( false, false);
    }

    private void OnChannelsContextChanged()
    {
      if ( this.ChannelsContext == null || this.FieldbusContext == null)
      {
        return;
      }

      // Handlers are detached from the old items before clearing, so discarded items can no longer
      // add or remove references.
      foreach ( var item in this.OutputChannelReferenceItems)
      {
        item.IsCheckedChanged -= this.EventItemIsCheckedChanged;
      }
      this.OutputChannelReferenceItems.Clear();

      if ( this.ChannelsContext != null)
      {
        foreach ( var channel in this.ChannelsContext.DataformatChannelsSet)
        {
          var reference = this.OutputChannelReferences.FirstOrDefault( s => s.RefKey == ((IParamId)channel).ParamId);
          var item = new OutputChannelReferenceItem
            {
              IsChecked = reference != null,
              Item = channel,
              ChannelReference = reference
            };
          item.IsCheckedChanged += this.EventItemIsCheckedChanged;
          this.OutputChannelReferenceItems.Add( item);
        }
      }

      if ( this.FieldbusContext != null)
      {
        foreach ( var channel in this.FieldbusContext.AllFieldbuses)
        {
          var reference = this.OutputChannelReferences.FirstOrDefault( s => s.RefKey == ((IParamId)channel).ParamId);
          var item = new OutputChannelReferenceItem
            {
              IsChecked = reference != null,
              Item = channel,
              ChannelReference = reference
            };
          item.IsCheckedChanged += this.EventItemIsCheckedChanged;
          this.OutputChannelReferenceItems.Add( item);
        }
      }
    }

    private void  EventItemIsCheckedChanged( object sender, EventArgs e)
    {
      var item = sender as OutputChannelReferenceItem;
      // Checking an item adds a reference and unchecking removes it. Both paths rebuild
      // OutputChannelReferenceItems, which replaces the item that raised this event.
      if ( item.IsChecked)
      {
        this.AddChannelReference( item.Item);
      }
      else
      {
        this.RemoveChannelReference( item.Item);
      }
    }

    private void ChannelsCollectionChanged( object sender, NotifyCollectionChangedEventArgs e)
    {
      this.OnChannelsContextChanged();
    }

    /// <summary>
    /// Add inspector items by default when instantiate a new dignostic message
    /// </summary>
    public void SetHardcodedDefaultConfiguration()
    {
      // Adds exactly one field with type "diagnosticfieldtype". It goes through MessageFields
      // directly, so no subscription or atomic change event is raised.
      var mf = new DiagnosticMessageField( this.OwnerDocument as IExtendedXmlDocument, this._baseSchema);
      mf.FieldType.FieldTypeElementName = "diagnosticfieldtype";

      this.MessageFields.Add( mf);
    }
    #endregion
    #region Konstanten
    private const string ELEMENT_NAME = "diagnosticmessage";
    private int _key = 0;
    #endregion
  }
}
