/*
 * Wraps an image processing tool as a node in a tree of tool items, enforcing parent/child rules
 * and reading and writing that tree as nested XML elements. Assigning ImageProcessingTool
 * subscribes this item to the tool's name-change event and copies the searching ROI key, item type
 * and structure rules from the tool's setup parameters. Parse finds the tool whose ParamId matches
 * the element's ref key, assigns it, then recursively parses nested elements and attaches them
 * through AddChild. PreSerialize writes the ref key and the nested child tool elements back out.
 * Reading ImageProcessingTool may rewrite the tool's XPath relative to this item.
 */
using System;
using System.Linq;
using System.Xml;
using System.Collections.Generic;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job;
using Common.Enums;
using Common.Helpers;
using System.Xml.Schema;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;
using DomainObjects.PluginObjects.ATT.Base;
using System.Collections.ObjectModel;

namespace DomainObjects.PluginObjects.ATT
{
    public class ImageProcessingToolTreeItem : AbstractTreeItem, IImageProcessingToolTreeItemType, IEquatable<ImageProcessingToolTreeItem>
    {
        public ImageProcessingToolTreeItem(IExtendedXmlDocument doc, XmlSchema schema) :
            this(ELEMENT_NAME, doc, schema)
        {
        }

        public ImageProcessingToolTreeItem(string name, IExtendedXmlDocument doc, XmlSchema schema) :
            base(name, doc, schema)
        {
        }

        /// <summary>
        /// ELEMENT_NAME and _className hold the same text; ELEMENT_NAME names created and selected
        /// child elements and is the cut point in XPathCorrection, while _className is only checked
        /// in ValidateInputXml.
        /// </summary>
        private const string ELEMENT_NAME = "tooltreeitem";
        private static readonly string _className = "tooltreeitem";
        private const string JOB = "job";
        private const string IPT = "imageprocessingtool";

        private IImageProcessingToolType _imageProcessingTool;

        public IImageProcessingToolType ImageProcessingTool
        {
            get
            {
                // When the tool's XPath lacks "job", it is rebased under this item by
                // XPathCorrection before the tool is returned, so every read of this property can
                // change the tool's XPath.
                var toolObject = _imageProcessingTool as DomainObjectBase;
                if (toolObject != null && (toolObject.XPath != null) 
                    && !toolObject.XPath.Contains(JOB))
                {
                    toolObject.XPath =
                        XPathCorrection(toolObject);
                    
                };

                return _imageProcessingTool; 
            }
            set
            {
                // The previous tool is unsubscribed before it is replaced, so its later name
                // changes no longer notify this item or its own success conditions.
                if (_imageProcessingTool != null)
                {
                    _imageProcessingTool.SetupParameters.NameChanged -= onNameChanged;
                    _imageProcessingTool.SetupParameters.NameChanged -= _imageProcessingTool.SuccessConditions.ImageProcessingToolNameChanged;
                }
                
                _imageProcessingTool = value;

                if (_imageProcessingTool != null)
                {
                    _imageProcessingTool.SetupParameters.NameChanged += onNameChanged;
                    // The new tool's success conditions also hear name changes, alongside this
                    // item's notifier.
                    _imageProcessingTool.SetupParameters.NameChanged += _imageProcessingTool.SuccessConditions.ImageProcessingToolNameChanged;

                    // The setup item must implement ISetupParameter and IStructureRules; otherwise
                    // the `as` casts give null and the member access throws.
                    SearchingRoiRefKey = (_imageProcessingTool.SetupParameters.Item as ISetupParameter).SearchingRoi.Key;

                    Type = _imageProcessingTool.SetupParameters.Item.GetType();

                    // These reads go through the property getter, so the XPath correction above
                    // runs here as well.
                    SupportedParentItems = (this.ImageProcessingTool.SetupParameters.Item as IStructureRules).SupportedParentItems;
                    SupportedChildItems = (this.ImageProcessingTool.SetupParameters.Item as IStructureRules).SupportedChildItems;
                }
            }
        }

        public IIarTreeItemType ParentIar
        {
            // Only the first parent is followed, recursing up tool items until an IAR item is
            // reached; with no parents the result is null.
            get
            {
                if (ParentItems == null || ParentItems.Count == 0)
                {
                    return null;
                }
                if (ParentItems.First() is IIarTreeItemType) { return ParentItems.First() as IIarTreeItemType; }
                return (ParentItems.First() as IImageProcessingToolTreeItemType).ParentIar;
            }
        }
        

        /// <summary>
        /// ItemName and Key are read live from the setup parameters, so a name change there is
        /// announced for both.
        /// </summary>
        private void onNameChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged("ItemName");
            RaisePropertyChanged("Key");
        }

