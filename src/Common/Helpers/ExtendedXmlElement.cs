/*
 * Reads annotated XSD schema definitions and turns them into configured domain objects, and also
 * offers small static helpers that read and write attributes and "value" children of plain XML
 * elements. GetParamsDictionary looks up a complex type by name and creates a collection or a
 * single element for each sequence member whose schema type maps to a known item type. It then
 * hands each schema element to GetAttributesValues, which copies occurrence bounds and solverel
 * appinfo settings onto the object, such as min, max, visibility, translation id, reset and
 * re-execution flags. GetAttributes and GetOwnAttributes reach the same copying step by property
 * name, or by element name and type. Unparsable appinfo values make GetAttributesValues throw
 * through ShowParsAttributeError, while missing schema types are only logged through the static
 * Diagnostic, which must be set before any lookup that logs.
 */
namespace Common.Helpers
{
    #region Using directives

    using System.ComponentModel;
    using System.Xml;
    using System.Xml.Schema;
    using System.Collections;
    using BaseInterfaces;
    using System.Collections.Generic;
    using System.Linq;
    using ApplicationDiagnostics;
    using System;
    using DomainObjects;
    using DomainObjects.Base;
    using Common.Enums;

    using BaseInterfaces.Enums;
using System.Globalization;
    using System.Linq.Expressions;

    #endregion Using directives

    /// <summary>
    /// Extends XmlElement class with added functionality.
    /// </summary>
    public class ExtendedXmlElement : XmlElement, INotifyPropertyChanged
    {
        /// <summary>
        /// Marker accepted in several appinfo values in place of a number. For solverel:min it
        /// gives 0, for solverel:max Int32.MaxValue, and for decimalformat and visualtemplate it
        /// leaves the current value untouched; solverel:sel does not accept it.
        /// </summary>
        private const string NOT_DEFINED = "ND";

        /// <summary>
        /// Substrings looked for in a schema type name; a match makes GetParamsDictionary attach
        /// the schema and enum or set metadata to the created object.
        /// </summary>
        private const string ENUM_STRING = "paramEnum";
        private const string PARAM_SET_STRING = "paramSet";

        /// <summary>
        /// Schema given at construction and exposed through BaseSchema; the static schema readers
        /// take their schema as an argument instead of reading this field.
        /// </summary>
        protected XmlSchema _baseSchema;

        #region INotifyPropertyChanged Implementation

        /// <summary>
        /// The attribute targets the compiler-generated delegate field, so subscribed handlers are
        /// left out when the element is binary-serialized.
        /// </summary>
        [field: NonSerialized]
        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Derived classes call this after changing a property so that bound listeners refresh;
        /// nothing happens when no handler is attached.
        /// </summary>
        protected void RaisePropertyChanged( string propertyName )
        {
            // Reading the event into a local first means a handler removed on another thread
            // between the null check and the call cannot cause a null invocation.
            PropertyChangedEventHandler handler = PropertyChanged;
            if ( handler != null )
            {
                handler( this, new PropertyChangedEventArgs( propertyName ) );
            }
        }

        /// <summary>
        /// Raises PropertyChanged for the property the expression reads, as in
        /// RaisePropertyChanged( () => Count ).
        /// </summary>
        protected void RaisePropertyChanged< T >( Expression< Func< T > > propertyExpression )
        {
            // The lambda body must be a plain member access; any other expression shape makes the
            // cast throw InvalidCastException.
            RaisePropertyChanged( ( ( MemberExpression )propertyExpression.Body ).Member.Name );
        }

        #endregion INotifyPropertyChanged Implementation

        #region Ctor

        /// <summary>
        /// The name is passed as both prefix and local name, with an empty namespace; doc must be
        /// an XmlDocument, since it becomes the owner document through the as cast.
        /// </summary>
        protected ExtendedXmlElement( string name, IExtendedXmlDocument doc, XmlSchema schema )
                : base( name, name, string.Empty, doc as XmlDocument )
        {
            _baseSchema = schema;
        }

        #endregion Ctor

        #region Props

        /// <summary>
        /// Shared by all instances; log dereferences Diagnostic.Logger, so this must be assigned
        /// before any schema lookup reaches a logging branch.
        /// </summary>
        public static Diagnostics Diagnostic { get; set; }
        #endregion Props

        #region Methods

        #region XSD-Schema traverse methods

        /// <summary>
        /// Builds a map from each enumeration facet's integer value to a display text, taken from
        /// the solverel:translationid appinfo when present. Returns null when the schema is
        /// unusable or no simple type with a restriction carries this name, and a dictionary,
        /// possibly empty, when the type is found.
        /// </summary>
        public static Dictionary< int, string > GetEnumeration( string enumerationName, XmlSchema baseSchema )
        {
            Dictionary< int, string > retDic = new Dictionary< int, string >();

            bool found = false;
            // A schema with no SchemaTypes is treated like a null schema: it logs and the method
            // returns null.
            if ( baseSchema != null && baseSchema.SchemaTypes != null )
            {
                List< XmlSchemaType > schemaTypes = baseSchema.SchemaTypes.Values.Cast< XmlSchemaType >().ToList();
                // Only the first type with a matching name is considered; if it is a complex type
                // or has no restriction content, the lookup counts as not found.
                XmlSchemaSimpleType type = schemaTypes.FirstOrDefault( type1 => type1.Name == enumerationName ) as XmlSchemaSimpleType;
                if ( type != null && type.Content != null && type.Content.GetType() == typeof( XmlSchemaSimpleTypeRestriction ) )
                {
                    found = true;
                    // Non-enumeration facets of the restriction, such as patterns or lengths, are
                    // filtered out here.
                    var restrictionFacets = ( type.Content as XmlSchemaSimpleTypeRestriction ).Facets.OfType< XmlSchemaEnumerationFacet >();
                    foreach ( XmlSchemaEnumerationFacet facet in restrictionFacets )
                    {
                        // Facet values must be integers in invariant form; a value like "2" gives
                        // key 2, while a non-numeric value throws FormatException and aborts the
                        // whole call. Two facets with the same number make the Add below throw
                        // ArgumentException.
                        int value = int.Parse( facet.Value, System.Globalization.CultureInfo.InvariantCulture );
                        // Three outcomes per facet: a first appinfo item yields the translation
                        // id, any other first annotation item yields the annotation's ToString
                        // text, and no annotation yields the enumeration name followed by the
                        // number.
                        if ( facet.Annotation != null && facet.Annotation.Items.Count > 0 )
                        {
                            // Only the first annotation item is inspected; an appinfo without a
                            // translationid node, or a translationid without a value attribute,
                            // adds no entry for that facet.
                            XmlSchemaAppInfo xmlInfo = facet.Annotation.Items[ 0 ] as XmlSchemaAppInfo;
                            if ( xmlInfo != null )
                            {
                                // Get translationid
                                XmlNode enumAppInfoNode = xmlInfo.Markup.FirstOrDefault( s => s.Name == "solverel:translationid" );
                                // The element's value attribute holds the text stored for this
                                // facet.
                                if ( enumAppInfoNode != null )
                                {
                                    XmlAttribute visibilityAttribute = enumAppInfoNode.Attributes.Cast< XmlAttribute >().ToList().FirstOrDefault( attribute => attribute.Name == "value" );
                                    if ( visibilityAttribute != null )
                                    {
                                        retDic.Add( value, visibilityAttribute.Value );
                                    }
                                }
                            }
                            else
                            {
                                // Here the first annotation item is not appinfo, so the stored
                                // text is the annotation object's ToString result rather than a
                                // translation id.
                                retDic.Add( value, facet.Annotation.ToString() );
                                log( logLevels.Information, "XsdSchemaParser.getNestedSimpleRestrictionValue - Missing Annotation\\document for '{0}' in schema {1}!", enumerationName, baseSchema.SourceUri );
                            }
                        }
                        else
                        {
                            // Without any annotation the text is synthesized, so a type named Mode
                            // with facet 2 maps 2 to "Mode2".
                            retDic.Add( value, enumerationName + value );
                            log( logLevels.Information, "XsdSchemaParser.getNestedSimpleRestrictionValue - Missing Annotation\\document for '{0}' in schema {1}!", enumerationName, baseSchema.SourceUri );
                        }
                    }

                    // Returning here skips the not-found log below, even when no facet produced an
                    // entry.
                    return retDic;
                }
            }
            else
            {
                // Reached for a null schema or one without SchemaTypes; the not-found log below
                // then also fires because found is still false.
                log( logLevels.Information, "XsdSchemaParser.getNestedSimpleRestrictionValue - Invalid passed schema object!" );
            }

            if ( !found )
            {
                log( logLevels.Information, "XsdSchemaParser.getNestedSimpleRestrictionValue - Cannot find the type definition for '{0}'", enumerationName );
            }

            // Null, not an empty dictionary, signals that no usable type was found, so callers
            // must check for it.
            return null;
        }

