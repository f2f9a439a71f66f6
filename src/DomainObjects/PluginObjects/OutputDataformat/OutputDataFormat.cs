/*
 * Root of an output data format tree, made of general settings, output messages and diagnostic
 * messages taken from the base class's _params table. Handlers on both message collections
 * renumber every message's Key after any change, so keys follow list order. ChildItems exposes the
 * three parts as tree children under the fixed name "Output Data Format".
 */
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.OutputDataformat
{
   public class OutputDataFormat : DomainObjectBase, ITreeItem, IOutputDataFormatType
   {
      private const string NAME = "Output Data Format";

      public OutputDataFormat(string name, IExtendedXmlDocument doc, XmlSchema schema)
         : base(name, doc, schema)
      {
         //hier Messageids vergeben
         OutputMessages.CollectionChanged += OutputMessagesOnCollectionChanged;
         DiagnosticMessages.CollectionChanged += DiagnosticMessagesOnCollectionChanged;
      }

      #region ITreeItem

      public ObservableCollection<object> ChildItems
      {
         get
         {
            // A new collection is built on each read, so changes to it do not reach the messages;
            // its first entry may be null.
            return
                  new ObservableCollection<object>
                     {
                        //hier koennen beliebige Objekte und Listen hinzugefuegt werden, die auch dann auftauchen!
                        GeneralDataFormatSettings,
                        OutputMessages,
                        DiagnosticMessages,
                     };
         }
      }

      public string ItemName { get { return NAME; } }

      #endregion

      #region Public Properties

      public ISerializableObservableCollection<IOutputMessageType> OutputMessages
      {
         get
         {
            return (SerializableObservableCollection<IOutputMessageType>)_params["outputmessage"];
         }
      }

      public ISerializableObservableCollection<IDiagnosticMessageType> DiagnosticMessages
      {
         get
         {
            return (SerializableObservableCollection<IDiagnosticMessageType>)_params["diagnosticmessage"];
         }
      }

      public IGeneralDataFormatSettingsType GeneralDataFormatSettings
      {
         get
         {
            // Null when the params table has no generaldataformatsettings entry, unlike the
            // message lists, which are cast directly.
            return _params.ContainsKey("generaldataformatsettings") ? (IGeneralDataFormatSettingsType)_params["generaldataformatsettings"] : null;
         }
      }

      #endregion

      #region EventHandler

      void DiagnosticMessagesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
      {
         EnumerateDiagnosticMessages();
      }

      #endregion

      #region EventHandler

      private void OutputMessagesOnCollectionChanged(object sender, NotifyCollectionChangedEventArgs notifyCollectionChangedEventArgs)
      {
         EnumerateMessages();
      }

      #endregion

      #region Public Methods

      public void RemoveDiagnosticMessage(IDiagnosticMessageType message)
      {
         // Removing from the collection fires its handler, which renumbers the keys before the
         // atomic change event; only removal drops a subscription here.
         DiagnosticMessages.Remove(message);
         RemoveSubscription(message);
         InvokeAtomicChangeEvent(false, false);
      }

      public void AddDiagnosticMessage(IDiagnosticMessageType message)
      {
         DiagnosticMessages.Add(message);
         InvokeAtomicChangeEvent(false, false);
      }

      private void EnumerateMessages()
      {
         var i = 0;
         // Keys start at 1: three messages get 1, 2 and 3.
         foreach (IOutputMessageType message in OutputMessages)
         {
            message.Key = ++i;
         }
      }

      private void EnumerateDiagnosticMessages()
      {
         var i = 0;
         // A lone diagnostic message gets Key 0; two or more are numbered from 1, e.g. 1 and 2. An
         // empty list changes nothing.
         if (DiagnosticMessages.Count == 1)
         {
            DiagnosticMessages[0].Key = 0;
         }
         else
         {
            foreach (var message in DiagnosticMessages)
            {
               message.Key = ++i;
            }
         }
      }

      #endregion

      #region Override Members

      protected override string GetXsdTypeName()
      {
         return "outputDataFormatType";
      }
      protected override string GetElementName()
      {
         // Gives "outputdataformat", the class name in lower case.
         return typeof(OutputDataFormat).Name.ToLower();
      }

      #endregion
   }
}
