/*
 * A custom output field made of a field string, an optional generic cutting taken from `_params`,
 * and a reference key mirrored to the "paramRefKey" XML attribute. One constructor uses the
 * default element name and the other takes a given name.
 */
using Common.Attributes;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using System.Xml.Schema;

namespace DomainObjects.PluginObjects.OutputDataformat
{
  [DomainGroup(DomainGroup.OUTPUT_DATAFORMAT, 9)]
  public class CustomFieldType : DomainObjectBase, ICustomFieldType
  {
    private const string ELEMENT_NAME = "customfieldtype";
    public CustomFieldType(IExtendedXmlDocument doc, XmlSchema schema) : base(ELEMENT_NAME, doc, schema)
    {
    }

    public CustomFieldType(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
    {
    }

    int _refKey;
    /// <summary>
    /// Each assignment removes and rewrites "paramRefKey" as the key's decimal text. For example, 5
    /// gives "5".
    /// </summary>
    public int RefKey
    {
      get
      {
        return _refKey;
      }
      set
      {
        RemoveAttribute("paramRefKey");
        _refKey = value;
        SetAttribute("paramRefKey", value.ToString());
        RaisePropertyChanged("RefKey");
      }
    }
    /// <summary>
    /// Returns null when the stored entry is not a GenericCuttingType.
    /// </summary>
    public GenericCuttingType GenericCutting
    {
      get { return _params["genericcuttingtype"] as GenericCuttingType; }
      set
      {
        _params["genericcuttingtype"] = value;
        RaisePropertyChanged("GenericCutting");
      }
    }

    /// <summary>
    /// The "fieldstring" entry must hold a Param&lt;string&gt;. The text is stored in that param's
    /// Value rather than in `_params` directly.
    /// </summary>
    public string FieldString
    {
      get { return (_params["fieldstring"] as Param<string>).Value; }
      set
      {
        (_params["fieldstring"] as Param<string>).Value = value;
        RaisePropertyChanged("FieldString");
      }
    }

    protected override string GetXsdTypeName()
    {
      return "customFieldType";
    }
    protected override string GetElementName()
    {
      return ELEMENT_NAME;
    }
  }
}