        /// <summary>
        /// Formats with string.Format and forwards to the shared logger; args must match the
        /// placeholders in format.
        /// </summary>
        private static void log( logLevels level, string format, params object[] args )
        {
            Diagnostic.Logger.log( level, string.Format( format, args ) );
        }

        /// <summary>
        /// Searches the schemas in list order for a complex type of this name and maps the sequence
        /// member paramName to int, bool or string by its schema type name. After logging a miss in
        /// one schema it moves on to the next, and it returns null when no schema produced a type.
        /// </summary>
        private static Type getValueType( List< XmlSchema > requestedSchemas, string complexType, string paramName )
        {
            foreach ( XmlSchema schema in requestedSchemas )
            {
                if ( schema != null && schema.SchemaTypes != null )
                {
                    List< XmlSchemaType > schemaTypes = schema.SchemaTypes.Values.Cast< XmlSchemaType >().ToList();
                    XmlSchemaComplexType complextype = schemaTypes.FirstOrDefault( type => type.Name == complexType ) as XmlSchemaComplexType;
                    // The member list comes from ContentTypeParticle, the compiled content model,
                    // while the count is checked on Particle, the declared one.
                    if ( complextype.ContentTypeParticle.GetType() == typeof( XmlSchemaSequence ) && ( complextype.Particle as XmlSchemaSequence ).Items.Count > 0 )
                    {
                        List< XmlSchemaElement > params4Type = ( complextype.ContentTypeParticle as XmlSchemaSequence ).Items.Cast< XmlSchemaElement >().ToList();
                        XmlSchemaElement paramElement = params4Type.FirstOrDefault( type => type.Name == paramName );
                        if ( paramElement != null )
                        {
                            // Type names beginning with "enum" in any letter case count as int, as
                            // does "xsd:integer".
                            if ( paramElement.SchemaTypeName.Name.StartsWith( "enum" , StringComparison.CurrentCultureIgnoreCase) || paramElement.SchemaTypeName.Name == "xsd:integer" )
                            {
                                return typeof( int );
                            }

                            if ( paramElement.SchemaTypeName.Name == "xsd:boolean" )
                            {
                                return typeof( bool );
                            }

                            if ( paramElement.SchemaTypeName.Name == "xsd:string" || paramElement.SchemaTypeName.Name == "string" )
                            {
                                return typeof( string );
                            }

                            // An element of a type not listed above is logged, and the search
                            // continues with the next schema rather than returning.
                            log( logLevels.Information, "XsdSchemaParser.getValueType - Unexpected schema type {0} for {1}\\{2}!", paramElement.SchemaTypeName.Name, complexType, paramName );
                        }
                        else
                        {
                            log( logLevels.Information, "XsdSchemaParser.getValueType - Cannot find the {1} element for {0}!", complexType, paramName );
                        }
                    }
                    else
                    {
                        log( logLevels.Information, "XsdSchemaParser.getValueType - Cannot find elements for {0}!", complexType );
                    }
                }
            }

            // Null means no schema yielded a known type for this parameter.
            return null;
        }

        /// <summary>
        /// Finds the complex type named containerName and applies GetAttributesValues to every
        /// sequence element named propertyName that has a non-empty annotation, copying its
        /// settings onto childItem. When no such type exists or it has no sequence members, it only
        /// logs.
        /// </summary>
        protected static void GetAttributes( XmlSchema baseSchema, string containerName, string propertyName, IDomainObjectBase childItem )
        {
            XmlSchemaComplexType complextype = null;
            if ( baseSchema != null )
            {
                var schemaTypes = baseSchema.SchemaTypes.Values;
                List< XmlSchemaType > types = schemaTypes.Cast< XmlSchemaType >().ToList();
                var complex = types.FirstOrDefault( type => type.Name == containerName ) as XmlSchemaComplexType;
                List< XmlSchemaType > schemaTypes1 = baseSchema.SchemaTypes.Values.Cast< XmlSchemaType >().ToList();
                complextype = schemaTypes1.FirstOrDefault( type => type.Name == containerName ) as XmlSchemaComplexType;

                // Only sequence content models are read; a type built from a choice or all group
                // takes the logging path below.
                if ( complextype != null && complextype.ContentTypeParticle.GetType() == typeof( XmlSchemaSequence ) && ( complextype.ContentTypeParticle as XmlSchemaSequence ).Items.Count > 0 )
                {
                    XmlSchemaObjectCollection params4Type = ( complextype.ContentTypeParticle as XmlSchemaSequence ).Items;
                    foreach ( XmlSchemaObject param in params4Type )
                    {
                        var p = param as XmlSchemaElement;
                        // Elements without annotation items are skipped, so childItem keeps its
                        // values, including its occurrence bounds.
                        if ( p != null && p.Annotation != null && p.Annotation.Items.Count > 0 && p.Name == propertyName )
                        {
                            GetAttributesValues( p, childItem );
                        }
                    }
                }
            }

            // Repeats the lookup's conditions so that a null schema, an unknown type and an empty
            // or non-sequence content model are all logged the same way.
            if ( complextype == null || complextype.ContentTypeParticle.GetType() != typeof( XmlSchemaSequence ) || ( complextype.ContentTypeParticle as XmlSchemaSequence ).Items.Count <= 0 )
            {
                log( logLevels.Information, "XsdSchemaParser.getDefaults - Cannot find elements for {0}!", containerName );
            }
        }

