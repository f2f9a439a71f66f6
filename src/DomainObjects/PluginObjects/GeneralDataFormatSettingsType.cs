namespace DomainObjects.PluginObjects
{
  using System.Xml.Schema;

  using Common.Helpers;
  using Common.Interfaces.DomainObjects;
  using Common.Interfaces.Job;
  using Common.Interfaces.Job.Base;
  using GalaSoft.MvvmLight.Messaging;
  using DomainObjects.Base;

  /// <summary>
  /// Class generaldataformatsettingsType
  /// </summary>
  public class GeneralDataFormatSettingsType : DomainObjectBase, ITreeItem, IGeneralDataFormatSettingsType
  {
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="GeneralDataFormatSettingsType"/> class.
    /// </summary>
    /// <param name="name">
    /// name of instance
    /// </param>
    /// <param name="doc">
    /// ExtendedXmlDocument which this instance belongs to
    /// </param>
    /// <param name="schema">
    /// schema which is used to verify this instance
    /// </param>
    public GeneralDataFormatSettingsType(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="GeneralDataFormatSettingsType"/> class.
    /// </summary>
    /// <param name="doc">
    /// ExtendedXmlDocument which this instance belongs to
    /// </param>
    /// <param name="schema">
    /// schema which is used to verify this instance
    /// </param>
    public GeneralDataFormatSettingsType(IExtendedXmlDocument doc, XmlSchema schema) : this( ELEMENT_NAME, doc, schema)
    {
    }
    #endregion
    #region Properties
    /// <summary>
    /// Gets the ItemName property
    /// </summary>
    public string ItemName
    {
      get
      {
        return "General Settings";
      }
    }

    /// <summary>
    /// Cast from the "customaimidentifiers" param; throws if that entry is missing or holds a
    /// different type.
    /// </summary>
    public ICustomAimIdentifiersType AimIdentifiers
    {
      get
      {
        return (ICustomAimIdentifiersType)this._params["customaimidentifiers"];
      }
    }
    #endregion

    #region Methods
    /// <summary>
    /// Overridden with an empty body, so this type does no extra work after parsing.
    /// </summary>
    protected override void PostParse()
    {
    }

    #region ITreeItems
    /// <summary>
    /// <see cref="DomainObjectBase.GetXsdTypeName"/>
    /// </summary>
    protected override string GetXsdTypeName()
    {
      return "generalDataFormatSettingsType";
    }

    /// <summary>
    /// <see cref="DomainObjectBase.GetElementName"/>
    /// </summary>
    protected override string GetElementName()
    {
      return ELEMENT_NAME;
    }
    #endregion //ITreeItems
    #endregion
    #region Konstanten
    private const string ELEMENT_NAME = "generaldataformatsettings";
    #endregion
  }
}
