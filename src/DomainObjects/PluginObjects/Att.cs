/*
 * Keeps a teaching-tool document in memory as a tree of image acquisition recipes, each holding
 * image processing tools, some of which (filters) hold further tools. Recipes and tools are added,
 * moved and removed through this class, which keeps three views in step: the tree links, the tool
 * list of each recipe, and the setup parameters wired through the collection-changed handler. Each
 * tool is limited to ten per recipe, and its region of interest is fitted to the cropping region
 * of the recipe above it. Before serialization every tool's searching region is corrected against
 * that cropping region again, so the written document stays consistent.
 */
namespace DomainObjects.PluginObjects
{
    using System;
    using System.Collections.Generic;
    using System.Collections.ObjectModel;
    using System.Collections.Specialized;
    using System.Linq;
    using System.Windows;
    using System.Xml;
    using System.Xml.Schema;
    using ApplicationDiagnostics;
    using Base;
    using BaseInterfaces;
    using Common.Enums;
    using Common.Interfaces.DomainObjects;
    using Common.Interfaces.Job.Base;
    using Common.Helpers;
    using Localization;

    using ImageProcessingTools;
    using ATT;

    /// <summary>
    /// Represents a SmartImage Teaching Tool ATT-file.
    /// </summary>
    public class Att : DomainObjectBase, IAttType
    {
        #region Ctors and Dtor

        /// <summary>
        /// Initializes a new instance of the <see cref="Att"/> class.
        /// </summary>
        /// <param name="name">Name of the element to create.</param>
        /// <param name="doc">The XML document to use.</param>
        /// <param name="schema">The XSD schema to use.</param>
        public Att(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            // The handler is attached only when a stored tool collection exists; without it the
            // ImageProcessingTools getter builds a new collection on each call, so there would be
            // no lasting collection to listen to.
            if (this._params.ContainsKey("imageprocessingtool"))
            {
                this.ImageProcessingTools.CollectionChanged += this.ImageProcessingToolsCollectionChanged;
                (this.ImageProcessingTools as SerializableObservableCollection<IImageProcessingToolType>).HardcodedVisibilityState = VisibilityState.Enabled;
            }
        }

        #endregion

        #region Public Events

        /// <summary>
        /// Occurs when parent has changed.
        /// </summary>
        public event EventHandler ParentChanged;

        #endregion

        #region Public Properties

        /// <summary>
        /// Gets a reference to the ATT tree.
        /// </summary>
        public IAbstractTaskTreeType AbstractTaskTree
        {
            // The casts here and below assume the base class filled _params with these keys; a
            // missing key makes the dictionary indexer throw.
            get { return (IAbstractTaskTreeType)this._params["abstracttasktree"]; }
        }

        /// <summary>
        /// Gets a reference to all image acquisition settings.
        /// </summary>
        public IImageAcquisitionSettingsType ImageAcquisitionSettings
        {
            get { return (IImageAcquisitionSettingsType)this._params["imageacquisitionsettings"]; }
        }

        /// <summary>
        /// Gets a reference to all image processing tools by aggregating through keys.
        /// </summary>
        public ISerializableObservableCollection<IImageProcessingToolType> ImageProcessingTools
        {
            get
            {
                const string key = "imageprocessingtool";
                // A stored collection is returned as the same instance on every call, so changes
                // to it persist and raise the handler attached in the constructor.
                if (this._params.ContainsKey(key))
                {
                    return (SerializableObservableCollection<IImageProcessingToolType>)this._params[key];
                }

                // Fallback: gathers every tool node under all recipe items into a fresh
                // collection, so each call yields a new instance and adding to it does not change
                // the document.
                var ipts = new SerializableObservableCollection<IImageProcessingToolType>();
                const string query = "abstracttasktree/iartreeitem/imageprocessingtool";
                var childNotes = this.SelectNodes(query);
                foreach (IImageProcessingToolType item in childNotes)
                {
                    ipts.Add(item);
                }

                return ipts;
            }
        }

        public bool IsCurrentIarTreeItemEmpty
        {
            get { return this.CurrentIarTreeItem == null; }
        }

