namespace DomainObjects.PluginObjects.ToolsSetupParameters
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Runtime.Serialization;
  using System.Xml.Schema;
  using Base;
  using Common.Helpers;
  using Common.Interfaces.DomainObjects;

  /// <summary>
  ///   Класс SetupParameter1DDecoderType
  /// </summary>
  [DataContract]
  [KnownType(typeof(SerializableObservableCollection<IRoiType>))]
  public class SetupParameter1DDecoderType : SetupParameterBase, ISetupParameter1DDecoderType
  {
    #region Private data members

    private IEnumerable<ISetupParameter1DDecoderType> _oneDecoders;
    private int _key;
    private string _name;

    #endregion

    /// <summary>
    ///   Initializes a new instance of the <see cref="SetupParameter1DDecoderType" /> class.
    /// </summary>
    /// <param name="name"> Item name </param>
    /// <param name="doc"> Document with item's description </param>
    /// <param name="schema"> Item schema </param>
    public SetupParameter1DDecoderType(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
    {
      ((Param<int>)_params["searchingsymbology"]).ValueChanged += SymbologyChanged;
      // Recipe parents are matched by the full interface name, while the filter parent below is
      // matched by the class name (interface name without the leading 'I'). int.MaxValue cast to
      // uint acts as the allowed count for each parent kind.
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
    /// _oneDecoders stays null until AddSetupParamenter runs, so symbology changes made before then
    /// do not rename or renumber anything.
    /// </summary>
    private void SymbologyChanged(object sender, EventArgs e)
    {
      if (_oneDecoders != null)
      {
        string oldName = ItemName;
        // Both groups are renumbered: the one this item left (old name) and the one it joined (new
        // name). Otherwise the old group keeps a gap or a stale number.
        CreateName();
        NumerationItem(oldName);
        NumerationItem(ItemName);
      }
    }

    #endregion

    #region

    /// <summary>
    ///   Add setup parameter
    /// </summary>
    /// <param name="parameter"> Setup parameter </param>
    /// <param name="setupParamenter"> All Setup parameters </param>
    public override void AddSetupParamenter(SetupParameterBase parameter, IEnumerable<SetupParameterBase> setupParamenter)
    {
      // Where/Cast are deferred, so this holds a live query over the passed sequence. Each later
      // numbering sees that sequence's current contents, not a snapshot.
      _oneDecoders =
        setupParamenter.Where(s => s is ISetupParameter1DDecoderType).Cast<ISetupParameter1DDecoderType>();
      // The name must be built before numbering, so the item is counted in its symbology's group.
      CreateName();
      NumerationItem(parameter.ItemName);
    }

    /// <summary>
    ///   Numerates items by name
    /// </summary>
    /// <param name="name"> Items name </param>
    private void NumerationItem(string name)
    {
      var items = _oneDecoders.Where(s => ((ISetupParameter)s).ItemName == name);
      int i = 0;
      // A lone item gets key 0, meaning it is unnumbered. Two or more get 1..n in enumeration
      // order. For example, three items named after one symbology get 1, 2, 3, and if only one
      // remains it drops back to 0. With no match, nothing is set.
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
      _oneDecoders =
       setupParamenter.Where(s => s is ISetupParameter1DDecoderType).Cast<ISetupParameter1DDecoderType>();
      // Only the removed item's name group is renumbered. Other groups keep their keys.
      NumerationItem(parameter.ItemName);
    }

    private void CreateName()
    {
      // The symbology value indexes the schema's enum1DSymbology list, so it must be a valid
      // position in that list.
      ItemName = ExtendedXmlElement.GetEnumeration("enum1DSymbology", ((Param)_params["searchingsymbology"]).Schema)[((Param<int>)_params["searchingsymbology"]).Value];
    }
    #endregion

    /// <summary>
    ///   Gets name of xsd item
    /// </summary>
    /// <returns> Item name </returns>
    protected override string GetXsdTypeName()
    {
      return "setupParameter1DDecoderType";
    }

    /// <summary>
    ///   Get element name
    /// </summary>
    /// <returns> Element name </returns>
    protected override string GetElementName()
    {
      return "setupparameter1ddecoder";
    }
  }
}