        private ObservableCollection<IAbstractTreeItem> _parentItems;
        public override ObservableCollection<IAbstractTreeItem> ParentItems
        {
            // Created lazily so callers never see null.
            get { return _parentItems ?? (_parentItems = new ObservableCollection<IAbstractTreeItem>(new List<IAbstractTreeItem>())); }
            set { _parentItems = value; }
        }

        public int SearchingRoiRefKey { get; set; }

        protected override string GetElementName()
        {
            return ELEMENT_NAME;
        }

        public string ItemName
        {
            get
            {
                var setupParams = ImageProcessingTool.SetupParameters.Item as ISetupParameter;
                return setupParams.ItemName;
            }
        }

        public int Key
        {
            get
            {
                var setupParams = ImageProcessingTool.SetupParameters.Item as ISetupParameter;
                return setupParams.Key;
            }
        }

        public override bool CheckIsCompatible(IAbstractTreeItem abstractTreeItem, bool isParent)
        {
            // The base rules must pass and a tool must be assigned; otherwise the result is false.
            var baseCompatible = base.CheckIsCompatible(abstractTreeItem, isParent);

            // a filter tool must not become a parent of another filter in a way that creates cycles
            if (baseCompatible && ImageProcessingTool != null)
            {
                // A candidate that is not this concrete tool tree item class, such as an IAR item,
                // is accepted once the base check passes.
                var myipt = abstractTreeItem as ImageProcessingToolTreeItem;
                if (myipt == null)
                {
                    return true;
                }
                // check if there are any cyclic dependencies
                if (isParent && (myipt.ImageProcessingTool as ImageProcessingTool).ToolBehaviour == ToolBehaviours.Filter)
                {
                    // a filter may become the parent if this item or the future parent has no tool items as parents
                    if (ParentItems.All(i => i.GetType() != typeof(ImageProcessingToolTreeItem))) { return true;}
                    if (abstractTreeItem.ParentItems.All(i => i.GetType() != typeof(ImageProcessingToolTreeItem))) { return true; }
                    
                }
                if (
                    // if this is a filterTool and a childItem should be added this is allowed
                    !isParent && (this.ImageProcessingTool as ImageProcessingTool).ToolBehaviour == ToolBehaviours.Filter ||
                    // if this is a filter
                    this.ImageProcessingTool.IsFilter)
                    return true;
            }
            return false;
        }

        protected override string GetXsdTypeName()
        {
            return "imageProcessingToolTreeItemType";
        }

        public void ClearParentItems()
        {
            // Iterates a copy because RemoveParentItem changes ParentItems, and changing the live
            // collection during enumeration would throw.
            foreach (var parentItem in new ObservableCollection<IAbstractTreeItem>(ParentItems))
            {
                RemoveParentItem(parentItem, true);
            }
        }

        public override void AddParent(IAbstractTreeItem parentItem, bool addAsChild = true)
        {
            // Unlike a plain check, an incompatible parent raises NotSupportedException.
            if (!CheckIsCompatible(parentItem, true))
            {
                throw new NotSupportedException("Item can't be parent of this item.");
            }
            base.AddParent(parentItem, addAsChild);
        }

        public override void AddChild(IImageProcessingToolTreeItemType childItem, bool addAsParent = true)
        {
            // A child with an existing RefKey, or this item itself, is ignored without error.
            if (ChildItems.Any(i => i.RefKey == childItem.RefKey) || childItem == this)
            {
                return;
            }
            if (!CheckIsCompatible(childItem, false))
            {
                throw new NotSupportedException("Item can't be child of this item.");
            }
            if (childItem is ImageProcessingToolTreeItem)
            {
                var ipttreeitem = (ImageProcessingToolTreeItem)childItem;
                // A tool item that currently has an IAR item among its parents loses all its
                // parents before being attached here.
                if (ipttreeitem.ParentItems.Any(i => i is IarTreeItem)) ipttreeitem.ClearParentItems();
            }
            
            base.AddChild(childItem, addAsParent);
        }

        public void Initialize(IImageProcessingToolType imageProcessingTool, int searchingRoiRefKey, IAbstractTreeItem parent = null)
        {
            // The property setter does all the wiring, including taking SearchingRoiRefKey from
            // the tool's searching ROI.
            ImageProcessingTool = imageProcessingTool;
        }

        /// <summary>
        /// Returns null if the _params entry under "tooltreeitem" is not this collection type.
        /// </summary>
        public SerializableObservableCollection<IImageProcessingToolTreeItemType> IptTreeItems { get { return _params[ELEMENT_NAME] as SerializableObservableCollection<IImageProcessingToolTreeItemType>; } }

        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            // The ref key identifies the tool this item wraps; Parse reads it back to find the
            // tool.
            ExtendedXmlElement.SetParamRefKeyAttribute(element, RefKey);
            SerializeChildTools(xmlDoc, element);