        public ISerializableObservableCollection<IImageProcessingToolType> CurrentIarTools
        {
            get
            {
                // Falls back to the document-wide list both when no recipe is selected and when
                // the selected recipe has no tool list of its own.
                if (this.CurrentIarTreeItem == null || this.CurrentIarTreeItem.ImageProcessingTools == null)
                {
                    return this.ImageProcessingTools;
                }

                return this.CurrentIarTreeItem.ImageProcessingTools;
            }
        }

        public IIarTreeItemType CurrentIarTreeItem { get; set; }

        public IImageAcquisitionRecipeBase DefaultIar
        {
            // First() throws when no recipe exists, so callers must ensure at least one recipe was
            // added.
            get { return this.ImageAcquisitionSettings.ImageAcquisitionRecipes.First(); }
        }

        public IEnumerable<IImageAcquisitionRecipeBase> Iars
        {
            get { return this.ImageAcquisitionSettings.ImageAcquisitionRecipes; }
        }

        public bool Contains(IImageAcquisitionRecipeBase recipe)
        {
            return this.ImageAcquisitionSettings.ImageAcquisitionRecipes.Contains(recipe);
        }

        /// <summary>
        /// Keeps the setup parameters of the tools in step with the collection: every removed or
        /// added tool's parameter object is passed together with the parameters of all tools still
        /// in the sender collection after the change.
        /// </summary>
        private void ImageProcessingToolsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (e.OldItems != null)
            {
                foreach (IImageProcessingToolType item in e.OldItems)
                {
                    // SetupParameters is a choice wrapper; its Item holds the actual parameter
                    // object.
                    var toolParams = ((IChoiceItem)item.SetupParameters).Item as SetupParameterBase;
                    toolParams.RemoveSetupParamenter(toolParams, (sender as ObservableCollection<IImageProcessingToolType>).Select(s => ((IChoiceItem)s.SetupParameters).Item).Cast<SetupParameterBase>());
                }
            }

            if (e.NewItems != null)
            {
                foreach (IImageProcessingToolType item in e.NewItems)
                {
                    var toolParams = ((IChoiceItem)item.SetupParameters).Item as SetupParameterBase;
                    toolParams.AddSetupParamenter(toolParams, (sender as ObservableCollection<IImageProcessingToolType>).Select(s => ((IChoiceItem)s.SetupParameters).Item).Cast<SetupParameterBase>());
                }
            }
        }

        public IImageAcquisitionRecipeType AddImageAcquisitionRecipe(IHardwareInfoBase hardwareInfo, IImageAcquisitionRecipeType iar = null)
        {
            // Refuses a new recipe once the tree holds as many recipe items as the schema allows;
            // for example, with MaxOccurs 4 and four items the call returns null and nothing is
            // created.
            if (this.AbstractTaskTree.IarTreeItems.Count >= (decimal)this.ImageAcquisitionSettings.ImageAcquisitionRecipes.MaxOccurs) return null;
            var recipe = new ImageAcquisitionRecipe((IExtendedXmlDocument)this.OwnerDocument, this._baseSchema);

            // Collects the lighting values the hardware reports, so the recipe offers only modes
            // the device can use.
            var internalLightingValues = new List<int>();
            
            foreach (var internalLightingMode in hardwareInfo.InternalLightingModes)
            {
                internalLightingValues.Add(internalLightingMode.ValueAttribute); 
            }

            // Iterates over a copy of the options because removing keys from the dictionary being
            // enumerated would throw.
            var internalLightingValuesInIar = new Dictionary<int, string>(((Param)recipe.InternalLightingMode).ItemsSource);
            foreach (var internalLightingValueInIar in internalLightingValuesInIar.Keys)
            {
                if (!internalLightingValues.Contains(internalLightingValueInIar))
                {
                    ((Param)recipe.InternalLightingMode).ItemsSource.Remove(internalLightingValueInIar);
                }
            }

            // Same trimming for gain values, applied only to the first cropping region of the new
            // recipe.
            var gainIncreasingValues = hardwareInfo.AllowedGainIncreasingValues.ToList();
            foreach (var key in new Dictionary<int,string>(((Param)recipe.CroppingRegions.First().GainIncreasing).ItemsSource).Keys.Where( i => !gainIncreasingValues.Contains(i)))
            {
                ((Param)recipe.CroppingRegions.First().GainIncreasing).ItemsSource.Remove(key);
            }

            // The recipe is registered in the acquisition settings and then wrapped in a tree
            // item, so both structures gain it together.
            this.ImageAcquisitionSettings.AddImageAcquisitinRecipe(recipe);

            var item = new IarTreeItem((IExtendedXmlDocument)this.OwnerDocument, this._baseSchema);
            item.ImageAcquisitionRecipe = recipe;
            this.AbstractTaskTree.IarTreeItems.Add(item);
            return recipe;
        }

