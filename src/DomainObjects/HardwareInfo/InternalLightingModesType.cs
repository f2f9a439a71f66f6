/*
 * Container object for the internallightingmodes element. It adds no members of its own and only
 * supplies its element name and XSD type name through the base overrides.
 */
namespace DomainObjects.HardwareInfo
{
  using System.Xml.Schema;
  using BaseInterfaces;
  using Common.Helpers;
  using Common.Interfaces.DomainObjects;
  using DomainObjects.Base;

  public class InternalLightingModesType : DomainObjectBase, IInternalLightingModesType
  {
    #region Constructors

    public InternalLightingModesType(string name, IExtendedXmlDocument doc, XmlSchema schema)
      : base(name, doc, schema)
    {
    }

    #endregion

    #region Private and Internal Methods

    protected override string GetElementName()
    {
      return "internallightingmodes";
    }

    protected override string GetXsdTypeName()
    {
      return "internalLightingModesType";
    }

    #endregion
  }
}
