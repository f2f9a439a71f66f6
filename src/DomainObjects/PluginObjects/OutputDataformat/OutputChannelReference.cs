/*
 * Points an output message at a channel or fieldbus, storing the target's parameter id as the
 * reference key, which the RefKey setter writes into the paramRefKey attribute. Its parse and
 * serialize overrides do no work of their own and return false.
 */
using System.Xml;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;
using BaseInterfaces;

namespace DomainObjects.PluginObjects.OutputDataformat
{
   public class OutputChannelReference : DomainObjectBase, IOutputChannelReferenceType
   {
      private const string ELEMENT_NAME = "outputchannelreference";

      private int _refKey;

      //Wichtig: fuer Serialisierung
      public OutputChannelReference(string name, IExtendedXmlDocument doc, XmlSchema schema)
         : base(name, doc, schema)
      {
      }

      public OutputChannelReference(IExtendedXmlDocument doc, XmlSchema schema)
         : this(ELEMENT_NAME, doc, schema)
      {
      }

      public int RefKey
      {
         get { return _refKey; }
         // Replaces the paramRefKey attribute with the new value, e.g. 3 gives paramRefKey="3",
         // then raises RefKey.
         set
         {
            RemoveAttribute("paramRefKey");
            _refKey = value;
            SetAttribute("paramRefKey", value.ToString());
            RaisePropertyChanged("RefKey");
         }
      }

      #region IReferencable Members

      public IDomainObject ReferencedItem
      {
         get;
         set;
      }

      #endregion

      #region Public Methods

      public bool IsCompatible(IDomainObjectBase item)
      {
         // Accepts any item implementing IChannel or IFieldbus; everything else, including null,
         // is rejected.
         return item is IChannel || item is IFieldbus;
      }

      public void SetReferencedItem(IDomainObject referencedItem)
      {
         ReferencedItem = referencedItem;
         // Without IParamId the previous key stays; with it, only the field changes, not the
         // attribute.
         if (ReferencedItem is IParamId)
         {
            _refKey = (ReferencedItem as IParamId).ParamId;
         }
      }

      #endregion

      protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
      {
         return false;
      }

      protected override bool PreParse(XmlElement element)
      {
         return false;
      }

      protected override string GetXsdTypeName()
      {
         return "outputChannelReferenceType";
      }

      protected override string GetElementName()
      {
         return ELEMENT_NAME;
      }
   }
}
