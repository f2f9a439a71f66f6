/*
 * Base for result-collection events that point at an output message by its ParamId, mirrored in
 * the paramRefKey XML attribute. Assigning Message keeps the message's ReferencedEvents list in
 * step with this event, and derived classes supply CreateMessage.
 */
using System;
using BaseInterfaces;
using Common.Attributes;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.ResultAnalys.Events
{
  public abstract class ResultCollectionEventBase : DomainObjectBase, IResultCollectionEvent
  {
    private int _refKey;

    private IOutputMessageType _message;

    private int _key;

    private string _eventName;

    #region Construct

    public ResultCollectionEventBase(string name, IExtendedXmlDocument doc, System.Xml.Schema.XmlSchema schema)
      : base(name, doc, schema) { }

    #endregion

    /// <summary>
    /// The attribute is removed and written again, so it always mirrors the last value, -1
    /// included.
    /// </summary>
    public int RefKey {
      get {
        return _refKey;
      }
      set {
        RemoveAttribute("paramRefKey");

        _refKey = value;
        SetAttribute("paramRefKey", value.ToString());
      }
    }
    public IDomainObject ReferencedItem { get; set; }

    /// <summary>
    /// Takes this event off the old message's list first. A new message whose ParamId differs from
    /// RefKey gets the event added, RefKey updated and an atomic change raised; with equal keys the
    /// event is only added if missing. Example: RefKey -1 and message ParamId 12 give RefKey 12.
    /// Assigning null sets RefKey to -1 and raises the change even if it was already -1. A non-null
    /// value must implement IParamId.
    /// </summary>
    public IOutputMessageType Message {
      get {
        return _message;
      }
      set {
        if (_message != null &&
            _message.ReferencedEvents.Contains(this)) {
          _message.ReferencedEvents.Remove(this);
        }

        _message = value;

        if (_message != null) {
          if (RefKey != -1 || RefKey != ((IParamId)value).ParamId) {
            var paramId = _message == null ? -1 : ((IParamId)_message).ParamId;
            if (RefKey != paramId && IsCompatible(value)) {
              if (!_message.ReferencedEvents.Contains(this)) {
                _message.ReferencedEvents.Add(this);
              }
              RefKey = paramId;

              InvokeAtomicChangeEvent(false, false);
            } else if (RefKey == paramId && !_message.ReferencedEvents.Contains(this)) {
              _message.ReferencedEvents.Add(this);
            }
          }
        }
        if (_message == null) {
          RefKey = -1;

          InvokeAtomicChangeEvent(false, false);
        }
        RaisePropertyChanged("Message");
      }
    }

    public virtual string ItemName {
      get;
      private set;
    }

    public int Key {
      get {
        return _key;
      }
      set {
        _key = value;
        RaisePropertyChanged("Key");
      }
    }

    public string EventName {
      get {
        return _eventName;
      }
      set {
        _eventName = value;
        RaisePropertyChanged("EventName");
      }
    }

    #region Methods

    /// <summary>
    /// Any IOutputMessageType is compatible, whatever its ParamId.
    /// </summary>
    public bool IsCompatible(IDomainObjectBase item) {
      return item is IOutputMessageType;
    }

    public void SetReferencedItem(IDomainObject referencedItem) {
      ReferencedItem = referencedItem;
    }

    #endregion

    public abstract IOutputMessageType CreateMessage(IResultAnalysisType resultAnalysis);

    protected override string GetXsdTypeName() {
      return "";
    }

    protected override string GetElementName() {
      return "";
    }
  }
}
