/*
 * An output field that refers to a label and carries an id field and a cutting pattern. Each
 * instance takes a unique number from a static counter. That number is how the instance finds
 * itself in a label's ReferedFields. Setting ReferencedLabel moves that registration from the old
 * label to the new one. The reference key is mirrored to the "paramRefKey" attribute.
 */
using System;
using System.Linq;
using System.Xml.Schema;
using Common.Attributes;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using Common.Interfaces.Job.Base;

namespace DomainObjects.PluginObjects.OutputDataformat
{
  [DomainGroup(DomainGroup.OUTPUT_DATAFORMAT, 7)]
  public class ExpressionIdToolFieldType : DomainObjectBase, IExpressionIdToolFieldType
  {
    private const string ELEMENT_NAME = "expressionIdtoolfieldtype";
    /// <summary>
    /// Shared by all instances. Each constructor takes the current value and increments it, so
    /// instances are numbered 0, 1, 2 in creation order.
    /// </summary>
    private static int _enumerator;

    public ExpressionIdToolFieldType(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
    {
      UniqueId = _enumerator++;
    }
    public ExpressionIdToolFieldType(IExtendedXmlDocument doc, XmlSchema schema) : base(ELEMENT_NAME, doc, schema)
    {
      UniqueId = _enumerator++;
    }
    public int IdField
    {
      get
      {
        return (_params["idfield"] as Param<int>).Value;
      }
      set
      {
        (_params["idfield"] as Param<int>).Value = value;
        RaisePropertyChanged("IdField");
      }
    }
    public int UniqueId { get; set; }

    public ICodeCuttingType FieldCuttingPattern
    {
      get { return _params["fieldcuttingpattern"] as ICodeCuttingType; }
      set
      {
        _params["fieldcuttingpattern"] = value;
        RaisePropertyChanged("FieldCuttingPattern");
      }
    }

    private ILabel _referencedLabel;
    private int _refKey;

    public IDomainObject ReferencedItem { get; set; }
    public ILabel ReferencedLabel
    {
      get { return _referencedLabel; }
      set
      {
        // Once a label is set, assigning null is ignored, so the label can be replaced but not
        // cleared.
        if (value == null && _referencedLabel != null)
          return;

        // TakeWhile counts the entries before the first one carrying this UniqueId, which gives
        // its index. For example, in [A, B, this] the count is 2, so RemoveAt(2) removes this
        // field.
        if (_referencedLabel != null && _referencedLabel.ReferedFields.Any(s => s is ExpressionIdToolFieldType && (s as ExpressionIdToolFieldType).UniqueId == UniqueId))
          _referencedLabel.ReferedFields.RemoveAt(_referencedLabel.ReferedFields.TakeWhile(item => (!(item is ExpressionIdToolFieldType) || !((item as ExpressionIdToolFieldType).UniqueId == UniqueId))).Count());

        _referencedLabel = value;
        // RefKey becomes -1, and the attribute is rewritten, whenever the field is not newly
        // added: either the value is null or the label already lists this UniqueId.
        if (_referencedLabel != null && !_referencedLabel.ReferedFields.Any(s => s is ExpressionIdToolFieldType && (s as ExpressionIdToolFieldType).UniqueId == UniqueId))
          _referencedLabel.ReferedFields.Add(this);
        else
          RefKey = -1;

        RaisePropertyChanged("ReferencedLabel");
        InvokeAtomicChangeEvent(false, false);
      }
    }

    /// <summary>
    /// Takes the key from an IParamId item by writing the backing field directly. The paramRefKey
    /// attribute is therefore left unchanged and no change notification is raised.
    /// </summary>
    public void SetReferencedItem(IDomainObject referencedItem)
    {
      ReferencedItem = referencedItem;
      if (ReferencedItem is IParamId)
      {
        _refKey = (ReferencedItem as IParamId).ParamId;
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
        RemoveAttribute("paramRefKey");
        _refKey = value;
        SetAttribute("paramRefKey", value.ToString());
        RaisePropertyChanged("RefKey");
      }
    }

    /// <summary>
    /// Only result elements and Ethernet settings can be referenced.
    /// </summary>
    public bool IsCompatible(BaseInterfaces.IDomainObjectBase item)
    {
      return item is IResultElementType || item is IEthernetSettingsType;
    }

    protected override string GetXsdTypeName()
    {
      return "expressionIdToolFieldType";
    }

    protected override string GetElementName()
    {
      return ELEMENT_NAME;
    }

    /// <summary>
    /// A generic cutting pattern is switched to the first key of EnumSource, which is built from
    /// Enum.GetValues. Any other variant is left as it is.
    /// </summary>
    public void CheckCuttingPattern()
    {
      if (((IChoiceItem)FieldCuttingPattern).Item is IGenericCuttingType)
        FieldCuttingPattern.CuttingMode = FieldCuttingPattern.EnumSource.First().Key;
    }
  }
}
