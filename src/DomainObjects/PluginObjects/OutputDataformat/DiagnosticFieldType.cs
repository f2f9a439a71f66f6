/*
 * A diagnostic output field exposing the cluster mask format as an int, kept in its
 * "clustermaskformat" Param<int>, and a generic cutting stored in `_params`. It can be built with
 * the default element name or a given one.
 */
using System.Xml.Schema;
using Common.Attributes;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;

namespace DomainObjects.PluginObjects.OutputDataformat
{
  [DomainGroup(DomainGroup.OUTPUT_DATAFORMAT, 13)]
  public class DiagnosticFieldType : DomainObjectBase, IDiagnosticFieldType
  {
    private const string ELEMENT_NAME = "diagnosticfieldtype";

    public DiagnosticFieldType(IExtendedXmlDocument doc, XmlSchema schema): base(ELEMENT_NAME, doc, schema)
    {
    }
    public DiagnosticFieldType(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
    {
    }

    /// <summary>
    /// The value lives in the Param&lt;int&gt; under "clustermaskformat", which must exist with
    /// that type.
    /// </summary>
    public int ClusterMaskFormat
    {
      get { return (_params["clustermaskformat"] as Param<int>).Value; }
      set
      {
        (_params["clustermaskformat"] as Param<int>).Value = value;
        RaisePropertyChanged("ClusterMaskFormat");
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
    protected override string GetXsdTypeName()
    {
      return "diagnosticFieldType";
    }
    protected override string GetElementName()
    {
      return ELEMENT_NAME;
    }
  }
}
