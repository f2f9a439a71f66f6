using Common.Interfaces.DomainObjects;

namespace DomainObjects.PluginObjects.OutputDataformat
{
  using System.Xml;
  using System.Xml.Schema;
  using BaseInterfaces;
  using Common.Helpers;
  using Common.Interfaces.Job.Base;
  using DomainObjects.Base;

  /// <summary>
  /// Class protocolIndexReferenceType
  /// </summary>
  public class ProtocolIndexReferenceType : DomainObjectBase, IProtocolIndexReferenceType, IReferencable
  {
    #region Constructors
    /// <summary>
    /// Initializes a new instance of the <see cref="ProtocolIndexReferenceType"/> class.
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
    public ProtocolIndexReferenceType(string name, IExtendedXmlDocument doc, XmlSchema schema) : base(name, doc, schema)
    {
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="ProtocolIndexReferenceType"/> class.
    /// </summary>
    /// <param name="doc">
    /// ExtendedXmlDocument which this instance belongs to
    /// </param>
    /// <param name="schema">
    /// schema which is used to verify this instance
    /// </param>
    public ProtocolIndexReferenceType(IExtendedXmlDocument doc, XmlSchema schema) : this(ELEMENT_NAME, doc, schema)
    {
    }
    #endregion

    #region Properties
    private int _refKey;

    /// <summary>
    /// Gets and Sets RefKey property
    /// </summary>
    /// <value>
    /// refKey to referenced object
    /// </value>
    public int RefKey
    {
      get
      {
        return this._refKey;
      }
      set
      {
        // The attribute is removed before it is set, so the element always carries a single
        // paramRefKey that matches _refKey.
        this.RemoveAttribute( "paramRefKey");
        this._refKey = value;
        this.SetAttribute( "paramRefKey", value.ToString());
        this.RaisePropertyChanged( "RefKey");
      }
    }

    /// <summary>
    /// Gets or sets the referenced item.
    /// </summary>
    public IDomainObject ReferencedItem { get; set; }
    #endregion
    #region Methods

    /// <summary>
    /// Determines whether the specified item is compatible.
    /// </summary>
    /// <param name="item">The item.</param>
    /// <returns>
    ///   <c>true</c> if the specified item is compatible; otherwise, <c>false</c>.
    /// </returns>
    public bool IsCompatible( IDomainObjectBase item)
    {
      // Only the item's type is checked; its ParamId plays no part.
      return item is IChannel || item is IFieldbus;
    }

    /// <summary>
    /// Sets the item which will be referenced
    /// </summary>
    /// <param name="referencedItem">
    /// The referenced item.
    /// </param>
    public void SetReferencedItem( IDomainObject referencedItem)
    {
      this.ReferencedItem = referencedItem;

      if ( this.ReferencedItem is IParamId)
      {
        // Writes the field directly, bypassing the RefKey setter, so the paramRefKey attribute is
        // not updated and no RefKey change is raised. A ReferencedItem without IParamId leaves the
        // key unchanged.
        this._refKey = (this.ReferencedItem as IParamId).ParamId;
      }
    }

    /// <summary>
    /// Pre-serialization hook without custom handling
    /// </summary>
    /// <param name="xmlDoc">
    /// The XML Doc Node
    /// </param>
    /// <param name="element">
    /// The stringNode.
    /// </param>
    /// <returns>
    /// Always false
    /// </returns>
    protected override bool PreSerialize( XmlDocument xmlDoc, XmlElement element)
    {
      // No custom XML output; serialization is left entirely to the base class.
      return false;
    }

    protected override bool PreParse( XmlElement element)
    {
      // No custom parsing; parsing is left entirely to the base class.
      return false;
    }

    #region ITreeItems
    /// <summary>
    /// <see cref="DomainObjectBase.GetXsdTypeName"/>
    /// </summary>
    protected override string GetXsdTypeName()
    {
      return "protocolIndexReferenceType";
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
    private const string ELEMENT_NAME = "protocolindexreference";
    #endregion
  }
}