        public void RemoveImageAcquisitionRecipe(IImageAcquisitionRecipeType recipe)
        {
            this.ImageAcquisitionSettings.RemoveImageAcquisitinRecipe(recipe);
            // First() throws if the recipe has no tree item; the lookup is by reference equality.
            var iarTreeItem = this.AbstractTaskTree.IarTreeItems.First(s => s.ImageAcquisitionRecipe == recipe);
            this.AbstractTaskTree.IarTreeItems.Remove(iarTreeItem);
            // The item's descendants are walked after it has left the tree, so their tools are
            // removed along with it.
            foreach (IImageProcessingToolTreeItemType child in iarTreeItem.ChildItems)
            {
                RemoveItemBranchFromToolsCollection(child);
            }
        }

        /// <summary>
        /// Disables parameter-change notification for the bulk removal and restores it afterwards.
        /// </summary>
        public void ClearIarTools(IIarTreeItemType selectedIarTreeItem)
        {
           
                this.IsEnabledParamChangedNotification = false;
                // Iterates over a copy because each removal changes the item's child list.
                foreach (var item in new ObservableCollection<IAbstractTreeItem>(selectedIarTreeItem.ChildItems))
                {
                    RemoveImageProcessingTool(item as IImageProcessingToolTreeItemType);
                }
                this.IsEnabledParamChangedNotification = true;
           
        }

        public void AddImageProcessingTool(IImageProcessingToolTreeItemType imageProcessingToolTreeItem, IAbstractTreeItem parent)
        {
            // The tree is linked first so the tool's parent context and the walk upward below can
            // see the new position.
            parent.AddChild(imageProcessingToolTreeItem, true);
            imageProcessingToolTreeItem.ImageProcessingTool.RefreshParentsContext(this.AbstractTaskTree.IarTreeItems, this.AbstractTaskTree.ImageProcessingToolTreeItems);
            var root = parent;
            // Climbs through the first parent of each level until a recipe item is reached; a
            // chain that ends without one makes First() throw.
            while (!(root is IIarTreeItemType))
            {
                //this should not be casted to IImageProcessingToolTreeItemType since a tool can also be directly under an IAR
                root = root.ParentItems.First();
            }

            // The tool's region is fitted to the first cropping region of that recipe, recursing
            // into any children it already has.
            var cr = (((IIarTreeItemType)root as IIarTreeItemType).ImageAcquisitionRecipe).CroppingRegions.First().CroppingRegionRoi;
            this.CorrectParsedIptRoi(imageProcessingToolTreeItem, cr);

            // The tool goes in the tool list of the recipe it is placed under, which that recipe's
            // tree item writes (MoveImageProcessingTool keeps it so). CurrentIarTools follows the
            // recipe selected in the view and, with none, is a copy nothing writes.
            ((IIarTreeItemType)root).ImageProcessingTools.Add(imageProcessingToolTreeItem.ImageProcessingTool);
            // Called after every add or remove so listeners re-read the per-kind tool lists.
            this.RaiseIptCollections();


        }