            return false;
        }

        private void SerializeChildTools(XmlDocument xmlDoc, XmlElement xmlElement)
        {
            // Only child items of this class are written; each becomes a nested "tooltreeitem"
            // element serialized through Serialize, so deeper levels nest recursively.
            foreach (var ipttreeitem in ChildItems.OfType<ImageProcessingToolTreeItem>())
            {
                var childIPTTreeItemElement = xmlDoc.CreateElement(ELEMENT_NAME);

                Serialize(xmlDoc, childIPTTreeItemElement, ipttreeitem);
                xmlElement.AppendChild(childIPTTreeItemElement);
            }
        }

        private void SerializeRoiReference(XmlElement imageProcessingToolTreeItemElement)
        {
            // Writes SearchingRoiRefKey as the "roireference" attribute.
            imageProcessingToolTreeItemElement.SetAttribute("roireference", SearchingRoiRefKey.ToString().ToLower());
        }

        protected override bool ValidateInputXml(XmlElement element)
        {
            // Accepts only a non-null element whose local name is "tooltreeitem".
            if (element == null || element.LocalName != _className)
            {
                return false;
            }

            return true;
        }

        public void Parse(XmlElement element, IEnumerable<IImageProcessingToolType> imageProcessingTools, IarTreeItem iarTreeItem, int crRefKey, AbstractTreeItem parent = null)
        {
            var refParamId = ExtendedXmlElement.GetParamRefKeyAttribute(element);
            IImageProcessingToolType imageProcessingTool = null; 
             // SingleOrDefault throws if several tools share the ParamId; no match raises the
             // exception below.
             imageProcessingTool = imageProcessingTools.SingleOrDefault(i => i.ParamId == refParamId);
            if (imageProcessingTool == null)
            {
                throw new Exception("Can't find IPT with Key: " + refParamId);
            }
            // ParamId and RefKey are taken from the element itself so the parsed item keeps its
            // stored identity.
            ParamId = ExtendedXmlElement.GetParamIdAttribute(element);
            RefKey = ExtendedXmlElement.GetParamRefKeyAttribute(element);

            Initialize(imageProcessingTool,
                (imageProcessingTool.SetupParameters.Item as ISetupParameter).SearchingRoi.Key,
                parent);

            // Only direct child elements named "tooltreeitem" are selected; each recursive Parse
            // handles its own nested level and receives this item as parent and -1 for crRefKey.
            var childIptElements = element.SelectNodes(ELEMENT_NAME);
            if (childIptElements != null)
            {
                foreach (var childIptElement in childIptElements)
                {
                    var childIpttreeitem = new ImageProcessingToolTreeItem(OwnerDocument as IExtendedXmlDocument, _baseSchema);
                    childIpttreeitem.Parse(childIptElement as XmlElement, imageProcessingTools, iarTreeItem, -1,this);
                    // Change notifications are switched off only around AddChild, so building the
                    // tree from XML does not raise parameter-change notifications.
                    IsEnabledParamChangedNotification = false;
                    AddChild(childIpttreeitem);
                    IsEnabledParamChangedNotification = true;
                }
            }
        }

        public bool Equals(ImageProcessingToolTreeItem other)
        {
            // Equality compares RefKey, SearchingRoiRefKey and the child lists in order; for
            // example children [A, B] versus [B, A] are unequal. other must not be null.
            var res = RefKey == other.RefKey;
            res &= (SearchingRoiRefKey == other.SearchingRoiRefKey);
            var sameIpttreeitems = ChildItems.Count == other.ChildItems.Count;
            // The loop stops at the first mismatching child because sameIpttreeitems becomes
            // false.
            for (int i = 0; sameIpttreeitems && i < ChildItems.Count; i++)
            {
                sameIpttreeitems &= ChildItems[i].Equals(other.ChildItems[i]);
            }
            res &= sameIpttreeitems;
            return res;
        }

        private string XPathCorrection(DomainObjectBase _imageProcessingTool)
        {
            var s = "";
            // Example: this item's XPath "a/tooltreeitem" and tool XPath "/x" give "a/" here, then
            // "a/imageprocessingtool/x" below; if this XPath lacks "tooltreeitem" the result is
            // "imageprocessingtool" plus the tool's XPath, and a null XPath yields an empty
            // string.
            if (XPath != null && XPath.Contains(ELEMENT_NAME)) s = XPath.Remove(XPath.IndexOf(ELEMENT_NAME));
            if (XPath != null) s = s + IPT + _imageProcessingTool.XPath;
            return s;
        }
    }
}
