/*
 * Holds the type of one output message field as a choice among nine field kinds, with one current
 * item that is both a typed domain object and a child XML element. Three tables keyed by the same
 * element names give each kind's class, its interface and the resource key of its display name.
 * Setting FieldTypeElementName can create a matching item through the owner document, and setting
 * Item links that item into the XML tree, looks up its element name by class and updates its
 * XPath. PreParse reads the kind from the first non-whitespace child and parses it into a new
 * item, while PreSerialize writes the item under an element named after the kind.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;
using DomainObjectsInterfaces.Interfaces.Job;

namespace DomainObjects.PluginObjects.OutputDataformat
{
   public class FieldType : DomainObjectBase, IOutputMessageFieldElementType
   {
      private const string ELEMENT_NAME = "fieldtype";
      private string _fieldTypeElementName;
      private object _fieldTypeItem;

      public FieldType(IExtendedXmlDocument doc, XmlSchema schema)
         : this(ELEMENT_NAME, doc, schema)
      {
      }

      #region Public Fields

      /// <summary>
      /// Maps each element name to the class of an item of that kind; the Item setter searches this
      /// table by value to find the element name, so an item's class must appear here.
      /// </summary>
      public readonly Dictionary<string, Type> _itemTypeDictionary = new Dictionary<string, Type>
         {
            {"collectionIdtoolfieldtype", typeof(CollectionIdToolFieldType)},
            {"expressionIdtoolfieldtype", typeof(ExpressionIdToolFieldType)},
            {"globalinfofieldtype", typeof(GlobalInfoFieldType)},
            {"phaseinfofieldtype", typeof(PhaseInfoFieldType)},
            {"customfieldtype", typeof(CustomFieldType)},
            {"diagnosticfieldtype", typeof(DiagnosticFieldType)},
            {"expressionqindextoolfieldtype", typeof(ExpressionQIndexToolFieldType)},
            {"collectionqindextoolfieldtype", typeof(CollectionQIndexToolFieldType)},
            {"protocolindexfieldtype", typeof(ProtocolIndexFieldType)},
         };

      /// <summary>
      /// Same keys as the class table, mapped to the interface types passed to the owner document's
      /// CreateElement when a new item is built.
      /// </summary>
      public readonly Dictionary<string, Type> _itemTypeDictionary2 = new Dictionary<string, Type>
         {
            {"collectionIdtoolfieldtype", typeof(ICollectionIdToolFieldType)},
            {"expressionIdtoolfieldtype", typeof(IExpressionIdToolFieldType)},
            {"globalinfofieldtype", typeof(IGlobalInfoFieldType)},
            {"phaseinfofieldtype", typeof(IPhaseInfoFieldType)},
            {"customfieldtype", typeof(ICustomFieldType)},
            {"diagnosticfieldtype", typeof(IDiagnosticFieldType)},
            {"expressionqindextoolfieldtype", typeof(IExpressionQIndexToolFieldType)},
            {"collectionqindextoolfieldtype", typeof(ICollectionQIndexToolFieldType)},
            {"protocolindexfieldtype", typeof(IProtocolIndexFieldType)},
         };
      
      #endregion

      #region Properties

      /// <summary>
      /// Resource keys for display names, read by FieldTypeItemName; both quality grading kinds
      /// share one key.
      /// </summary>
      public readonly Dictionary<string, string> ItemNameDictionary = new Dictionary<string, string>
         {
            {"collectionIdtoolfieldtype", "JobConfiguration.FieldEditableControl.CollectionId"},
            {"expressionIdtoolfieldtype", "JobConfiguration.FieldEditableControl.ExpressionId"},
            {"globalinfofieldtype", "JobConfiguration.FieldEditableControl.GlobalInfo"},
            {"phaseinfofieldtype", "JobConfiguration.FieldEditableControl.Phase"},
            {"customfieldtype", "JobConfiguration.FieldEditableControl.Custom"},
            {"diagnosticfieldtype", "JobConfiguration.FieldEditableControl.Diagnostic"},
            {"expressionqindextoolfieldtype", "JobConfiguration.FieldEditableControl.QualityGrading"},
            {"collectionqindextoolfieldtype", "JobConfiguration.FieldEditableControl.QualityGrading"},
            {"protocolindexfieldtype", "JobConfiguration.FieldEditableControl.ProtocolIndexField"},
         };
      
      public FieldType(string name, IExtendedXmlDocument doc, XmlSchema schema)
         : base(name, doc, schema)
      {
      }

      public object Item
      {
         get
         {
            return _fieldTypeItem;
         }
         set
         {
            // Assigning an item of the same class as the current one is ignored, so the existing
            // item and its subscription stay in place.
            if (_fieldTypeItem != null && value != null && _fieldTypeItem.GetType() == value.GetType())
            {
               return;
            }

            // Before the swap the old item's subscription is dropped and, if it is still one of
            // this element's child elements, it is removed from the XML tree.
            RemoveSubscription(_fieldTypeItem);

            if (Item != null && ((IEnumerable<object>) ChildNodes.OfType<XmlElement>()).Contains(Item))
            {
               RemoveChild((Item as XmlElement));
            }

            _fieldTypeItem = value;

            if (_fieldTypeItem != null)
            {
               // Reverse lookup by class: a CollectionIdToolFieldType item yields
               // "collectionIdtoolfieldtype". The name must be set before SetItemsXpath, which
               // builds the item's XPath from it.
               _fieldTypeElementName = ItemTypeDictionary.First(s => s.Value == _fieldTypeItem.GetType()).Key;
               SetItemsXpath();
               AppendChild((Item as XmlElement));
            }

            // The item's concrete type must have an entry in ItemTypeDictionary; First throws
            // otherwise. A null item is skipped.
            if (_fieldTypeItem != null && FieldTypeElementName != ItemTypeDictionary.First(s => s.Value == _fieldTypeItem.GetType()).Key)
            {
               FieldTypeElementName = ItemTypeDictionary.First(s => s.Value == _fieldTypeItem.GetType()).Key;
            }

            AddSubscription(_fieldTypeItem);
         }
      }
      
      public string FieldTypeElementName
      {
         get
         {
            return _fieldTypeElementName;
         }
         set
         {
            _fieldTypeElementName = value;

            // A new item is built only when there is none or its type is not the interface mapped
            // to the name; assigning it runs the Item setter, which attaches it to the XML tree.
            if (Item == null || Item.GetType() != ItemTypeDictionary2[_fieldTypeElementName])
            {
               var ownerDocument = OwnerDocument as IExtendedXmlDocument;
               Item = ownerDocument.CreateElement(_fieldTypeElementName, _itemTypeDictionary2[_fieldTypeElementName]);  
            }
         }
      }

      public Dictionary<string, Type> ItemTypeDictionary
      {
         get
         {
            return _itemTypeDictionary;
         }
      }

      public Dictionary<string, Type> ItemTypeDictionary2
      {
         get
         {
            return _itemTypeDictionary2;
         }
      }

      public string FieldTypeItemName
      {
         get
         {
            // Throws when FieldTypeElementName is null or not one of the nine keys.
            return ItemNameDictionary[FieldTypeElementName];
         }
      }

      #endregion

      protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
      {
         // The item is serialized into a fresh element named after the kind, and that element is
         // appended under this field's element.
         var typeElement = xmlDoc.CreateElement(FieldTypeElementName);

         Serialize(xmlDoc, typeElement, (DomainObjectBase)Item);

         element.AppendChild(typeElement);

         return false;
      }

      #region Override Members

      protected override string GetXsdTypeName()
      {
         return "outputMessageFieldElementType";
      }

      protected override string GetElementName()
      {
         return ELEMENT_NAME;
      }

      #endregion

      #region Public Methods

      /// <summary>
      /// Example: with XPath "x/fieldtype" and kind "customfieldtype", the item's XPath becomes
      /// "x/fieldtype/customfieldtype"; nothing happens while no item is set.
      /// </summary>
      public void SetItemsXpath()
      {
         // Uebertrage XPath vom Typ
         if (Item == null)
         {
            return;
         }

         (Item as DomainObjectBase).XPath = string.Format("{0}/{1}", XPath, FieldTypeElementName);
      }

      #endregion

      protected override bool PreParse(XmlElement element)
      {
         var items = ItemTypeDictionary.Keys.ToList();

         // First throws when the element has no non-whitespace child; a comment node counts as a
         // child, so only the first such node is tested against the keys.
         var node = element.ChildNodes.Cast<XmlNode>().AsQueryable().First(s => s.NodeType != XmlNodeType.Whitespace);

         // An unknown first child leaves FieldTypeElementName and Item unchanged.
         if (items.Contains(node.Name))
         {
            FieldTypeElementName = node.Name;

            var elementGetElementsByTagName = element.GetElementsByTagName(node.Name).Item(0) as XmlElement;
            var genDataFormat = OwnerDocument as IExtendedXmlDocument;

            // The first element with this tag name under the parsed element is read into an item
            // created from the interface table.
            Item = genDataFormat.CreateElement(node.Name, _itemTypeDictionary2[node.Name]);
            Parse(elementGetElementsByTagName, (IDomainObject)Item);
         }

         return false;
      }
   }
}