        /// <summary>
        /// Copies one schema element's occurrence bounds and solverel appinfo settings onto
        /// childItem, which must be a collection, a Param or a DomainObjectBase. Each appinfo node
        /// is looked up by name and applied only when present. A value that cannot be parsed makes
        /// ShowParsAttributeError throw, so settings handled before the failing one are already
        /// applied when the exception leaves.
        /// </summary>
        private static void GetAttributesValues( XmlSchemaElement p, object childItem )
        {
            // The type tests run in this order and the first match wins, so an object matching
            // several kinds only gets the members of the first one.
            if ( childItem is ISerializableObservableCollectionExtended )
            {
                ( childItem as ISerializableObservableCollectionExtended ).MinOccursSetter = p.MinOccurs;
                ( childItem as ISerializableObservableCollectionExtended ).MaxOccursSetter = p.MaxOccurs == Decimal.MaxValue ? Int32.MaxValue : p.MaxOccurs;
            }
            else if ( childItem is Param )
            {
                ( childItem as Param ).MinOccurs = p.MinOccurs;
                ( childItem as Param ).MaxOccurs = p.MaxOccurs == Decimal.MaxValue ? Int32.MaxValue : p.MaxOccurs;
            }
            else if ( childItem is DomainObjectBase )
            {
                ( childItem as DomainObjectBase ).MinOccurs = p.MinOccurs;
                ( childItem as DomainObjectBase ).MaxOccurs = p.MaxOccurs == Decimal.MaxValue ? Int32.MaxValue : p.MaxOccurs;
            }
            else
            {
                // Any other kind of object is rejected before anything else is read.
                throw new NotImplementedException();
            }

            // Without an annotation only the occurrence bounds are set.
            if ( p.Annotation == null )
            {
                return;
            }

            // Only the first annotation item is read, so the annotation must have at least one
            // item; when it is not appinfo, all solverel settings below are skipped.
            XmlSchemaAppInfo xmlInfo = p.Annotation.Items[ 0 ] as XmlSchemaAppInfo;
            if ( xmlInfo != null )
            {
                // solverel:min carries a numeric lower bound in its value attribute and per-user
                // minimum occurrences in solverel:user children.
                XmlNode enumAppInfoNode = xmlInfo.Markup.FirstOrDefault( s => s.Name == "solverel:min" );
                if ( enumAppInfoNode != null )
                {
                    XmlAttribute visibilityAttribute = enumAppInfoNode.Attributes.Cast< XmlAttribute >().ToList().FirstOrDefault( attribute => attribute.Name == "value" );
                    if ( visibilityAttribute != null )
                    {
                        if ( childItem is Param )
                        {
                            double minVal;

                            // Parsing uses invariant culture with NumberStyles.Number, so "0.5"
                            // gives 0.5 and "-3" gives -3 whatever the machine's locale.
                            if ( double.TryParse( visibilityAttribute.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out minVal ) )
                            {
                                ( childItem as Param ).MinValue = minVal;
                                ( childItem as Param ).DefaultMinValue = minVal;
                            }
                            else
                            {
                                // Any text other than "ND" throws here, so the DefaultMinValue
                                // assignment below only runs for "ND": both minimums become 0.
                                if ( visibilityAttribute.Value != NOT_DEFINED )
                                {
                                    ShowParsAttributeError( p.Name, "solverel:min" );
                                }
                                else
                                {
                                    ( childItem as Param ).MinValue = 0;
                                }

                                ( childItem as Param ).DefaultMinValue = 0;
                            }
                        }

                        // Collections take the bound both through a public MinValue property found
                        // by reflection and through MinValueSetter; the reflection step throws if
                        // the runtime type has no such property.
                        if ( childItem is ISerializableObservableCollectionExtended )
                        {
                            double doubleValue;
                            if ( double.TryParse( visibilityAttribute.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out doubleValue ) )
                            {
                                // A number is required here; "ND" falls to the last branch and
                                // sets MinValueSetter to 0 without touching MinValue.
                                Type type = childItem.GetType();
                                var prop = type.GetProperty( "MinValue" );
                                prop.SetValue( childItem, doubleValue, null );
                                ( childItem as ISerializableObservableCollectionExtended ).MinValueSetter = doubleValue;
                            }
                            else if ( visibilityAttribute.Value != NOT_DEFINED )
                            {
                                ShowParsAttributeError( p.Name, "solverel:min" );
                            }
                            else
                            {
                                ( childItem as ISerializableObservableCollectionExtended ).MinValueSetter = 0;
                            }
                        }
                    }

                    // IUserVisibilityItem
                    var userVisibilityItem = childItem as IUserVisibilityItem;
                    // Per-user minimums are read from the solverel:user children of solverel:min even when
                    // solverel:min has no value attribute.
                    if ( enumAppInfoNode.Attributes != null && userVisibilityItem != null )
                    {
                        // Each child is expected as solverel:user with a class attribute naming a
                        // UserClassTypesEnum member and a value attribute holding the count; other
                        // children are ignored.
                        foreach ( XmlNode childNode in enumAppInfoNode.ChildNodes )
                        {
                            if ( childNode.Name == "solverel:user" && childNode.Attributes != null && childNode.Attributes[ "class" ] != null && childNode.Attributes[ "value" ] != null )
                            {
                                XmlAttribute valueAttribute = childNode.Attributes[ "value" ];
                                UserClassTypesEnum userClassType;
                                // The class name must match an enum member exactly, since this
                                // TryParse is case-sensitive; a class already in UserMinOccurs is
                                // skipped, so the first entry for each class wins and repeated
                                // calls keep the earlier value.
                                if ( Enum.TryParse( childNode.Attributes[ "class" ].Value, out userClassType ) && valueAttribute != null && childItem is IUserVisibilityItem && !( childItem as IUserVisibilityItem ).UserMinOccurs.ContainsKey( userClassType ) )
                                {
                                    int val;

                                    // Counts are parsed with the current culture; a non-integer
                                    // value throws through ShowParsAttributeError.
                                    if ( int.TryParse( valueAttribute.Value, out val ) )
                                    {
                                        userVisibilityItem.UserMinOccurs.Add( userClassType, val );
                                    }
                                    else
                                    {
                                        ShowParsAttributeError( p.Name, "user min" );
                                    }
                                }
                            }
                        }
                    }
                }

                // The translation id is stored as raw text; the same type order decides which
                // member receives it, and an object of another kind throws.
                enumAppInfoNode = xmlInfo.Markup.FirstOrDefault( s => s.Name == "solverel:translationid" );
                if ( enumAppInfoNode != null )
                {
                    XmlAttribute visibilityAttribute = enumAppInfoNode.Attributes.Cast< XmlAttribute >().ToList().FirstOrDefault( attribute => attribute.Name == "value" );
                    if ( visibilityAttribute != null )
                    {
                        // Collections get the id through TranslationIdSetter, Params through
                        // TranslationId and other domain objects through DomainObjectBase.
                        if ( childItem is ISerializableObservableCollectionExtended )
                        {
                            ( childItem as ISerializableObservableCollectionExtended ).TranslationIdSetter = visibilityAttribute.Value;
                        }
                        else if ( childItem is Param )
                        {
                            ( childItem as Param ).TranslationId = visibilityAttribute.Value;
                        }
                        else if ( childItem is DomainObjectBase )
                        {
                            ( childItem as DomainObjectBase ).TranslationId = visibilityAttribute.Value;
                        }
                        else
                        {
                            throw new NotImplementedException();
                        }
                    }
                }

                // The help link is copied as raw text. Unlike the other settings, an object
                // matching none of the three kinds below is silently left unchanged.
                enumAppInfoNode = xmlInfo.Markup.FirstOrDefault( s => s.Name == "solverel:helplink" );

                if ( enumAppInfoNode != null )
                {
                    XmlAttribute visibilityAttribute = enumAppInfoNode.Attributes.Cast< XmlAttribute >().ToList().FirstOrDefault( attribute => attribute.Name == "value" );
                    if ( visibilityAttribute != null )
                    {
                        // An IDomainObject is cast to DomainObjectBase here, so it must derive
                        // from that class.
                        if ( childItem is Param )
                        {
                            ( childItem as Param ).HelpLink = visibilityAttribute.Value;
                        }
                        else if ( childItem is Common.Interfaces.DomainObjects.IDomainObject )
                        {
                            ( childItem as DomainObjectBase ).HelpLink = visibilityAttribute.Value;
                        }
                        else if ( childItem is ISerializableObservableCollection )
                        {
                            ( childItem as ISerializableObservableCollectionExtended ).HelpLinkSetter = visibilityAttribute.Value;
                        }
                    }
                }

                // solverel:max mirrors solverel:min, with "ND" meaning no upper bound and per-user
                // maximum occurrences read from solverel:user children.
                enumAppInfoNode = xmlInfo.Markup.FirstOrDefault( s => s.Name == "solverel:max" );
                if ( enumAppInfoNode != null )
                {
                    XmlAttribute visibilityAttribute = enumAppInfoNode.Attributes.Cast< XmlAttribute >().ToList().FirstOrDefault( attribute => attribute.Name == "value" );
                    if ( visibilityAttribute != null )
                    {
                        if ( childItem is Param )
                        {
                            double maxValue;
                            // Invariant parsing as for the minimum, so "10.5" gives a MaxValue and
                            // DefaultMaxValue of 10.5.
                            if ( double.TryParse( visibilityAttribute.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out maxValue ) )
                            {
                                ( childItem as Param ).MaxValue = maxValue;
                                ( childItem as Param ).DefaultMaxValue = maxValue;
                            }
                            else
                            {
                                // For solverel:max, "ND" means unbounded, so MaxValue and
                                // DefaultMaxValue become Int32.MaxValue.
                                if ( visibilityAttribute.Value != NOT_DEFINED )
                                {
                                    ShowParsAttributeError( p.Name, "solverel:max" );
                                }
                                else
                                {
                                    ( childItem as Param ).MaxValue = Int32.MaxValue;
                                }

                                ( childItem as Param ).DefaultMaxValue = Int32.MaxValue;
                            }
                        }

                        // A collection takes solverel:max only through MaxValueSetter, with "ND" mapped
                        // to Int32.MaxValue.
                        if ( childItem is ISerializableObservableCollectionExtended )
                        {
                            double doubleValue;
                            if ( double.TryParse( visibilityAttribute.Value, NumberStyles.Number, CultureInfo.InvariantCulture, out doubleValue ) )
                            {
                                ( childItem as ISerializableObservableCollectionExtended ).MaxValueSetter = doubleValue;
                            }
                            else if ( visibilityAttribute.Value != NOT_DEFINED )
                            {
                                ShowParsAttributeError( p.Name, "solverel:max" );
                            }
                            else
                            {
                                ( childItem as ISerializableObservableCollectionExtended ).MaxValueSetter = Int32.MaxValue;
                            }
                        }
                    }

                    // IUserVisibilityItem
                    var userVisibilityItem = childItem as IUserVisibilityItem;
                    if ( enumAppInfoNode.Attributes != null && userVisibilityItem != null )
                    {
                        // Same rules as the per-user minimums: exact class names, first entry per
                        // class wins, integer counts, and any bad count throws.
                        foreach ( XmlNode childNode in enumAppInfoNode.ChildNodes )
                        {
                            if ( childNode.Name == "solverel:user" && childNode.Attributes != null && childNode.Attributes[ "class" ] != null && childNode.Attributes[ "value" ] != null )
                            {
                                XmlAttribute valueAttribute = childNode.Attributes[ "value" ];
                                UserClassTypesEnum userClassType;
                                // Entries go into UserMaxOccurs, separate from UserMinOccurs, so
                                // one class can carry both a minimum and a maximum.
                                if ( Enum.TryParse( childNode.Attributes[ "class" ].Value, out userClassType ) && valueAttribute != null && childItem is IUserVisibilityItem && !( childItem as IUserVisibilityItem ).UserMaxOccurs.ContainsKey( userClassType ) )
                                {
                                    int val;

                                    if ( int.TryParse( valueAttribute.Value, out val ) )
                                    {
                                        userVisibilityItem.UserMaxOccurs.Add( userClassType, val );
                                    }
                                    else
                                    {
                                        ShowParsAttributeError( p.Name, "user max" );
                                    }
                                }
                            }
                        }
                    }
                }

                // Step button numbers come as one semicolon-separated list in the value attribute.
                enumAppInfoNode = xmlInfo.Markup.FirstOrDefault( s => s.Name == "solverel:stepbutton" );
                if ( enumAppInfoNode != null )
                {
                    XmlAttribute nodeValueAttribute = enumAppInfoNode.Attributes.Cast< XmlAttribute >().ToList().FirstOrDefault( attribute => attribute.Name == "value" );
                    if ( nodeValueAttribute != null )
                    {
                        int val;
                        // Each part that is not an integer becomes 0, so "1;x;3" gives [1, 0, 3]
                        // and an empty value gives [0].
                        var stepButtonNumberValues = nodeValueAttribute.Value.Split( ';' );

                        // Only domain objects and collections take this list; a Param that is
                        // neither keeps its step buttons unchanged.
                        if ( childItem is DomainObjectBase )
                        {
                            ( childItem as DomainObjectBase ).StepButtonNumber = stepButtonNumberValues.Select( buttonNumber => int.TryParse( buttonNumber, out val ) ? val : 0 ).ToList();
                        }
                        else if ( childItem is ISerializableObservableCollectionExtended )
                        {
                            ( childItem as ISerializableObservableCollectionExtended ).StepButtonNumberSetter = stepButtonNumberValues.Select( buttonNumber => int.TryParse( buttonNumber, out val ) ? val : 0 ).ToList();
                        }
                    }
                }

                // solverel:visible gives a default visibility in its defaultValue attribute and
                // per-user visibility in solverel:user children; the children are read even when
                // defaultValue is absent.
                enumAppInfoNode = xmlInfo.Markup.FirstOrDefault( s => s.Name == "solverel:visible" );
                if ( enumAppInfoNode != null && enumAppInfoNode.Attributes != null )
                {
                    XmlAttribute visibilityAttribute = enumAppInfoNode.Attributes.Cast< XmlAttribute >().ToList().FirstOrDefault( attribute => attribute.Name == "defaultValue" );
                    if ( visibilityAttribute != null )
                    {
                        VisibilityState state;

                        // Spaces become underscores and "_V" becomes "_v" before the
                        // case-sensitive parse, so "Not Visible" is looked up as "Not_visible";
                        // the parse only succeeds if VisibilityState has a member of exactly that
                        // name, and a failure throws.
                        if ( Enum.TryParse( visibilityAttribute.Value.Replace( ' ', '_' ).Replace( "_V", "_v" ), out state ) )
                        {
                            if ( childItem is Param )
                            {
                                ( childItem as Param ).VisibilityState = state;
                                ( childItem as Param ).DefaultVisibility = state;
                            }
                            else if ( childItem is Common.Interfaces.DomainObjects.IDomainObject )
                            {
                                ( childItem as DomainObjectBase ).VisibilityState = state;
                                ( childItem as DomainObjectBase ).DefaultVisibility = state;
                            }

                            else if ( childItem is ISerializableObservableCollectionExtended )
                            {
                                ( childItem as ISerializableObservableCollectionExtended ).DefaultVisibilitySetter = state;
                            }
                            else
                            {
                                throw new NotImplementedException();
                            }
                        }
                        else
                        {
                            ShowParsAttributeError( p.Name, "solverel:visible" );
                        }
                    }

                    // Per-user visibility follows the same rules as the per-user bounds; objects
                    // that are not IUserVisibilityItem skip every child.
                    foreach ( XmlNode childNode in enumAppInfoNode.ChildNodes )
                    {
                        if ( childNode.Name == "solverel:user" && childNode.Attributes != null && childNode.Attributes[ "class" ] != null && childNode.Attributes[ "value" ] != null )
                        {
                            XmlAttribute valueAttribute = childNode.Attributes[ "value" ];
                            UserClassTypesEnum userClassType;
                            // The first visibility listed for a user class wins, and a class that
                            // is already present keeps its value.
                            if ( Enum.TryParse( childNode.Attributes[ "class" ].Value, out userClassType ) && valueAttribute != null && childItem is IUserVisibilityItem && !( childItem as IUserVisibilityItem ).UserVisibility.ContainsKey( userClassType ) )
                            {
                                VisibilityState state;

                                // The value text goes through the same space and "_V" rewriting as
                                // the default visibility, and the case-sensitive parse throws on
                                // failure.
                                if ( Enum.TryParse( valueAttribute.Value.Replace( ' ', '_' ).Replace( "_V", "_v" ), false, out state ) )
                                {
                                    ( childItem as IUserVisibilityItem ).UserVisibility.Add( userClassType, state );
                                }
                                else
                                {
                                    ShowParsAttributeError( p.Name, "solverel:visible" );
                                }
                            }
                        }
                    }
                }

                // DEFAULT Common.Enums.NeedAcquireImageEnum
                var serializableObservableCollectionExtended = childItem as ISerializableObservableCollectionExtended;
                // For collections, a missing solverel:needreexecution node or a value that does not
                // parse means Require_a. A node without a value attribute leaves the setting as it
                // was.
                if ( serializableObservableCollectionExtended != null )
                {
                    // For collections both fallbacks, a missing node and a value that does not
                    // parse, assign NeedAcquireImageEnum.Enabled.
                    enumAppInfoNode = xmlInfo.Markup.FirstOrDefault( s => s.Name == "solverel:needreexecution" );
                    if ( enumAppInfoNode != null )
                    {
                        XmlAttribute visibilityAttribute = enumAppInfoNode.Attributes.Cast< XmlAttribute >().ToList().FirstOrDefault( attribute => attribute.Name == "value" );
                        if ( visibilityAttribute != null )
                        {
                            // Spaces become underscores and "_A" becomes "_a" before an exact,
                            // case-sensitive enum parse.
                            string val = visibilityAttribute.Value.Replace( ' ', '_' ).Replace( "_A", "_a" );
                            Common.Enums.NeedAcquireImageEnum state;
                            // A value that does not parse is not reported as an error here and
                            // falls back to Enabled.
                            if ( Enum.TryParse( val, false, out state ) )
                            {
                                serializableObservableCollectionExtended.NeedAcquireImageSetter = state;
                            }
                            else
                            {
                                serializableObservableCollectionExtended.NeedAcquireImageSetter = Common.Enums.NeedAcquireImageEnum.Enabled;
                            }
                        }
                    }
                    else
                    {
                        serializableObservableCollectionExtended.NeedAcquireImageSetter = Common.Enums.NeedAcquireImageEnum.Enabled;
                    }

                    // Without a solverel:needGetResult node or value attribute, the collection's
                    // setting stays as it was.
                    enumAppInfoNode = xmlInfo.Markup.FirstOrDefault( s => s.Name == "solverel:needGetResult" );
                    if ( enumAppInfoNode != null )
                    {
                        XmlAttribute visibilityAttribute = enumAppInfoNode.Attributes.Cast< XmlAttribute >().ToList().FirstOrDefault( attribute => attribute.Name == "value" );
                        if ( visibilityAttribute != null )
                        {
                             // Only the exact text "Enabled" yields Yes; "Disabled" and any other
                             // text yield No.
                             switch ( visibilityAttribute.Value )
                            {
                                case "Disabled":
                                     serializableObservableCollectionExtended.NeedGetResultSetter = NeedGetResultEnum.No;
                                    break;
                                case "Enabled":
                                     serializableObservableCollectionExtended.NeedGetResultSetter = NeedGetResultEnum.Yes;
                                    break;
                                default:
                                     serializableObservableCollectionExtended.NeedGetResultSetter = NeedGetResultEnum.No;
                                    break;
                            }
                        }
                    }
                }

                // Everything from here on applies only to Param objects.
                var param = childItem as Param;
                if ( param != null )
                {
                    // The default value is stored as raw text and is not checked against the
                    // parameter's type.
                    enumAppInfoNode = xmlInfo.Markup.FirstOrDefault( appInfoNode => appInfoNode.Name == "solverel:default" );
                    if ( enumAppInfoNode != null )
                    {
                        XmlAttribute valueAttribute = enumAppInfoNode.Attributes.Cast< XmlAttribute >().ToList().FirstOrDefault( attribute => attribute.Name == "value" );
                        if ( valueAttribute != null )
                        {
                            param.DefaultValue = valueAttribute.Value;
                        }
                    }

                    // solverel:decimalformat must be an integer in the current culture; "ND"
                    // leaves DecimalFormat unchanged and any other text throws.
                    enumAppInfoNode = xmlInfo.Markup.FirstOrDefault( s => s.Name == "solverel:decimalformat" );
                    if ( enumAppInfoNode != null )
                    {
                        XmlAttribute valueAttribute = enumAppInfoNode.Attributes.Cast< XmlAttribute >().ToList().FirstOrDefault( attribute => attribute.Name == "value" );
                        if ( valueAttribute != null )
                        {
                            int decimalFormat;
                            // The parsed number is stored as is; a negative integer such as "-1"
                            // is also accepted.
                            if ( int.TryParse( valueAttribute.Value, out decimalFormat ) )
                            {
                                param.DecimalFormat = decimalFormat;
                            }
                            else if ( valueAttribute.Value != NOT_DEFINED )
                            {
                                ShowParsAttributeError( p.Name, "solverel:decimalformat" );
                            }
                        }
                    }

                    // Visual template numbers follow the same rules as the decimal format:
                    // integer, "ND" for unchanged, otherwise an exception.
                    enumAppInfoNode = xmlInfo.Markup.FirstOrDefault( s => s.Name == "solverel:visualtemplate" );
                    if ( enumAppInfoNode != null && enumAppInfoNode.Attributes != null )
                    {
                        XmlAttribute valueAttribute = enumAppInfoNode.Attributes.Cast< XmlAttribute >().ToList().FirstOrDefault( attribute => attribute.Name == "value" );
                        if ( valueAttribute != null )
                        {
                            int visualTemplate;
                            if ( int.TryParse( valueAttribute.Value, out visualTemplate ) )
                            {
                                param.VisualTemplate = visualTemplate;
                            }
                            else if ( valueAttribute.Value != NOT_DEFINED )
                            {
                                ShowParsAttributeError( p.Name, "solverel:visualtemplate" );
                            }
                        }
                    }

                    // Reset requirements accept both named and boolean spellings, compared
                    // case-sensitively.
                    enumAppInfoNode = xmlInfo.Markup.FirstOrDefault( s => s.Name == "solverel:needreset" );
                    if ( enumAppInfoNode != null && enumAppInfoNode.Attributes != null )
                    {
                        XmlAttribute valueAttribute = enumAppInfoNode.Attributes.Cast< XmlAttribute >().ToList().FirstOrDefault( attribute => attribute.Name == "value" );
                        if ( valueAttribute != null )
                        {
                            // "false" maps to Gui and "true" to Device, so the older boolean form
                            // still gives one of the named levels; any other text, including
                            // "False", throws.
                            switch ( valueAttribute.Value )
                            {
                                case "Gui":
                                case "false":
                                    param.NeedReset = NeedResetEnum.Gui;
                                    break;
                                case "Device":
                                case "true":
                                    param.NeedReset = NeedResetEnum.Device;
                                    break;
                                case "No":
                                    param.NeedReset = NeedResetEnum.No;
                                    break;
                                default:
                                    ShowParsAttributeError( p.Name, "solverel:needreset" );
                                    break;
                            }
                        }
                    }

                    // An explicit solverel:adjustshortcut takes precedence. Without a value attribute
                    // it clears the shortcut to null.
                    enumAppInfoNode = xmlInfo.Markup.FirstOrDefault( s => s.Name == "solverel:adjustshortcut" );
                    // A node with a value attribute stores that text, even an empty one.
                    if ( enumAppInfoNode != null )
                    {
                        XmlAttribute valueAttribute = enumAppInfoNode.Attributes.Cast< XmlAttribute >().ToList().FirstOrDefault( attribute => attribute.Name == "value" );
                        if ( valueAttribute != null )
                        {
                            param.AdjustShortcut = valueAttribute.Value;
                        }
                        else
                        {
                            param.AdjustShortcut = null;
                        }
                    }
                    else
                    {
                        // Without solverel:adjustshortcut the shortcut is always reassigned: empty
                        // string when the parameter is runtime-configurable as Adjustable,
                        // otherwise null.
                        string adjustShortcut = null;
                        // A missing node, a missing value attribute, an unparsable value or a
                        // member other than Adjustable all leave adjustShortcut null.
                        enumAppInfoNode = xmlInfo.Markup.FirstOrDefault( s => s.Name == "solverel:runtimeconfigurable" );
                        if ( enumAppInfoNode != null )
                        {
                            XmlAttribute valueAttribute = enumAppInfoNode.Attributes.Cast< XmlAttribute >().ToList().FirstOrDefault( attribute => attribute.Name == "value" );
                            if ( valueAttribute != null )
                            {
                                string adjustability = valueAttribute.Value.Replace( ' ', '_' ).Replace( "_A", "_a" );
                                AdjustabilityTypes adjustabilityType;
                                // The value goes through the same space and "_A" rewriting as the
                                // re-execution flag before an exact parse.
                                if ( Enum.TryParse( adjustability, false, out adjustabilityType ) && adjustabilityType == AdjustabilityTypes.Adjustable )
                                {
                                    adjustShortcut = string.Empty;
                                }
                            }
                        }

                        // This overwrites any shortcut set earlier, so calling this method again
                        // on the same Param resets the shortcut from the schema.
                        param.AdjustShortcut = adjustShortcut;
                    }

                    // Same re-execution handling as for collections: a missing node or an
                    // unparsable value gives Enabled, and a node without a value attribute leaves
                    // the flag unchanged.
                    enumAppInfoNode = xmlInfo.Markup.FirstOrDefault( s => s.Name == "solverel:needreexecution" );
                    if ( enumAppInfoNode != null )
                    {
                        XmlAttribute valueAttribute = enumAppInfoNode.Attributes.Cast< XmlAttribute >().ToList().FirstOrDefault( attribute => attribute.Name == "value" );
                        if ( valueAttribute != null )
                        {
                            string val = valueAttribute.Value.Replace( ' ', '_' ).Replace( "_A", "_a" );
                            Common.Enums.NeedAcquireImageEnum state;
                            if ( Enum.TryParse( val, false, out state ) )
                            {
                                param.NeedAcquireImage = state;
                            }
                            else
                            {
                                param.NeedAcquireImage = Common.Enums.NeedAcquireImageEnum.Enabled;
                            }
                        }
                    }
                    else
                    {
                        param.NeedAcquireImage = Common.Enums.NeedAcquireImageEnum.Enabled;
                    }

                    // Same mapping as for collections: "Enabled" gives Yes, anything else No, and
                    // a missing node leaves the value unchanged.
                    enumAppInfoNode = xmlInfo.Markup.FirstOrDefault( s => s.Name == "solverel:needGetResult" );
                    if ( enumAppInfoNode != null )
                    {
                        XmlAttribute valueAttribute = enumAppInfoNode.Attributes.Cast< XmlAttribute >().ToList().FirstOrDefault( attribute => attribute.Name == "value" );
                        if ( valueAttribute != null )
                        {
                            switch ( valueAttribute.Value )
                            {
                                case "Disabled":
                                    param.NeedGetResult = NeedGetResultEnum.No;
                                    break;
                                case "Enabled":
                                    param.NeedGetResult = NeedGetResultEnum.Yes;
                                    break;
                                default:
                                    param.NeedGetResult = NeedGetResultEnum.No;
                                    break;
                            }
                        }
                    }

                    // Cross-condition rules are parsed from the same appinfo only when the
                    // parameter already has a RuleSet.
                    var paramItem = childItem as Common.Interfaces.DomainObjects.IParam;
                    if ( paramItem != null && paramItem.RuleSet != null )
                    {
                        GeneralRulesManager.CrossConditionRulesParser.ParseRules( xmlInfo, paramItem );
                    }

                    // Reached only inside the Param branch, so set-specific settings apply only to
                    // a ParamSet that is also a Param.
                    var paramSet = childItem as ParamSet;
                    if ( paramSet != null )
                    {
                        // solverel:sel gives how many entries of the set may be selected.
                        enumAppInfoNode = xmlInfo.Markup.FirstOrDefault( s => s.Name == "solverel:sel" );
                        if ( enumAppInfoNode != null )
                        {
                            XmlAttribute visibilityAttribute = enumAppInfoNode.Attributes.Cast< XmlAttribute >().ToList().FirstOrDefault( attribute => attribute.Name == "value" );
                            if ( visibilityAttribute != null)
                            {
                                int maxSelectCount;

                                // solverel:sel must be an integer. "ND" is not accepted here and
                                // throws.
                                if ( int.TryParse( visibilityAttribute.Value, out maxSelectCount ) )
                                {
                                    // The parsed integer is stored as is; "0" or a negative number
                                    // is accepted.
                                    paramSet.MaxSelectCount = maxSelectCount;
                                }
                                else
                                {
                                    ShowParsAttributeError( p.Name, "solverel:sel" );
                                }
                            }
                        }
                        else
                        {
                            // Without solverel:sel, the limit is the number of items in Set at the
                            // moment this runs, so 4 items give MaxSelectCount 4. Items added to
                            // the set later do not raise it.
                            paramSet.MaxSelectCount = paramSet.Set.Count();
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Every parse failure above ends here, and it never returns: it always throws a plain
        /// Exception naming the appinfo setting and the schema element.
        /// </summary>
        private static void ShowParsAttributeError( string nodeName, string attribute )
        {
            string msg = string.Format( "Can't parse attribute '{0}' in '{1}' node ", attribute, nodeName );
            // Because this throws instead of logging, one bad appinfo value stops loading of the
            // whole element and leaves earlier settings applied.
            throw new Exception( msg );
        }

        /// <summary>
        /// Searches every complex type's sequence for an element whose name contains elementName
        /// and whose type is typeName, or for a choice branch with that type, and applies
        /// GetAttributesValues to the first one found. Only annotated elements qualify, and when
        /// nothing matches childItem is left unchanged without logging.
        /// </summary>
        protected static void GetOwnAttributes( XmlSchema baseSchema, string elementName, string typeName, IDomainObjectBase childItem )
        {
            if ( baseSchema != null )
            {
                // Types are visited in the order the schema's type table returns them, and the
                // search stops at the first hit across all types.
                List< XmlSchemaType > schemaTypes = baseSchema.SchemaTypes.Values.Cast< XmlSchemaType >().ToList();
                foreach ( XmlSchemaType schemaType in schemaTypes )
                {
                    var complextype = schemaType as XmlSchemaComplexType;
                    if ( complextype != null && complextype.ContentTypeParticle is XmlSchemaSequence && ( complextype.ContentTypeParticle as XmlSchemaSequence ).Items.Count > 0 )
                    {
                        foreach ( XmlSchemaObject schemaObject in ( complextype.ContentTypeParticle as XmlSchemaSequence ).Items )
                        {
                            var element = schemaObject as XmlSchemaElement;
                            // The name test is a case-sensitive substring match, so elementName
                            // "gain" also matches an element named "gainMode" of the same type.
                            if ( element != null && element.Name.Contains( elementName ) && element.SchemaTypeName.Name == typeName && element.Annotation != null && element.Annotation.Items.Count > 0 )
                            {
                                GetAttributesValues( element, childItem );
                                return;
                            }

                            // Choice branches are compared by type name only; their element names
                            // are not checked against elementName.
                            var schemaChoice = schemaObject as XmlSchemaChoice;
                            if ( schemaChoice != null )
                            {
                                foreach ( XmlSchemaObject choice in schemaChoice.Items )
                                {
                                    var element2 = choice as XmlSchemaElement;
                                    // An unannotated branch is skipped, and the search moves on to
                                    // later branches and types.
                                    if ( element2 != null && element2.SchemaTypeName.Name == typeName && element2.Annotation != null && element2.Annotation.Items.Count > 0 )
                                    {
                                        GetAttributesValues( element2, childItem );
                                        return;
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Builds one entry per sequence member of the complex type containerName, keyed by element
        /// name, holding either a collection or a single element created through document. Single
        /// elements are appended to parentElement, so both must be non-null whenever such members
        /// exist. An empty containerName, a null schema, an unknown type or a non-sequence content
        /// model all give an empty dictionary.
        /// </summary>
        protected static Dictionary< string, object > GetParamsDictionary( XmlSchema baseSchema, List< Type > collectionTypes, string containerName, IExtendedXmlDocument document = null, ExtendedXmlElement parentElement = null )
        {
            // An empty name returns early before any schema lookup; a null name falls through to
            // the lookup and matches nothing.
            if ( containerName == string.Empty )
            {
                return new Dictionary< string, object >();
            }

            Dictionary< string, object > retValue = new Dictionary< string, object >();
            if ( baseSchema != null )
            {
                XmlSchemaComplexType complextype = GetXmlSchemaComplexType( baseSchema, containerName );
                // Only a sequence content model with at least one item is walked; other content
                // models give an empty result.
                if ( complextype != null && complextype.ContentTypeParticle.GetType() == typeof( XmlSchemaSequence ) && ( complextype.ContentTypeParticle as XmlSchemaSequence ).Items.Count > 0 )
                {
                    XmlSchemaObjectCollection children = ( complextype.ContentTypeParticle as XmlSchemaSequence ).Items;
                    foreach ( XmlSchemaObject child in children )
                    {
                        var elementObject = child as XmlSchemaElement;
                        if ( elementObject != null )
                        {
                            // Members whose schema type has no mapped item type are left out of
                            // the dictionary.
                            Type obType = TypeHelper.GetItemType( elementObject.ElementSchemaType.Name );
                            if ( obType != null )
                            {
                                object enumByName;
                                // A member becomes a collection when it may repeat or must appear
                                // more than once, or when the caller names its type: minOccurs 0
                                // with maxOccurs unbounded gives a collection, 1 and 1 a single
                                // element, 3 and 3 a collection of three.
                                if ( elementObject.MaxOccurs > elementObject.MinOccurs || elementObject.MinOccurs > 1 || collectionTypes.Contains( obType ) )
                                {
                                    // create collection
                                     Type collectionType = typeof( SerializableObservableCollection< > );
                                     // The collection is built by reflection as
                                     // SerializableObservableCollection of the mapped item type.
                                     Type[] typeArgs = { obType };
                                     Type resType = collectionType.MakeGenericType(typeArgs);
                                     enumByName = Activator.CreateInstance(resType);
                                    // Occurrence bounds are copied onto the collection here,
                                    // before any items exist and whether or not the element is
                                    // annotated.
                                    GetAttributesValues( elementObject, enumByName );
                                    ( enumByName as ISerializableObservableCollectionExtended ).ParentElement = parentElement;

                                    // Collections of int or string parameters start empty; for
                                    // every other item type minOccurs items are created up front.
                                    if ( obType != typeof( Common.Interfaces.DomainObjects.IParam< int > ) && obType != typeof( Common.Interfaces.DomainObjects.IParam< string > ) )
                                    {
                                        // With minOccurs 3 the loop creates three elements, each
                                        // annotated like the schema element when an annotation is
                                        // present; they are added to the collection and not
                                        // appended to parentElement.
                                        for ( int i = 0; i < elementObject.MinOccurs; i++ )
                                        {
                                            var element = document.CreateElement( elementObject.Name, obType );

                                            if ( elementObject.Annotation != null && elementObject.Annotation.Items.Count > 0 )
                                            {
                                                GetAttributesValues( elementObject, element );
                                            }

                                            ( enumByName as IList ).Add( element );
                                        }
                                    }
                                }
                                else
                                {
                                    // A single element becomes a child of parentElement straight
                                    // away, in schema sequence order.
                                    enumByName = document.CreateElement( elementObject.Name, obType );
                                    parentElement.AppendChild( enumByName as XmlElement);
                                }

                                // The name test is a case-sensitive substring check on the
                                // member's schema type name.
                                if ( elementObject.ElementSchemaType.Name.Contains( ENUM_STRING ) || elementObject.ElementSchemaType.Name.Contains( PARAM_SET_STRING ) )
                                {
                                    if ( enumByName is Param )
                                    {
                                        ( enumByName as Param ).Schema = baseSchema;
                                        ( enumByName as Param ).EnumName = GetEnumNameBySchemaType( elementObject.ElementSchemaType.Name, baseSchema );
                                    }
                                    if ( enumByName is ISerializableObservableCollection )
                                    {
                                        ( enumByName as ISerializableObservableCollectionExtended ).Schema = baseSchema;
                                    }

                                    // The set's minimum parameter occurrence comes from the first
                                    // member of its own schema type; the object must be a ParamSet
                                    // for the cast to succeed.
                                    if ( enumByName is Common.Interfaces.DomainObjects.IParamSet)
                                    {
                                        ( enumByName as ParamSet ).ParamMinOccurence = GetParamSetMinParamOccurence(elementObject.ElementSchemaType.Name, baseSchema);
                                    }
                                }

                                // Annotated members are configured again here, so a collection's
                                // bounds are written twice and its defaults, such as re-execution,
                                // follow the annotation.
                                if ( elementObject.Annotation != null && elementObject.Annotation.Items.Count > 0 )
                                {
                                    GetAttributesValues( elementObject, enumByName );
                                }

                                // Two members with the same element name make Add throw
                                // ArgumentException.
                                retValue.Add( elementObject.Name, enumByName );
                            }
                        }
                    }
                }
            }

            return retValue;
        }
        
        /// <summary>
        /// Returns the fixed value of the type's paramId attribute when it is a positive integer,
        /// and 0 in every other case, such as an empty name, no schema, unknown type, no such
        /// attribute or no fixed value.
        /// </summary>
        protected static int GetFixedParamId(XmlSchema baseSchema, string containerName)
        {
            if (containerName == string.Empty)
            {
                return 0;
            }

            if (baseSchema != null)
            {
                XmlSchemaComplexType complextype = GetXmlSchemaComplexType(baseSchema, containerName);
                if (complextype != null)
                {
                    // Every attribute in the type's list is cast to XmlSchemaAttribute while
                    // searching for the one named paramId.
                    XmlSchemaAttribute param4Type = (complextype.Attributes as XmlSchemaObjectCollection).Cast<XmlSchemaAttribute>().FirstOrDefault(s => s.Name == "paramId");
                    // The fixed value is parsed with the current culture; fixed="12" returns 12,
                    // fixed="0" or "-3" returns 0, and non-numeric text throws FormatException.
                    if (param4Type != null && param4Type.FixedValue != null && int.Parse(param4Type.FixedValue) > 0)
                    {
                        return int.Parse(param4Type.FixedValue);
                    }

                    return 0;
                }
            }

            return 0;
        }

        /// <summary>
        /// Returns the first schema type with this name as a complex type, or null when no type
        /// carries the name.
        /// </summary>
        private static XmlSchemaComplexType GetXmlSchemaComplexType(XmlSchema shchema, string containerName)
        {
            try
            {
                // The schema must not be null here; the callers check that before calling.
                foreach (XmlSchemaType schemaType in shchema.SchemaTypes.Values)
                {
                    // Only the first type with a matching name is considered; if it is a simple
                    // type the cast yields null and the search does not go on.
                    if (schemaType.Name == containerName)
                    {
                        return schemaType as XmlSchemaComplexType;
                    }
                }

                return null;
            }
            catch (ArgumentOutOfRangeException)
            {
                // An ArgumentOutOfRangeException raised during enumeration also yields null
                // instead of propagating.
                return null;
            }
        }

        /// <summary>
        /// Returns the type name of the first member of the named complex type's sequence, or null
        /// when there is no such type, the sequence is empty or the first member is not an element.
        /// </summary>
        private static string GetEnumNameBySchemaType(string containerName, XmlSchema baseSchema)
        {
            if (baseSchema != null && baseSchema.SchemaTypes != null)
            {
                XmlSchemaComplexType complextype = GetXmlSchemaComplexType(baseSchema, containerName);
                // Uses the declared Particle, not the compiled ContentTypeParticle used elsewhere
                // in this class.
                if (complextype != null && complextype.Particle.GetType() == typeof(XmlSchemaSequence) && (complextype.Particle as XmlSchemaSequence).Items.Count > 0)
                {
                    XmlSchemaObjectCollection children = (complextype.Particle as XmlSchemaSequence).Items;
                    // Only the first member counts; later members of the sequence never affect the
                    // result.
                    if (children[0] is XmlSchemaElement)
                    {
                        return (children[0] as XmlSchemaElement).SchemaTypeName.Name;
                    }
                }
            }

            return null;
        }

        /// <summary>
        /// Returns the minOccurs of the first member of the named complex type's sequence, or 0
        /// when the type is missing or has no sequence members.
        /// </summary>
        private static int GetParamSetMinParamOccurence(string containerName, XmlSchema baseSchema)
        {
            if (baseSchema != null && baseSchema.SchemaTypes != null)
            {
                List<XmlSchemaType> schemaTypes = baseSchema.SchemaTypes.Values.Cast<XmlSchemaType>().ToList();
                XmlSchemaComplexType complextype = schemaTypes.FirstOrDefault(type => type.Name == containerName) as XmlSchemaComplexType;
                if (complextype != null && complextype.ContentTypeParticle.GetType() == typeof(XmlSchemaSequence) && (complextype.ContentTypeParticle as XmlSchemaSequence).Items.Count > 0)
                {
                    XmlSchemaObjectCollection params4Type = (complextype.ContentTypeParticle as XmlSchemaSequence).Items;
                    if (params4Type[0] != null)
                    {
                        // The decimal minOccurs is truncated to int, so minOccurs="2" gives 2; the
                        // first member must be an element for the cast to succeed.
                        return (int)(params4Type[0] as XmlSchemaElement).MinOccurs;
                    }
                }
            }

            return 0;
        }

        #endregion XSD-Schema traverse methods

        /// <summary>
        /// Read-only access to the schema given at construction; there is no setter, so it stays
        /// fixed for the element's lifetime.
        /// </summary>
        internal XmlSchema BaseSchema
        {
            get
            {
                return _baseSchema;
            }
        }

        /// <summary>
        /// Missing key gives 0; a present value is converted with the current culture, so
        /// non-numeric or empty text throws FormatException.
        /// </summary>
        public static int GetKeyAttribute(XmlElement xmlElement)
        {
            if (xmlElement.HasAttribute("key"))
            {
                // Convert.ToInt32 also throws OverflowException for numbers outside the int range.
                return Convert.ToInt32(xmlElement.GetAttribute("key"));
            }

            return 0;
        }

        /// <summary>
        /// Unlike key and refKey, a missing paramRefKey gives -1, which callers can tell apart from
        /// a real 0.
        /// </summary>
        public static int GetParamRefKeyAttribute(XmlElement xmlElement)
        {
            if (xmlElement.HasAttribute("paramRefKey"))
            {
                return Convert.ToInt32(xmlElement.GetAttribute("paramRefKey"));
            }

            // -1 is the "absent" result for this attribute.
            return -1;
        }

        /// <summary>
        /// A missing refKey gives 0, the same as an explicit "0", so the two cannot be told apart.
        /// </summary>
        public static int GetRefKeyAttribute(XmlElement xmlElement)
        {
            if (xmlElement.HasAttribute("refKey"))
            {
                return Convert.ToInt32(xmlElement.GetAttribute("refKey"));
            }

            return 0;
        }

        /// <summary>
        /// A missing paramId gives -1, while a present value is converted as for the other key
        /// attributes and throws on non-numeric text.
        /// </summary>
        public static int GetParamIdAttribute(XmlElement xmlElement)
        {
            if (xmlElement.HasAttribute("paramId"))
            {
                return Convert.ToInt32(xmlElement.GetAttribute("paramId"));
            }

            return -1;
        }

        /// <summary>
        /// Returns null when the attribute is absent and its text, possibly empty, when present;
        /// SetShortcutAttribute writes "" for null, so a null shortcut comes back as an empty
        /// string after a round trip.
        /// </summary>
        public static string GetShortcutAttribute(XmlElement xmlElement)
        {
            if (xmlElement.HasAttribute("shortcut"))
            {
                return xmlElement.GetAttribute("shortcut");
            }

            return null;
        }

        /// <summary>
        /// Reads the first direct child named "value" and parses its text as a double in invariant
        /// culture; a missing child throws NullReferenceException and a bad number throws
        /// InvalidOperationException.
        /// </summary>
        public static double ParseDoubleValue(XmlElement parentElement)
        {
            // The XPath "value" selects direct children only, so a value element nested deeper is
            // not found.
            XmlNode valueParamElement = parentElement.SelectSingleNode("value");
            if (valueParamElement == null)
            {
                throw new NullReferenceException(string.Format("value element should not to be null"));
            }

            // Invariant parsing takes "." as the decimal point and "," as a group separator, so
            // "2.5" gives 2.5 and "1,5" gives 15.
            try
            {
                return double.Parse((valueParamElement).InnerText, CultureInfo.InvariantCulture);
            }
            catch (Exception )
            {
                // The original parse exception is not kept as the inner exception; only the
                // generic message is thrown.
                throw new InvalidOperationException(string.Format("value element not parsed!"));
            }
        }

        /// <summary>
        /// Same lookup as ParseDoubleValue, but parses an int with the current culture; surrounding
        /// whitespace is allowed, while "2.5" or an out-of-range number throws
        /// InvalidOperationException.
        /// </summary>
        public static int ParseIntValue(XmlElement parentElement)
        {
            XmlNode valueParamElement = parentElement.SelectSingleNode("value");
            if (valueParamElement == null)
            {
                throw new NullReferenceException(string.Format("value element should not to be null!"));
            }

            int val;
            // TryParse also fails on values above Int32.MaxValue, which then throw like any other
            // bad text.
            if (!int.TryParse((valueParamElement).InnerText, out val))
            {
                throw new InvalidOperationException(string.Format("value element not parsed!"));
            }

            return val;
        }

        /// <summary>
        /// Unlike the other parse helpers, this never throws for a missing value child and returns
        /// its text as is.
        /// </summary>
        public static string ParseStringValue(XmlElement parentElement)
        {
            XmlNode valueParamElement = parentElement.SelectSingleNode("value");
            if (valueParamElement == null)
            {
                // A missing value child and an empty one both give an empty string.
                return string.Empty;
            }

            return (valueParamElement).InnerText;
        }

        /// <summary>
        /// Reads the value child's text as a bool; a missing child throws NullReferenceException
        /// and unparsable text throws InvalidOperationException.
        /// </summary>
        public static bool ParseBoolValue(XmlElement parentElement)
        {
            XmlNode valueParamElement = parentElement.SelectSingleNode("value");
            if (valueParamElement == null)
            {
                throw new NullReferenceException(string.Format("value element should not to be null!"));
            }

            bool val;
            // bool.TryParse accepts "true" or "false" in any letter case with surrounding
            // whitespace, but not "1" or "0".
            if (!bool.TryParse((valueParamElement).InnerText, out val))
            {
                throw new InvalidOperationException(string.Format("value element not parsed!"));
            }

            return val;
        }

        /// <summary>
        /// Returns the first child that is an element and is not named commonparameters, or null
        /// when there is none; text, comments and other non-element children are passed over.
        /// </summary>
        public static XmlNode SelectFirstElement(XmlElement xmlElement)
        {
            foreach (XmlNode xmlChildNode in xmlElement.ChildNodes)
            {
                // The name comparison is exact and case-sensitive, so only a child named exactly
                // "commonparameters" is skipped.
                if (xmlChildNode is XmlElement && xmlChildNode.Name != "commonparameters")
                {
                    return xmlChildNode;
                }
            }

            return null;
        }

        /// <summary>
        /// Writes the key as decimal text, so it round-trips through GetParamRefKeyAttribute.
        /// </summary>
        public static void SetParamRefKeyAttribute(XmlElement xmlElement, int refKey)
        {
            // ToLower leaves the digits and sign of the number unchanged.
            xmlElement.SetAttribute("paramRefKey", refKey.ToString().ToLower());
        }

        public static void SetParamIdAttribute(XmlElement xmlElement, int paramId)
        {
            xmlElement.SetAttribute("paramId", paramId.ToString().ToLower());
        }

        /// <summary>
        /// Always writes the attribute; null becomes an empty value, so the element then reads back
        /// as having an empty shortcut.
        /// </summary>
        public static void SetShortcutAttribute(XmlElement xmlElement, string shortcut)
        {
            // Null is replaced by "" because SetAttribute is given a concrete string in every
            // case.
            var shortcutValue = shortcut ?? "";

            xmlElement.SetAttribute("shortcut", shortcutValue);
        }

        /// <summary>
        /// Appends a new child element named elementName to element, holding value as its text; an
        /// empty value still produces the child, just without text.
        /// </summary>
        public static void SerializeString(XmlDocument xmlDoc, XmlElement element, string elementName, string value)
        {
            var internetAddress = xmlDoc.CreateElement(elementName);

            // Only non-empty text is assigned, so an empty value gives an element with no child
            // nodes; value must not be null, since Length is read first.
            if (value.Length > 0)
            {
                internetAddress.InnerText = value;
            }

            element.AppendChild(internetAddress);
        }
        
        #endregion Methods
    }
}
