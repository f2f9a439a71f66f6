/*
 * Exposes a rising edge event's input, channel and analysis event lists and its internal trigger
 * as typed views over values held in _params under the child element names. Each setter replaces
 * the stored value and then raises change notification; the element is named risingedgeevent and
 * has the XSD type risingEdgeEventType.
 */
using System.Xml;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects
{
    public class RisingEdgeEventType : DomainObjectBase, IRisingEdgeEventType
    {
        #region construction and disposal
      public RisingEdgeEventType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
        }
      #region properties
      /// <summary>
      /// list of INPUT EVENT indices
      /// </summary>
      public ISerializableObservableCollection<IInputEvtType> InputEvents
      {
          // The getter casts to the concrete SerializableObservableCollection, so a value assigned
          // through the setter must be of that class for later reads to succeed; ChannelEvents and
          // AnalysisEvents follow the same rule.
          get { return (SerializableObservableCollection<IInputEvtType>)this._params["inputevt"]; }
          set
          {
              this._params["inputevt"] = value;
              this.RaisePropertyChanged("InputEvents");
          }
      }
      /// <summary>
      /// list of CHANNEL EVENT indices
      /// </summary>
      public ISerializableObservableCollection<IChannelEvtType> ChannelEvents
      {
          get { return (SerializableObservableCollection<IChannelEvtType>)this._params["channelevt"]; }
          set
          {
              this._params["channelevt"] = value;
              this.RaisePropertyChanged("ChannelEvents");
          }
      }
      /// <summary>
      /// list of ANALYSIS EVENT indices
      /// </summary>
      public ISerializableObservableCollection<IAnalysisEvtReferenceType> AnalysisEvents
      {
          get { return (SerializableObservableCollection<IAnalysisEvtReferenceType>)this._params["analysisevt"]; }
          set
          {
              this._params["analysisevt"] = value;
              this.RaisePropertyChanged("AnalysisEvents");
          }
      }

      public IOutputRisingEdgeInternalTriggerType InternalTrigger
      {
          // Uses an as-cast, so a stored value of another type reads as null instead of throwing.
          get { return this._params["internaltrigger"] as IOutputRisingEdgeInternalTriggerType; }
      }

      #endregion

      #region Xml Parsing

        protected override string GetXsdTypeName()
        {
            return "risingEdgeEventType";
        }

        protected override string GetElementName()
        {
            return "risingedgeevent";
        }

        #endregion

      #endregion
    }
}
