/*
 * Represents the global-info kind of output message field as a domain object whose values live in
 * the base _params table under fixed keys. A reference key is mirrored into a paramRefKey
 * attribute. A referenced item can be stored, but IsCompatible refuses every candidate, and
 * nothing is derived from the item.
 */
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using BaseInterfaces;

namespace DomainObjects.PluginObjects.OutputDataformat
{
   public class GlobalInfoFieldType : DomainObjectBase, IGlobalInfoFieldType
   {
      /// <summary>
      /// Must equal the "globalinfofieldtype" key in FieldType's tables, or FieldType cannot match
      /// this class to an element name.
      /// </summary>
      private const string ELEMENT_NAME = "globalinfofieldtype";
      /// <summary>
      /// Only the RefKey setter also writes the attribute, so field and attribute agree only after
      /// that setter has run.
      /// </summary>
      private int _refKey;

      public GlobalInfoFieldType(IExtendedXmlDocument doc, XmlSchema schema)
         : base(ELEMENT_NAME, doc, schema)
      {
      }

      public GlobalInfoFieldType(string name, IExtendedXmlDocument doc, XmlSchema schema)
         : base(name, doc, schema)
      {
      }

      /// <summary>
      /// Expects a "globalfieldtype" Param&lt;int&gt; in _params, or the getter throws.
      /// </summary>
      public int GlobalInfoField
      {
         get { return (_params["globalfieldtype"] as Param<int>).Value; }
         set
         {
            (_params["globalfieldtype"] as Param<int>).Value = value; RaisePropertyChanged("GlobalInfoField");
         }
      }

      public GenericCuttingType GenericCutting
      {
         // An entry of another type comes back as null through the as cast.
         get { return _params["genericcuttingtype"] as GenericCuttingType; }
         set
         {
            _params["genericcuttingtype"] = value; RaisePropertyChanged("GenericCutting");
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
            // The attribute is removed first so the element ends up with one current paramRefKey.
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
         // Unlike the collection id field, no ParamId is copied here, so RefKey keeps its value.
         ReferencedItem = referencedItem;
      }

      /// <summary>
      /// Always returns false, so no object can be referenced from here.
      /// </summary>
      public bool IsCompatible(IDomainObjectBase item)
      {
         //soll nie gesetzt werden koennen
         return false;
      }

      #endregion

      #region Override Members

      protected override string GetXsdTypeName()
      {
         // Differs from ELEMENT_NAME only in letter case.
         return "globalInfoFieldType";
      }

      protected override string GetElementName()
      {
         return ELEMENT_NAME;
      }

      #endregion
   }
}