        public void RemoveImageProcessingTool(IImageProcessingToolTreeItemType imageProcessingToolTreeItem)
        {
            // Children of the removed item are handed to its first parent, so a filter's tools
            // move up one level instead of being lost.
            var newParent = imageProcessingToolTreeItem.ParentItems.FirstOrDefault();
            // Taken before the item leaves the tree: its tool is removed from that recipe's list.
            var parentIar = imageProcessingToolTreeItem.ParentIar;

            // ToList takes a snapshot because each move detaches the child from this item.
            foreach (var item in imageProcessingToolTreeItem.ChildItems.ToList())
            {
                this.MoveImageProcessingTool(item, newParent);
            }

            // Detaches from every parent, iterating over a copy since RemoveChild changes
            // ParentItems.
            foreach (var item in new ObservableCollection<IAbstractTreeItem>(imageProcessingToolTreeItem.ParentItems))
            {
                item.RemoveChild(imageProcessingToolTreeItem, true);
            }

            parentIar.ImageProcessingTools.Remove(imageProcessingToolTreeItem.ImageProcessingTool);
            this.RaiseIptCollections();
        }

        /// <summary>
        /// Counts the descendants of an item, descending only into filters. Example: a child filter
        /// holding two readers plus one reader child gives (2 + 1) + 1 = 4.
        /// </summary>
        private static int CountImageProcessingTools(IImageProcessingToolTreeItemType imageProcessingToolTreeItem)
        {
            int i = 0;
            foreach (var child in imageProcessingToolTreeItem.ChildItems)
            {
                if (child.ImageProcessingTool.IsFilter)
                {
                    i += CountImageProcessingTools(child) + 1;
                }
                else
                {
                    i++;
                }
            }

            return i;
        }

        public void MoveImageProcessingTool(IImageProcessingToolTreeItemType imageProcessingToolTreeItem, IAbstractTreeItem newParent)
        {
            // Capacity is checked only when the move crosses into another recipe; moves within the
            // same recipe skip the limit of ten.
            if (newParent is IIarTreeItemType && !newParent.Equals(imageProcessingToolTreeItem.ParentIar))
            {
                // A target without a tool list, or one already holding ten tools, rejects the move
                // silently.
                if (((IIarTreeItemType)newParent).ImageProcessingTools == null || ((IIarTreeItemType)newParent).ImageProcessingTools.Count == 10)
                {
                    return;
                }
                if (imageProcessingToolTreeItem.ImageProcessingTool.IsFilter)
                {

                    // A filter brings its whole branch; with seven tools in the target and a
                    // filter holding three descendants, 7 + 4 = 11 exceeds ten and the move is
                    // rejected.
                    int totalTools = 1 + CountImageProcessingTools(imageProcessingToolTreeItem);

                    if (((IIarTreeItemType)newParent).ImageProcessingTools.Count + totalTools > 10)
                    {
                        return;
                    }

                }
               
            }
            else if (newParent is IImageProcessingToolTreeItemType && !((IImageProcessingToolTreeItemType)newParent).ParentIar.Equals(imageProcessingToolTreeItem.ParentIar))
            {
                if (((IImageProcessingToolTreeItemType)newParent).ParentIar.ImageProcessingTools == null || ((IImageProcessingToolTreeItemType)newParent).ParentIar.ImageProcessingTools.Count == 10)
                {
                    return;
                }

                if (imageProcessingToolTreeItem.ImageProcessingTool.IsFilter)
                {
                    int totalTools = 1 + CountImageProcessingTools(imageProcessingToolTreeItem);

                    if (((IImageProcessingToolTreeItemType)newParent).ParentIar.ImageProcessingTools.Count + totalTools > 10)
                    {
                        return;
                    }
                }
             
            }

            // Recipe tool lists are updated only when the first recipe item has a tool list, which
            // is taken as the sign that recipes keep their own lists.
            if (this.AbstractTaskTree.IarTreeItems.Any() && this.AbstractTaskTree.IarTreeItems.First().ImageProcessingTools != null)
            {
                // Runs while the item still hangs under its old parent, so ParentIar still names
                // the source recipe.
                this.MoveImageProcessingToolsTree(imageProcessingToolTreeItem, newParent);
            }

            // Dropping onto the current parent ends here, after the list update but without
            // relinking or raising events.
            if (newParent.ChildItems.Contains(imageProcessingToolTreeItem))
            {
                return;
            }

            foreach (var item in new ObservableCollection<IAbstractTreeItem>(imageProcessingToolTreeItem.ParentItems))
            {
                item.RemoveChild(imageProcessingToolTreeItem, true);
            }

            // Once relinked, the tool is resized to fit inside its new parent.
            newParent.AddChild(imageProcessingToolTreeItem, true);
            imageProcessingToolTreeItem.ImageProcessingTool.ResizeToFit(newParent);

            ((imageProcessingToolTreeItem.ImageProcessingTool.SetupParameters as PluginObjects.ToolsSetupParameters.SetupParameters).Roi).OuterCroppingRegionRoi =
                (newParent is IIarTreeItemType)
                    ? ((CroppingRegion)(newParent as IIarTreeItemType).ImageAcquisitionRecipe.CroppingRegion).CroppingRegionRoi
                    : (((newParent as IImageProcessingToolTreeItemType).ImageProcessingTool.SetupParameters as PluginObjects.ToolsSetupParameters.SetupParameters).Roi).OuterCroppingRegionRoi;
            this.InvokeAtomicChangeEvent(false, true);

            // ParentChanged is raised with the moved item as the sender and null arguments.
            if (this.ParentChanged != null)
            {
                this.ParentChanged(imageProcessingToolTreeItem, null);
            }
        }

