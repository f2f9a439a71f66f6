/*
 * Holds a choice between three code-cutting variants, each stored as a child XML element under
 * "fieldcuttingpattern". The variant's element name, its CuttingMode number and the Item object
 * are kept in step. Setting the name or the mode updates the other and creates a new Item when the
 * current one is of a different type. Parsing reads the first non-whitespace child to choose the
 * variant and fills Item. Serializing writes Item back under an element carrying the variant name.
 * A new instance starts on "simplecuttingtype".
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using ApplicationDiagnostics;
using Common.Attributes;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using DomainObjects.Base;
using Common.Interfaces.Job.Base;


namespace DomainObjects.PluginObjects.OutputDataformat
{
  [DomainGroup("tmp", 1)]
  public class CodeCutting : DomainObjectBase, ICodeCuttingType, IChoiceItem
  {
    private int _cuttingMode;
    private IParamChangedNotificatorObject _codeCuttingItem;
    private string _codeCuttingElementName;

    public CodeCutting(string name, IExtendedXmlDocument doc, XmlSchema schema): base(name, doc, schema)
    {
      CodeCuttingElementName = "simplecuttingtype";

      // Maps each enumCuttingType number to its member name. This is the list of choices, and
      // ExpressionIdToolFieldType reads its first key.
      EnumSource = Enum.GetValues(typeof(enumCuttingType)).Cast<enumCuttingType>().ToDictionary(t => (int)t, t => t.ToString());
    }

    public Dictionary<int, string> EnumSource { get; set; }

    /// <summary>
    /// Unsubscribes from the old Item and detaches its element before taking the new one. The new
    /// value must implement IParamChangedNotificatorObject. A non-null value gets its XPath set and
    /// is appended as a child before it is subscribed.
    /// </summary>
    public object Item
    {
      get { return _codeCuttingItem; }
      set
      {
        RemoveSubscription(_codeCuttingItem);
        if (Item != null && ChildNodes.OfType<XmlElement>().Contains(Item))
          RemoveChild(Item as XmlElement);
        
        _codeCuttingItem = (IParamChangedNotificatorObject)value;
        if (_codeCuttingItem != null)
        {
          SetItemsXpath();
          AppendChild(Item as XmlElement);
        }

        AddSubscription(_codeCuttingItem);
        RaisePropertyChanged("Item");
      }
    }

    /// <summary>
    /// Resolves the mode number back to an enum name and uses that name to switch the variant. The
    /// equality check ends the round trip with CodeCuttingElementName, which sets this property
    /// again.
    /// </summary>
    public int CuttingMode
    {
      get { return _cuttingMode; }
      set
      {
        if (_cuttingMode == value)
          return;
        _cuttingMode = value;
        CodeCuttingElementName = ((enumCuttingType)_cuttingMode).ToString();
        RaisePropertyChanged("CuttingMode");
      }
    }

    #region Implementation of IChoiceItem

    /// <summary>
    /// The enumCuttingType member names must match the dictionary keys exactly, because the same
    /// string is used both for Enum.Parse and for the lookup. A name with no key throws. A null
    /// value only clears the stored name.
    /// </summary>
    public string CodeCuttingElementName
    {
      get { return _codeCuttingElementName; }
      set
      {
        _codeCuttingElementName = value;
        if (value != null)
        {
          CuttingMode = (int)Enum.Parse(typeof (enumCuttingType), value);

          var type = ItemTypeDictionary[value];
          // The current Item is kept when it already has the concrete type for this variant, so
          // re-selecting the same variant keeps its data.
          if (Item == null || Item.GetType() != type)
            CreateNewItem();

          InvokeAtomicChangeEvent(false, false);
        }
        RaisePropertyChanged("CodeCuttingElementName");
      }
    }

    /// <summary>
    /// The document creates the element from the interface type in ItemTypeDictionary2.
    /// ItemTypeDictionary holds the concrete types used for the type check above.
    /// </summary>
    private void CreateNewItem()
    {
      Item = (OwnerDocument as IExtendedXmlDocument).CreateElement(CodeCuttingElementName, ItemTypeDictionary2[CodeCuttingElementName]);
    }

    #endregion
    public static readonly Dictionary<string, Type> ItemTypeDictionary =
      new Dictionary<string, Type>
      {
        {"simplecuttingtype", typeof (SimpleCuttingType)},
        {"patterncuttingtype", typeof (PatternCuttingType)},
        {"genericcuttingtype", typeof (GenericCuttingType)}
      };

    public static readonly Dictionary<string, Type> ItemTypeDictionary2 =
      new Dictionary<string, Type>
      {
        {"simplecuttingtype", typeof (ISimpleCuttingType)},
        {"patterncuttingtype", typeof (IPatternCuttingType)},
        {"genericcuttingtype", typeof (IGenericCuttingType)}
      };

    /// <summary>
    /// Serializes Item into a new element named after the current variant and appends it to
    /// element. It returns false in every case.
    /// </summary>
    protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
    {
      var patternElement = xmlDoc.CreateElement(CodeCuttingElementName);

      var type = ItemTypeDictionary[CodeCuttingElementName];
      if (type != null)
      {
        Serialize(xmlDoc, patternElement, (DomainObjectBase)Item);
        element.AppendChild(patternElement);
      }
      else
        log(logLevels.Information, SERIALIZE_LOG_MESSAGE, GetType().Name, CodeCuttingElementName, ItemTypeDictionary[CodeCuttingElementName].Name);
      return false;
    }

    /// <summary>
    /// First() throws when element has no non-whitespace child. Selecting the variant before Parse
    /// makes sure Item has the right type to receive the data. This method returns false in every
    /// case.
    /// </summary>
    protected override bool PreParse(XmlElement element)
    {
      var types = ItemTypeDictionary.Keys.ToList();

      var child = element.ChildNodes.Cast<XmlNode>().AsQueryable().First(s => s.NodeType != XmlNodeType.Whitespace);
      if (types.Contains(child.Name))
      {
        var patternElement = element.GetElementsByTagName(child.Name).Item(0) as XmlElement;
        CodeCuttingElementName = child.Name;
        Parse(patternElement, (IDomainObject)Item);
      }
      return false;
    }

    protected override string GetXsdTypeName()
    {
      return "codeCuttingType";
    }
    protected override string GetElementName()
    {
      return "fieldcuttingpattern";
    }

    #region Methods

    /// <summary>
    /// Places the item below this object's path. For example, an XPath "X" with the pattern variant
    /// gives "X/patterncuttingtype".
    /// </summary>
    public void SetItemsXpath()
    {
      (_codeCuttingItem as DomainObjectBase).XPath = String.Format("{0}/{1}", XPath, CodeCuttingElementName);
    }

    #endregion
  }
}
