/*
 * Domain object for the serialchannel element. It exposes a read-write physical id and an optional
 * set of baud rates, both taken from the inherited _params.
 */
namespace DomainObjects.HardwareInfo
{
  using System.Xml.Schema;
  using BaseInterfaces;
  using Common.Helpers;
  using Common.Interfaces.DomainObjects;
  using DomainObjects.Base;

  public class SerialChannelInfoType : DomainObjectBase, ISerialChannelInfoType
  {
    #region Constructors

    public SerialChannelInfoType(string name, IExtendedXmlDocument doc, XmlSchema schema)
      : base(name, doc, schema)
    {
    }

    #endregion

    #region Properties and Indexer

    public string PhysicalId
    {
      get
      {
        // Reads and writes go straight through the physicalid param; a param that is not an
        // IParam<string> makes the cast null and then throws.
        return (_params["physicalid"] as IParam<string>).Value;
      }
      set
      {
        (_params["physicalid"] as IParam<string>).Value = value;
      }
    }

    public IParamSet BaudRates
    {
      get
      {
        // The key is looked up exactly as "bauderates"; when it is absent, null is returned
        // instead of an exception being thrown.
        if (!_params.ContainsKey("bauderates"))
          return null;
        return _params["bauderates"] as IParamSet;
      }
    }

    #endregion

    #region Private and Internal Methods

    protected override string GetElementName()
    {
      return "serialchannel";
    }

    protected override string GetXsdTypeName()
    {
      return "serialChannelInfoType";
    }

    #endregion
  }
}
