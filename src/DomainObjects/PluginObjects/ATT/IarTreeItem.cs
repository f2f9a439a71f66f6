/*
 * Represents a tree node that wraps one image acquisition recipe and holds image processing tool
 * tree items as its children. Its settings and tool lists live in the base class's _params
 * dictionary under keys such as "imageprocessingtool", "generalattsettings" and "tooltreeitem".
 * Assigning ImageAcquisitionRecipe hooks the recipe's PropertyChanged, copies its ParamId and
 * SupportedChildItems onto this node, and relays its ItemName changes. AddChild and RemoveChild
 * attach and detach each child's delete and child-changed events, so a child can remove itself and
 * its changes bubble upward. Adding or removing tools in the tools collection registers or
 * unregisters their setup parameters against the rest of the collection.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;
using System.Windows.Media;
using System.Xml.Schema;
using Common.Enums;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;
using DomainObjects.PluginObjects.ATT.Base;

namespace DomainObjects.PluginObjects.ATT
{
    public class IarTreeItem : AbstractTreeItem, IIarTreeItemType
    {
        #region Fields

        /// <summary>
        /// The two-argument constructor uses this as the XML element name, and GetElementName
        /// returns the same literal.
        /// </summary>
        private static string ELEMENT_NAME = "iartreeitem";

        /// <summary>
        /// Reused buffer that GetAllChildItems fills. Each call clears it and returns the same list
        /// instance, so a caller holding an earlier result sees it change.
        /// </summary>
        private readonly List<IImageProcessingToolTreeItemType> _childItems = new List<IImageProcessingToolTreeItemType >();

        private IImageAcquisitionRecipeType _imageAcquisitionRecipe;

        private ICollection<IToolResultViewBase> _currentResults;

        private ImageSource _currentImage;

        #endregion

        #region Constructors

        public IarTreeItem(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            // The hook is attached only when an "imageprocessingtool" entry exists, because
            // ImageProcessingTools returns null otherwise and the casts would fail.
            if (_params.ContainsKey("imageprocessingtool"))
            {
                ((INotifyCollectionChanged)ImageProcessingTools).CollectionChanged += ImageProcessingToolsCollectionChanged;
                ((SerializableObservableCollection<IImageProcessingToolType>)ImageProcessingTools).HardcodedVisibilityState = VisibilityState.Not_visible;
            }

            // Type is set to the recipe interface, not to this class's own type.
            Type = typeof(IImageAcquisitionRecipeType);

            if (ImageProcessingTools != null)
            {
                ((SerializableObservableCollection<IImageProcessingToolType>)ImageProcessingTools).HardcodedVisibilityState = VisibilityState.Not_visible;
            }
        }

        public IarTreeItem(IExtendedXmlDocument ownerDocument, XmlSchema schema)
            : this(ELEMENT_NAME, ownerDocument, schema)
        {
        }
        #endregion

        #region Public Properties

        public string Name
        {
            get { return _imageAcquisitionRecipe.ItemName; }
        }

        public ICollection<IToolResultViewBase> CurrentResults
        {
            get { return _currentResults; }
            set
            {
                _currentResults = value;
                RaisePropertyChanged("CurrentResults");
            }
        }

        public ImageSource CurrentImage
        {
            get { return _currentImage; }
            set
            {
                _currentImage = value;
                RaisePropertyChanged("CurrentImage");
            }
        }

        /// <summary>
        /// Reads through the recipe, so a recipe must be assigned before Key is used.
        /// </summary>
        public int Key
        {
            get { return ImageAcquisitionRecipe.Key; }
        }

        public IImageAcquisitionRecipeType ImageAcquisitionRecipe
        {
            get { return _imageAcquisitionRecipe; }
            set
            {
                // Returning early on the same reference keeps onNameChanged from being subscribed
                // twice and suppresses redundant notifications.
                if (_imageAcquisitionRecipe == value)
                {
                    return;
                }

                // Detach from the old recipe first so it stops forwarding ItemName changes to this
                // node.
                if (_imageAcquisitionRecipe != null)
                {
                    _imageAcquisitionRecipe.PropertyChanged -= onNameChanged;
                }

                _imageAcquisitionRecipe = value;

                if (_imageAcquisitionRecipe != null)
                {
                    _imageAcquisitionRecipe.PropertyChanged += onNameChanged;
                    // This node's RefKey and accepted child kinds follow the recipe. Setting the
                    // recipe to null leaves both at their previous values.
                    RefKey = _imageAcquisitionRecipe.ParamId;
                    SupportedChildItems = _imageAcquisitionRecipe.SupportedChildItems;
                }

                RaisePropertyChanged("ImageAcquisitionRecipe");
                // ItemName is derived from the recipe's ItemName, so swapping recipes changes it
                // as well.
                RaisePropertyChanged("ItemName");
            }
        }

        public IGeneralAttSettingsType GeneralAttSettings
        {
            get
            {
                return (IGeneralAttSettingsType)_params["generalattsettings"];
            }
            set
            {
                _params["generalattsettings"] = value;
                RaisePropertyChanged("GeneralAttSettings");
            }
        }

        public IEnumerable<IImageProcessingToolTreeItemType> ImageProcessingToolTreeItems
        {
            // Casts to the concrete ImageProcessingToolTreeItem type, which matches the only type
            // AddChild admits.
            get { return ChildItems.Cast<ImageProcessingToolTreeItem>(); }
        }

        public SerializableObservableCollection<IImageProcessingToolTreeItemType> IptTreeItems
        {
            get
            {
                return _params["tooltreeitem"] as SerializableObservableCollection<IImageProcessingToolTreeItemType>;
            }
        }

        public ObservableCollection<object> IarChildItems
        {
            get
            {
                // Builds a new collection on every read, with GeneralAttSettings first and then
                // the children. Union drops duplicates, so settings S with children A and B gives
                // [S, A, B]. Listeners learn of changes through the "IarChildItems" notification
                // raised by AddChild and RemoveChild.
                var temp = new ObservableCollection<object>(){ GeneralAttSettings };
                var temp2 = new ObservableCollection<object>(temp.Union(ChildItems));
                return temp2;
            }
        }

        public string ItemName
        {
            get { return Name; }
        }

        public ISerializableObservableCollection<IImageProcessingToolType> ImageProcessingTools
        {
            get
            {
                // Every read stamps the collection's XPath from this node's XPath:
                // "/root/iartreeitem" becomes "/root/iartreeitem/imageprocessingtool". A null
                // XPath stays null.
                if (_params.ContainsKey("imageprocessingtool"))
                {
                    var temp = (SerializableObservableCollection<IImageProcessingToolType>)_params["imageprocessingtool"];
                    var temp2 = XPath;
                    if (XPath != null)
                        temp2 += "/imageprocessingtool";
                    temp.XPath = temp2;
                    return temp;
                }

                return null;
            }
        }

        #endregion

        #region Methods

        /// <summary>
        /// The get all branch items of this branch.
        /// </summary>
        /// <returns>
        /// List of image processing tool tree items.
        /// </returns>
        public IEnumerable<IImageProcessingToolTreeItemType> GetAllChildItems()
        {
            // Clearing is required because the buffer is shared across calls.
            _childItems.Clear();
            foreach (var childItem in ChildItems)
            {
                GetItemBranch(childItem);
            }

            return _childItems;
        }
        #endregion

        #region Private Methods

        /// <summary>
        /// Depth-first, with descendants added before their parent. Children A (holding A1 and A2)
        /// and B yield A1, A2, A, B.
        /// </summary>
        private void GetItemBranch(IImageProcessingToolTreeItemType item)
        {
            foreach (var i in ((IAbstractTreeItem)item).ChildItems)
            {
                GetItemBranch(i);
            }

            _childItems.Add(item);
        }
        /// <summary>
        /// Only the recipe's ItemName changes are forwarded; its other property changes are
        /// ignored.
        /// </summary>
        private void onNameChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == "ItemName")
            {
                RaisePropertyChanged("ItemName");
            }
        }
        #endregion


        public override void AddChild(IImageProcessingToolTreeItemType childItem, bool addAsParent = true)
        {
            // Any other implementation of the child interface is rejected with
            // NotSupportedException.
            if (!(childItem is ImageProcessingToolTreeItem))
            {
                throw new NotSupportedException("Not supported type of child item.");
            }

            // A child whose RefKey already appears among the direct or visual children is ignored
            // silently, so the same tool cannot be attached twice.
            if (ChildItems.Any(i => i.RefKey == childItem.RefKey) || GetVisualChildItems().Any(i => i.RefKey == childItem.RefKey))
            {
                return;
            }

            base.AddChild(childItem);
            // Subscriptions are made only after the base add; RemoveChild detaches the same two
            // handlers.
            childItem.DeleteObject += onIptDeleteRequest;
            childItem.ChildItemsChanged += onChildItemsChanged;      
            RaisePropertyChanged("IarChildItems");
        }

        private void onChildItemsChanged(object sender, EventArgs e)
        {
            // Re-raises a child's change as this node's own ChildItemsChanged, so ancestors notice
            // changes deeper in the tree.
            RaiseChildItemsChanged();
        }

        public override void RemoveChild(IAbstractTreeItem childItem, bool removeFromParents = true)
        {
            base.RemoveChild(childItem, removeFromParents);
            // RemoveChild does no type check, so it accepts any tree item and unhooks whatever it
            // was given.
            childItem.DeleteObject -= onIptDeleteRequest;
            childItem.ChildItemsChanged -= onChildItemsChanged;
            RaisePropertyChanged("IarChildItems");
        }

        private void onIptDeleteRequest(object sender, EventArgs e)
        {
            // A child raising DeleteObject is removed through RemoveChild; the cast matches the
            // type AddChild enforces.
            RemoveChild((ImageProcessingToolTreeItem) sender);
        }


        protected override string GetElementName()
        {
            return "iartreeitem";
        }

        public override bool CheckIsCompatible(IAbstractTreeItem abstractTreeItem, bool isParent)
        {
            var isCompatible = base.CheckIsCompatible(abstractTreeItem, isParent);
            if (!isCompatible)
            {
                return false;
            }

            return true;
        }

        public bool Equals(IarTreeItem other)
        {
            var test = ParamId == other.ParamId;
            var temp = true;
            if (ChildItems.Count > 0)
            {
                for (int i = 0; i < ChildItems.Count; i++)
                {
                    if (other.ChildItems.Count >= (i + 1))
                    {
                        temp &= ChildItems[i].Equals(other.ChildItems[i]);
                    }
                }
            }

            test &= temp;
            return test;
        }

        public void ClearSubsribtions()
        {
            
        }

        public IImageProcessingToolTreeItemType CreateIptTreeItem(IImageProcessingToolType imageProcessingTool, int crRefKey = -1)
        {
            return new ImageProcessingToolTreeItem((IExtendedXmlDocument) OwnerDocument, _baseSchema) {ImageProcessingTool = imageProcessingTool};
        }

        /// <summary>
        /// Names the schema type used for this node, as distinct from its element name.
        /// </summary>
        protected override string GetXsdTypeName()
        {
            return "iarTreeItemType";
        }

        private void ImageProcessingToolsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // OldItems is handled before NewItems, so a Replace event unregisters the outgoing
            // tool before registering the incoming one.
            if (e.OldItems != null)
            {
                foreach (IImageProcessingToolType oldParam in e.OldItems)
                {
                    var choice = oldParam.SetupParameters.Item as SetupParameterBase;
                    // Because the collection raises the event after it has changed, the sequence
                    // passed here is its current content: removed tools are excluded and added
                    // ones included.
                    choice.RemoveSetupParamenter(choice, (sender as ObservableCollection<IImageProcessingToolType>)
                                                             .Select(s => s.SetupParameters.Item).Cast<SetupParameterBase>());
                }
            }

            if (e.NewItems != null)
            {
                foreach (IImageProcessingToolType newParam in e.NewItems)
                {
                    var choice = newParam.SetupParameters.Item as SetupParameterBase;
                    // Each new tool's setup parameter registers itself against the setup
                    // parameters of every tool now in the collection, itself included.
                    choice.AddSetupParamenter(choice,
                                              (sender as ObservableCollection<IImageProcessingToolType>)
                                                  .Select(s => s.SetupParameters.Item).Cast<SetupParameterBase>());
                }
            }
        }

        public void Dispose()
        {
            _imageAcquisitionRecipe.Dispose(); 
        }
        
    }
}
