/*
 * Models a falling-edge event whose input, channel, analysis and timeout event lists and internal
 * trigger are stored in the base class's _params dictionary under their XML element names.
 * IsTimeoutChecked keeps the timeout list in step with a flag. Setting it true adds one
 * TimeoutEventType when the list is empty, and setting it false removes the single entry when the
 * list holds exactly one. After parsing, PostParse derives the flag from whether any timeout
 * events were read. Every add or remove raises the atomic change event.
 */
using System.Linq;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using DomainObjects.PluginObjects.Events;
using System.Collections.ObjectModel;

namespace DomainObjects.PluginObjects
{
  public class FallingEdgeEventType : DomainObjectBase, IFallingEdgeEventType
  {
    public FallingEdgeEventType(string name, IExtendedXmlDocument doc, XmlSchema schema)
      : base(name, doc, schema)
    {
    }

    private bool _isTimeoutChecked;

    /// <summary>
    /// Gets or sets a value indicating whether this instance is timeout checked.
    /// </summary>
    /// <value>
    /// 	<c>true</c> if this instance is timeout checked; otherwise, <c>false</c>.
    /// </value>
    public bool IsTimeoutChecked
    {
      get { return _isTimeoutChecked; }
      set
      {
        // The flag is stored before the list is checked, so it takes the new value even when the
        // list is left alone; for example, setting false with two timeout entries removes none.
        _isTimeoutChecked = value;
        if (value)
        {
          if (TimeoutEvents.Count == 0)
          {
            // The new timeout event shares this object's owner document and schema and gets the
            // default element name "timeoutevt".
            AddEvent(new TimeoutEventType(OwnerDocument as IExtendedXmlDocument, _baseSchema));
          }
        }
        else
        {
          if (TimeoutEvents.Count == 1)
          {
            RemoveEvent();
          }
        }
      }
    }


    public ISerializableObservableCollection<IInputEvtType> InputEvents
    {
      // A direct cast is used here, so an entry of another collection type throws instead of
      // returning null.
      get { return (SerializableObservableCollection<Common.Interfaces.DomainObjects.IInputEvtType>)_params["inputevt"]; }
      set
      {
        _params["inputevt"] = value;
        RaisePropertyChanged("InputEvents");
      }
    }

    public ISerializableObservableCollection<IChannelEvtType> ChannelEvents
    {
      get { return (SerializableObservableCollection<Common.Interfaces.DomainObjects.IChannelEvtType>)_params["channelevt"]; }
      set
      {
        _params["channelevt"] = value;
        RaisePropertyChanged("ChannelEvents");
      }
    }

    public ISerializableObservableCollection<IAnalysisEvtReferenceType> AnalysisEvents
    {
      get { return (SerializableObservableCollection<IAnalysisEvtReferenceType>)_params["analysisevt"]; }
      set
      {
        _params["analysisevt"] = value;
        RaisePropertyChanged("AnalysisEvents");
      }
    }

    public IOutputFallingEdgeInternalTriggerType InternalTrigger
    {
      get { return _params["internaltrigger"] as IOutputFallingEdgeInternalTriggerType; }
    }

    public ObservableCollection<ITimeoutEvtType> TimeoutEvents
    {
      get { return (ObservableCollection<ITimeoutEvtType>)_params["timeoutevt"]; }
      set
      {
        _params["timeoutevt"] = value;
        RaisePropertyChanged("TimeoutEvents");
      }
    }

    private void AddEvent(TimeoutEventType timeoutEventType)
    {
      TimeoutEvents.Add(timeoutEventType);
      InvokeAtomicChangeEvent();
    }

    private void RemoveEvent()
    {
      // First() would throw on an empty list, but the setter only calls this when Count is exactly
      // 1.
      TimeoutEvents.Remove(TimeoutEvents.First());
      InvokeAtomicChangeEvent();
    }

    protected override void PostParse()
    {
      // Going through the setter does not change the list here: when any entry exists the add is
      // skipped, and when none exists there is nothing to remove.
      IsTimeoutChecked = TimeoutEvents.Any();
    }

    protected override string GetXsdTypeName()
    {
      return "fallingEdgeEventType";
    }

    protected override string GetElementName()
    {
      return "fallingedgeevent";
    }
  }
}
