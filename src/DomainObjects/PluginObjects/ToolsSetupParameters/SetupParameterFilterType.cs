namespace DomainObjects.PluginObjects.ToolsSetupParameters
{
  using System;
  using System.Collections.Generic;
  using System.Linq;
  using System.Xml.Schema;
  using System.Runtime.Serialization;
  using Base;
  using Common.Helpers;
  using Common.Interfaces.DomainObjects;

  /// <summary>
  ///   Класс SetupParameterFilterType
  /// </summary>
  [DataContract]
  public class SetupParameterFilterType : SetupParameterBase, ISetupParameterFilterType
  {
    #region Private data members

    private IEnumerable<ISetupParameterFilterType> _filtersList;
    private int _key;
    private string _name;

    #endregion

    /// <summary>
    ///   Initializes a new instance of the <see cref="SetupParameterFilterType" /> class.
    /// </summary>
    /// <param name="name"> Item name </param>
    /// <param name="doc"> Document with item's description </param>
    /// <param name="schema"> Item schema </param>
    public SetupParameterFilterType(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
    {
      ((Param<int>)_params["imagefilter"]).ValueChanged += FilterTypeChangedChanged;
      // The recipe is keyed by the interface name and the filter parent by the class name. Filters
      // can therefore nest inside filters.
      SupportedParentItems.Add(typeof(IImageAcquisitionRecipeType).Name, (uint)int.MaxValue);
      SupportedParentItems.Add(typeof(ISetupParameterFilterType).Name.TrimStart('I'), (uint)int.MaxValue);

      // Children are keyed by class name (interface name minus 'I'). A filter may contain further
      // filters and every decoder kind, with no practical count limit.
      SupportedChildItems.Add(typeof(ISetupParameterFilterType).Name.TrimStart('I'), (uint)int.MaxValue);
      SupportedChildItems.Add(typeof(ISetupParameter2DDecoderType).Name.TrimStart('I'), (uint)int.MaxValue);
      SupportedChildItems.Add(typeof(ISetupParameter1DDecoderType).Name.TrimStart('I'), (uint)int.MaxValue);
      SupportedChildItems.Add(typeof(ISetupParameterPostalCodesDecoderType).Name.TrimStart('I'), (uint)int.MaxValue);
      SupportedChildItems.Add(typeof(ISetupParameterVericodeDecoderType).Name.TrimStart('I'), (uint)int.MaxValue);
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
    /// Nothing happens before AddSetupParamenter assigns _filtersList, so filter changes during
    /// setup leave names and keys alone.
    /// </summary>
    private void FilterTypeChangedChanged(object sender, EventArgs e)
    {
      if (_filtersList != null)
      {
        string oldName = ItemName;
        // Both the group the item left and the group it joined are renumbered. A change from one
        // filter to another must update keys on both sides.
        CreateName();
        NumerationItem(oldName);
        NumerationItem(ItemName);
      }
    }

    private void NumerationItem(string name)
    {
      // This is re-evaluated over the live source sequence because _filtersList is a deferred
      // query.
      var items = _filtersList.Where(s => ((ISetupParameter)s).ItemName == name);
      int i = 0;
      // One match gets key 0 (unnumbered). Several matches get 1..n in order, for example three
      // filters of the same kind become 1, 2, 3. Zero matches do nothing.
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
    #endregion

    #region

    /// <summary>
    ///   Add setup parameter
    /// </summary>
    /// <param name="parameter"> Setup parameter </param>
    /// <param name="setupParamenter"> All Setup parameters </param>
    public override void AddSetupParamenter(SetupParameterBase parameter, IEnumerable<SetupParameterBase> setupParamenter)
    {
      // This keeps a deferred query over the passed sequence, not a copy, so later renumbering
      // follows that sequence's changes.
      _filtersList =
        setupParamenter.Where(s => s is ISetupParameterFilterType).Cast<ISetupParameterFilterType>();
      // The name is built before numbering so this filter joins its type's group.
      CreateName();
      NumerationItem(parameter.ItemName);
    }

    /// <summary>
    ///   Remove setup parameter
    /// </summary>
    /// <param name="parameter"> Setup parameter </param>
    /// <param name="setupParamenter"> All Setup parameters </param>
    public override void RemoveSetupParamenter(SetupParameterBase parameter, IEnumerable<SetupParameterBase> setupParamenter)
    {
      _filtersList = setupParamenter.Where(s => s is ISetupParameterFilterType).Cast<ISetupParameterFilterType>();
      // Only the removed filter's name group is renumbered.
      NumerationItem(parameter.ItemName);
    }

    private void CreateName()
    {
      // The imagefilter value indexes the enumImageFilter list from the schema, so it must lie
      // within that list.
      ItemName = ExtendedXmlElement.GetEnumeration("enumImageFilter", ((Param)_params["imagefilter"]).Schema)[((Param<int>)_params["imagefilter"]).Value];
    }
    #endregion

    /// <summary>
    ///   Gets name of xsd item
    /// </summary>
    /// <returns> Item name </returns>
    protected override string GetXsdTypeName()
    {
      return "setupParameterFilterType";
    }

    /// <summary>
    ///   Get element name
    /// </summary>
    /// <returns> Element name </returns>
    protected override string GetElementName()
    {
      return "setupparameterfilter";
    }
  }
}