        /// <summary>
        /// Moves the tool from the source recipe's list to the target recipe's list, reaching the
        /// target recipe through the parent tool when needed.
        /// </summary>
        private void MoveImageProcessingToolsTree(IImageProcessingToolTreeItemType imageProcessingToolTreeItem, IAbstractTreeItem newParent)
        {
            imageProcessingToolTreeItem.ParentIar.ImageProcessingTools.Remove(imageProcessingToolTreeItem.ImageProcessingTool);
            if (newParent is IIarTreeItemType)
            {
                (newParent as IIarTreeItemType).ImageProcessingTools.Add(imageProcessingToolTreeItem.ImageProcessingTool);
            }
            else
            {
                (newParent as IImageProcessingToolTreeItemType).ParentIar.ImageProcessingTools.Add(imageProcessingToolTreeItem.ImageProcessingTool);
            }

            // Filters carry their whole branch, so each child tool follows recursively to the same
            // target.
            if (imageProcessingToolTreeItem.ImageProcessingTool.IsFilter)
            {
                foreach (IImageProcessingToolTreeItemType child in (imageProcessingToolTreeItem as ImageProcessingToolTreeItem).IptTreeItems)
                {
                    this.MoveImageProcessingToolsTree(child, newParent);
                }
            }
        }

        /// <summary>
        /// Recurses through every descendant so the tool of each item in the branch is removed, not
        /// only the top one.
        /// </summary>
        private void RemoveItemBranchFromToolsCollection(IImageProcessingToolTreeItemType imageProcessingToolTreeItem)
        {
            this.CurrentIarTools.Remove(imageProcessingToolTreeItem.ImageProcessingTool);
            foreach (IImageProcessingToolTreeItemType child in imageProcessingToolTreeItem.ChildItems)
            {
                RemoveItemBranchFromToolsCollection(child);
            }
        }

        #endregion

        #region Overrides of DomainObjectBase

        /// <summary>
        /// Overriding the XmlNode.PreSerialize method in order to
        /// correct the roi to the new cropping region bounds.
        /// </summary>
        /// <param name="xmlDoc">The document where the element is being added to.</param>
        /// <param name="element">The XML element being re-created.</param>
        /// <returns>False, if element shall NOT be created in the XML document.</returns>
        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            // Recipe items without a recipe are skipped; every other tool is corrected against the
            // first cropping region of its recipe.
            foreach (var it in this.AbstractTaskTree.IarTreeItems)
            {
                if (it.ImageAcquisitionRecipe != null)
                {
                    var cr = it.ImageAcquisitionRecipe.CroppingRegions.First().CroppingRegionRoi;
                    foreach (var child in it.ChildItems)
                    {
                        this.CorrectIptRoi(child, cr);
                    }
                }

            }

