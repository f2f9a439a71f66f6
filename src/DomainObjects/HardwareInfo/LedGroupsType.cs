/*
 * Domain object for the ledgroups element. It adds no members and only names its XML element and
 * XSD type.
 */
namespace DomainObjects.HardwareInfo
{
  using System.Xml.Schema;
  using BaseInterfaces;
  using Common.Helpers;
  using Common.Interfaces.DomainObjects;
  using DomainObjects.Base;

  public class LedGroupsType : DomainObjectBase, ILedGroupsType
  {
    #region Constructors

    public LedGroupsType(string name, IExtendedXmlDocument doc, XmlSchema schema)
      : base(name, doc, schema)
    {
    }

    #endregion

    #region Private and Internal Methods

    /// <summary>
    /// Element name and XSD type name differ in case, "ledgroups" versus "ledGroupsType", and XML
    /// matching is case-sensitive.
    /// </summary>
    protected override string GetElementName()
    {
      return "ledgroups";
    }

    protected override string GetXsdTypeName()
    {
      return "ledGroupsType";
    }

    #endregion
  }
}
