namespace DomainObjects.PluginObjects.ToolsSetupParameters
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Xml;
  using System.Xml.Schema;
  using System.Runtime.Serialization;
  using Base;
  using Common.Helpers;
  using Common.Interfaces.DomainObjects;

  /// <summary>
  ///   Класс SetupParameter2DDecoderType
  /// </summary>
  [DataContract]
  public class SetupParameter2DDecoderType : SetupParameterBase, ISetupParameter2DDecoderType
  {
    #region Private data members

    private IEnumerable<ISetupParameter2DDecoderType> _twoDecoders;
    private int _key;
    private string _name;

    #endregion

    /// <summary>
    ///   Initializes a new instance of the <see cref="SetupParameter2DDecoderType" /> class.
    /// </summary>
    /// <param name="name"> Item name </param>
    /// <param name="doc"> Document with item's description </param>
    /// <param name="schema"> Item schema </param>
    public SetupParameter2DDecoderType(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
    {
      ((Param<int>)_params["searchingsymbology"]).ValueChanged += SymbologyChanged;
      // Recipe parents use the full interface name. The filter parent uses the class name with the
      // leading 'I' trimmed.
      SupportedParentItems.Add(typeof(IImageAcquisitionRecipeType).Name, (uint)int.MaxValue);
      SupportedParentItems.Add(typeof(ISetupParameterFilterType).Name.TrimStart('I'), (uint)int.MaxValue);
    }

    #region Properties

    /// <summary>
    ///   Gets or sets item name
    /// </summary>
    public override string ItemName
    {
      get
      {
        return _name;
      }
      set
      {
        _name = value;
        RaisePropertyChanged(() => ItemName);
      }
    }

    /// <summary>
    ///   Gets or sets item key
    /// </summary>
    public override int Key
    {
      get
      {
        return _key;
      }
      set
      {
        _key = value;
        RaisePropertyChanged(() => Key);
      }
    }

    #endregion

    #region Private methods

    /// <summary>
    /// Renaming is skipped until AddSetupParamenter has set _twoDecoders, so changes made while
    /// loading do not trigger numbering.
    /// </summary>
    private void SymbologyChanged(object sender, EventArgs e)
    {
      if (_twoDecoders != null)
      {
        string oldName = ItemName;
        // The old name group is renumbered to close its gap, and the new name group to place this
        // item in it.
        CreateName();
        NumerationItem(oldName);
        NumerationItem(ItemName);
      }
    }
    #endregion

    /// <summary>
    ///   Gets name of xsd item
    /// </summary>
    /// <returns> Item name </returns>
    protected override string GetXsdTypeName()
    {
      return "setupParameter2DDecoderType";
    }

    /// <summary>
    ///   Get element name
    /// </summary>
    /// <returns> Element name </returns>
    protected override string GetElementName()
    {
      return "setupparameter2ddecoder";
    }

    #region

    /// <summary>
    ///   Add setup parameter
    /// </summary>
    /// <param name="parameter"> Setup parameter </param>
    /// <param name="setupParamenter"> All Setup parameters </param>
    public override void AddSetupParamenter(SetupParameterBase parameter, IEnumerable<SetupParameterBase> setupParamenter)
    {
      // This is a deferred LINQ query, not a copy. It is re-evaluated against the source sequence
      // on every numbering pass.
      _twoDecoders =
        setupParamenter.Where(s => s is ISetupParameter2DDecoderType).Cast<ISetupParameter2DDecoderType>();
      // Naming comes first so that this item counts within its symbology's group when numbering.
      CreateName();
      NumerationItem(parameter.ItemName);
    }

    /// <summary>
    ///   Numerates items by name
    /// </summary>
    /// <param name="name"> Items name </param>
    private void NumerationItem(string name)
    {
      var items = _twoDecoders.Where(s => ((ISetupParameter)s).ItemName == name);
      int i = 0;
      // A single item gets key 0, so no suffix. Duplicates are numbered 1..n in sequence order,
      // for example two same-symbology decoders get 1 and 2. An empty match changes nothing.
      if (items.Count() == 1)
      {
        items.First().Key = 0;
        return;
      }

      foreach (var param in items)
      {
        param.Key = ++i;
      }
    }

    /// <summary>
    ///   Remove setup parameter
    /// </summary>
    /// <param name="parameter"> Setup parameter </param>
    /// <param name="setupParamenter"> All Setup parameters </param>
    public override void RemoveSetupParamenter(SetupParameterBase parameter, IEnumerable<SetupParameterBase> setupParamenter)
    {
      _twoDecoders = setupParamenter.Where(s => s is ISetupParameter2DDecoderType).Cast<ISetupParameter2DDecoderType>();
      // Only the group sharing the removed item's name is renumbered.
      NumerationItem(parameter.ItemName);
    }

    private void CreateName()
    {
      // The searchingsymbology value is used as an index into the schema's enum2DSymbology list,
      // so it must be inside that list's range.
      ItemName = ExtendedXmlElement.GetEnumeration("enum2DSymbology", ((Param)_params["searchingsymbology"]).Schema)[((Param<int>)_params["searchingsymbology"]).Value];
    }

    private void SerializeModes(XmlDocument xmlDoc, XmlElement element, string elementName)
    {
      XmlElement paramElement;
      // _params[elementName] must hold a List<Param<int>>. Each entry is written as its own child
      // element named elementName, in list order.
      foreach (Param<int> param in (List<Param<int>>)_params[elementName])
      {
        paramElement = xmlDoc.CreateElement(elementName);
        param.Serialize(xmlDoc, paramElement);
        element.AppendChild(paramElement);
      }
    }
    #endregion
  }
}