            // Always true, so the element is always written.
            return true;
        }

        /// <summary>
        /// Applies the correcting region to the tool and then to every descendant, depth first.
        /// </summary>
        private void CorrectIptRoi(IImageProcessingToolTreeItemType iptTreeItem, ICrRoiType croppingRegionRoi)
        {
            (((IChoiceItem)iptTreeItem.ImageProcessingTool.SetupParameters).Item as ISetupParameter).SearchingRoi.SetCorrectingRoi(croppingRegionRoi);

            foreach (var child in iptTreeItem.ChildItems)
            {
                this.CorrectIptRoi(child, croppingRegionRoi);
            }
        }

        /// <summary>
        /// Corrects the location of every tool against its recipe's first cropping region; unlike
        /// PreSerialize it does not skip items without a recipe, so such an item throws here.
        /// </summary>
        internal void CorrectParsedIptRoi()
        {
            foreach (var it in this.AbstractTaskTree.IarTreeItems)
            {
                var cr = it.ImageAcquisitionRecipe.CroppingRegions.First().CroppingRegionRoi;
                foreach (var child in it.ChildItems)
                {
                    this.CorrectParsedIptRoi(child, cr);
                }
            }
        }

        /// <summary>
        /// Same depth-first walk as CorrectIptRoi, but calls CorrectLocation rather than
        /// SetCorrectingRoi.
        /// </summary>
        private void CorrectParsedIptRoi(IImageProcessingToolTreeItemType iptTreeItem, ICrRoiType croppingRegionRoi)
        {
            (((IChoiceItem)iptTreeItem.ImageProcessingTool.SetupParameters).Item as ISetupParameter).SearchingRoi.CorrectLocation(croppingRegionRoi);

            foreach (var child in iptTreeItem.ChildItems)
            {
                this.CorrectParsedIptRoi(child, croppingRegionRoi);
            }
        }

        #endregion

        /// <summary>
        /// Maps a setup-parameter type name to a new tool bound to this document and schema,
        /// passing the searched symbology through; any other name yields null.
        /// </summary>
        public IImageProcessingToolType GetImageProcessingTool(string toolName, string searchingsymbology = null)
        {
            IImageProcessingToolType ipt = null;
            if (toolName == "setupParameter1DDecoderType")
            {
                return new BarcodeReader("imageprocessingtool", (IExtendedXmlDocument)this.OwnerDocument, this._baseSchema, searchingsymbology);
            }

            if (toolName == "setupParameter2DDecoderType")
            {
                return new DatamatrixReader("imageprocessingtool", (IExtendedXmlDocument)this.OwnerDocument, this._baseSchema, searchingsymbology);
            }

            if (toolName == "setupParameterPostalCodesDecoderType")
            {
                return new PostalCodeReader("imageprocessingtool", (IExtendedXmlDocument)this.OwnerDocument, this._baseSchema, searchingsymbology);
            }

            if (toolName == "setupParameterVericodeDecoderType")
            {
                return new VericodeReader("imageprocessingtool", (IExtendedXmlDocument)this.OwnerDocument, this._baseSchema, searchingsymbology);
            }

            if (toolName == "setupParameterFilterType")
            {
                return new Filter("imageprocessingtool", (IExtendedXmlDocument)this.OwnerDocument, this._baseSchema, searchingsymbology);
            }

            if (ipt != null)
            {
                ((ipt.SetupParameters as IChoiceItem).Item as ISetupParameter).SupportedParentItems.Add(typeof(IImageAcquisitionRecipeType).Name, (uint)int.MaxValue);
            }

            return ipt;
        }

        protected override string GetXsdTypeName()
        {
            // XSD type used to validate this element.
            return "attType";
        }

        protected override string GetElementName()
        {
            // Element name is the lowercased class name, "att".
            return typeof(Att).Name.ToLower();
        }

        /// <summary>
        /// Notifies listeners for the five tool-list names given here.
        /// </summary>
        private void RaiseIptCollections()
        {
            this.RaisePropertyChanged("OneDDecoders");
            this.RaisePropertyChanged("TwoDDecoders");
            this.RaisePropertyChanged("PostalDecoders");
            this.RaisePropertyChanged("VericodeDecoders");
            this.RaisePropertyChanged("Filters");
        }
    }
}
