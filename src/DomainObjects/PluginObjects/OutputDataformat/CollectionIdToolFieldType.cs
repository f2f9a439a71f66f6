/*
 * Models an output field whose value comes from a collection id tool, as an XML domain object
 * whose idfield and fieldcuttingpattern values live in the base class's _params table. A
 * referenced image processing tool is kept in ReferencedItem, and its parameter id becomes the
 * reference key, which the RefKey setter also writes into the paramRefKey attribute.
 * CheckCuttingPattern resets the cutting mode when the chosen cutting pattern is a generic one.
 */
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;
using BaseInterfaces;
using System.Linq;

namespace DomainObjects.PluginObjects.OutputDataformat
{
   public class CollectionIdToolFieldType : DomainObjectBase, ICollectionIdToolFieldType
   {
      private const string ELEMENT_NAME = "collectionIdtoolfieldtype";
      private int _refKey;

      public CollectionIdToolFieldType(string name, IExtendedXmlDocument doc, XmlSchema schema)
         : base(name, doc, schema)
      {
      }

      public CollectionIdToolFieldType(IExtendedXmlDocument doc, XmlSchema schema)
         : base(ELEMENT_NAME, doc, schema)
      {
      }

      public int IdField
      {
         get { return (_params["idfield"] as Param<int>).Value; }
         set
         {
            (_params["idfield"] as Param<int>).Value = value; RaisePropertyChanged("IdField");
         }
      }

      public ICodeCuttingType FieldCuttingPattern
      {
         get { return _params["fieldcuttingpattern"] as ICodeCuttingType; }
         set
         {
            _params["fieldcuttingpattern"] = value; RaisePropertyChanged("FieldCuttingPattern");
         }
      }

      public int RefKey
      {
         get
         {
            return _refKey;
         }
         set
         {
            // The old attribute is removed before the new value is written; setting 7 leaves
            // paramRefKey="7" on the element and raises a RefKey change.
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

      public void SetReferencedItem(IDomainObject referencedItem)
      {
         ReferencedItem = referencedItem;
         // Like the expression id field: a referenced tool with a parameter id gives the key.
         if (ReferencedItem is IParamId)
         {
            // Only the field changes here: the paramRefKey attribute and the RefKey change
            // notification stay as they were.
            _refKey = (ReferencedItem as IParamId).ParamId;
         }
      }

      public bool IsCompatible(IDomainObjectBase item)
      {
         // Only image processing tools may be referenced; any other item, including null, is
         // rejected.
         return item is IImageProcessingToolType;
      }

      #endregion

      #region Override Members

      protected override string GetXsdTypeName()
      {
         return "collectionIdToolFieldType";
      }

      protected override string GetElementName()
      {
         return ELEMENT_NAME;
      }

      #endregion


      public void CheckCuttingPattern()
      {
         // The cutting pattern is read as a choice; when its chosen item is a generic cutting
         // type, CuttingMode becomes the first key of EnumSource, so First throws if that source
         // is empty.
         if (((IChoiceItem)FieldCuttingPattern).Item is IGenericCuttingType)
         {
            FieldCuttingPattern.CuttingMode = FieldCuttingPattern.EnumSource.First().Key;
         }
      }
   }
}
