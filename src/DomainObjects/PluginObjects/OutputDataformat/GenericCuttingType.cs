/*
 * Generic cutting pattern element that adds no values of its own to the base class;
 * CollectionIdToolFieldType tests for this type to reset its cutting mode.
 */
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.OutputDataformat
{
   public class GenericCuttingType : DomainObjectBase, IGenericCuttingType
   {
      private const string ELEMENT_NAME = "genericcuttingtype";

      #region Constructors

      //Wichtig: fuer Serialisierung
      public GenericCuttingType(IExtendedXmlDocument doc, XmlSchema schema)
         : base(ELEMENT_NAME, doc, schema)
      {
      }

      public GenericCuttingType(string name, IExtendedXmlDocument doc, XmlSchema schema)
         : base(name, doc, schema)
      {
      }

      /// <summary>
      /// The XSD type name differs from the element name only in letter case.
      /// </summary>
      protected override string GetXsdTypeName()
      {
         return "genericCuttingType";
      }

      protected override string GetElementName()
      {
         return ELEMENT_NAME;
      }

      #endregion
   }
}
