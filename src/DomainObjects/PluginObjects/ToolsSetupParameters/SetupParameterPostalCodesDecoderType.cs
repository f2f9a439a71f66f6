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
  ///   SetupParameterPostalCodesDecoderType
  /// </summary>
  [DataContract]
  public class SetupParameterPostalCodesDecoderType : SetupParameterBase, ISetupParameterPostalCodesDecoderType
  {
    #region Private data members

    private IEnumerable<ISetupParameterPostalCodesDecoderType> _postalDecoders;
    private int _key;
    private string _name;

    #endregion

    /// <summary>
    ///   Initializes a new instance of the <see cref="SetupParameterPostalCodesDecoderType" /> class.
    /// </summary>
    /// <param name="name"> Item name </param>
    /// <param name="doc"> Document with item's description </param>
    /// <param name="schema"> Item schema </param>
    public SetupParameterPostalCodesDecoderType(string name, IExtendedXmlDocument doc, XmlSchema schema)
      : base(name, doc, schema)
    {
      ((Param<int>)_params["searchingsymbology"]).ValueChanged += SymbologyChanged;
      // The recipe parent uses the full interface name. The filter parent uses the class name with
      // the 'I' trimmed.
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
    /// While _postalDecoders is null (before AddSetupParamenter), symbology changes neither rename
    /// nor renumber.
    /// </summary>
    private void SymbologyChanged(object sender, EventArgs e)
    {
      if (_postalDecoders != null)
      {
        string oldName = ItemName;
        // Both the old and new name groups are renumbered so neither is left with stale or
        // duplicate keys.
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
      // This is a deferred LINQ query over the source sequence. Each numbering reads the
      // sequence's current state.
      _postalDecoders =
        setupParamenter.Where(s => s is ISetupParameterPostalCodesDecoderType).Cast<ISetupParameterPostalCodesDecoderType>();
      // Naming before numbering puts this item in its symbology's group.
      CreateName();
      NumerationItem(parameter.ItemName);
    }

    /// <summary>
    ///   Numerates items by name
    /// </summary>
    /// <param name="name"> Items name </param>
    private void NumerationItem(string name)
    {
      var items = _postalDecoders.Where(s => ((ISetupParameter)s).ItemName == name);
      int i = 0;
      // One item gets key 0, meaning no number. Several are numbered 1..n in order, for example
      // two matching decoders get 1 and 2. No match changes nothing.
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
      _postalDecoders =
       setupParamenter.Where(s => s is ISetupParameterPostalCodesDecoderType).Cast<ISetupParameterPostalCodesDecoderType>();
      // Only the removed item's name group is renumbered.
      NumerationItem(parameter.ItemName);
    }

    private void CreateName()
    {
      // The symbology value is an index into the schema's enumPostalCodesSymbology list, so it
      // must be in range.
      ItemName = ExtendedXmlElement.GetEnumeration("enumPostalCodesSymbology", ((Param)_params["searchingsymbology"]).Schema)[((Param<int>)_params["searchingsymbology"]).Value];
    }
    #endregion

    /// <summary>
    ///   Gets name of xsd item
    /// </summary>
    /// <returns> Item name </returns>
    protected override string GetXsdTypeName()
    {
      return "setupParameterPostalCodesDecoderType";
    }

    /// <summary>
    ///   Get element name
    /// </summary>
    /// <returns> Element name </returns>
    protected override string GetElementName()
    {
      return "setupparameterpostalcodesdecoder";
    }
  }
}
