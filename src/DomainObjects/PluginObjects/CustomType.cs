/*
 * Domain object for a custom plugin node that keeps no state of its own: it passes its name,
 * document and schema to the base and supplies its XSD type and element names.
 */
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects
{
  public class CustomType : DomainObjectBase, ICustomType
  {
    #region Construct

    public CustomType(string name,
      IExtendedXmlDocument doc,
      System.Xml.Schema.XmlSchema schema)
      : base(name,
      doc,
      schema) {}

    #endregion

    #region Methods

    public string ItemName {
      get {
        return TranslationId;
      }
    }

    /// <summary>
    /// GetXsdTypeName
    /// </summary>
    protected override string GetXsdTypeName() {
      return "customType";
    }

    /// <summary>
    /// GetElementName
    /// </summary>
    protected override string GetElementName() {
      return "custom";
    }
    #endregion
  }
}
