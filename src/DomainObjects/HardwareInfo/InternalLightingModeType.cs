/*
 * Domain object for the internallightingmode element. Its exposure limits are read-only views of
 * the maxexposuretime and minexposuretime params. ValueAttribute is a plain property kept outside
 * _params.
 */
namespace DomainObjects.HardwareInfo
{
  using System.Xml.Schema;
  using BaseInterfaces;
  using Common.Helpers;
  using Common.Interfaces.DomainObjects;
  using DomainObjects.Base;

  public class InternalLightingModeType : DomainObjectBase, IInternalLightingModeType
  {
    #region Constructors

    public InternalLightingModeType(string name, IExtendedXmlDocument doc, XmlSchema schema)
      : base(name, doc, schema)
    {
    }

    #endregion

    #region Properties and Indexer

    public int MaximumExposureTime
    {
      get
      {
        // A stored param that is not a Param<int> makes the cast null, and reading Value then
        // throws NullReferenceException.
        return (_params["maxexposuretime"] as Param<int>).Value;
      }
    }

    public int MinimumExposureTime
    {
      get
      {
        return (_params["minexposuretime"] as Param<int>).Value;
      }
    }

    /// <summary>
    /// Only changes this object; nothing is written into the XML params.
    /// </summary>
    public int ValueAttribute { get; set; }

    #endregion

    #region Private and Internal Methods

    protected override string GetElementName()
    {
      return "internallightingmode";
    }

    protected override string GetXsdTypeName()
    {
      return "internalLightingModeType";
    }

    #endregion
  }
}
