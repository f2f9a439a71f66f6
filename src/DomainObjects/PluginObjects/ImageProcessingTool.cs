/*
 * Defines the domain object for one image processing tool, whose parameters live in the base
 * class's _params dictionary under fixed keys such as "setupparameters", "successconditions",
 * "outputformatconditions" and "toolbehaviour". The setup parameters hold a choice item, and the
 * type of its Item decides what kind of tool this is: filter, autolearn or a specific decoder. The
 * tool also works out which tree items can act as its parent, keeps SelectedParent in step with
 * the job tree, and moves its tree item when a new parent is chosen. ToolResult changes feed
 * LogicalResult. PreSerialize writes the parameters back to XML by their runtime type.
 */
using System;
using System.Xml;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Xml.Schema;
using System.Collections.ObjectModel;

using BaseInterfaces.Enums;
using Common;
using Common.Interfaces.DomainObjects;
using Common.Helpers;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;
using DomainObjects.PluginObjects.ToolsOutputFormatConditions;
using DomainObjects.PluginObjects.ToolSuccessConditions;
using DomainObjects.PluginObjects.ToolsSetupParameters;
using System.Collections;
using ApplicationDiagnostics;
using Common.Enums;

namespace DomainObjects.PluginObjects
{
    /// <summary>
    /// Class for image processing tool element
    /// </summary>
    public class ImageProcessingTool : DomainObjectBase, IImageProcessingToolType, IDisposable
    {
        /// <summary>
        /// Holds arbitrary result objects; its property setter swaps the whole collection without
        /// raising a change notification, unlike ToolResult.
        /// </summary>
        private ObservableCollection<object> _currentResults = new ObservableCollection<object>(); 

        public bool IsAutolearnTool
        {
            get
            {
                // The kind of tool is read from the runtime type of the setup parameters' choice
                // item, not from a stored flag.
                return ((IChoiceItem)SetupParameters).Item is AutoLearnSetupParameters;
            }
        }

        public bool IsExpandedCodeFilters { get; set; }

        public bool IsExpandedCodeSymbology { get; set; }

        public ObservableCollection<object> CurrentResults
        {
            get { return _currentResults; }
            set { _currentResults = value; }
        }


        /// <summary>
        /// Get setup parameters
        /// </summary>
        public ISetupParametersType SetupParameters
        {
            get
            {
                // Throws if the base class has not populated the "setupparameters" key, and every
                // kind check in this class reads through this property.
                return ((ISetupParametersType)_params["setupparameters"]);
            }
        }
        public void SetItemsXpath()
        {
        }
        /// <summary>
        /// Get success conditions
        /// </summary>
        public ISuccessConditionsType SuccessConditions
        {
            get
            {
                return ((ISuccessConditionsType)_params["successconditions"]);
            }
        }
        /// <summary>
        /// Get output format conditions
        /// </summary>
        public IOutputFormatConditionsType OutputFormatConditions
        {
            get
            {
                return ((IOutputFormatConditionsType)_params["outputformatconditions"]);
            }
        }
        /// <summary>
        /// Tool behaviour
        /// </summary>
        public ToolBehaviours ToolBehaviour
        {
            get
            {
                // The behaviour is stored as a plain int parameter and cast to the enum on each
                // read and write.
                return (ToolBehaviours)((Param<int>)_params["toolbehaviour"]).Value;
            }
            set
            {
                ((Param<int>)_params["toolbehaviour"]).Value = (int)value;
            }
        }


        /// <summary>
        /// Collection of results
        /// </summary>
        public ObservableCollection<IToolResultType> ToolResult
        {
            get
            {
                return _toolResult;
            }
            set
            {
                
                // Replacing the collection does not move the CollectionChanged handler attached in
                // the constructor, so LogicalResult tracks only the original collection unless the
                // handler is hooked again.
                _toolResult = value;
                RaisePropertyChanged("ToolResult");
            }
        }
        // field for <see cref="LogicalResult"/>.
        private bool _logicalResult;
        /// <summary>
        /// Logic tool result
        /// </summary>
        public bool LogicalResult
        {
            get
            {
                return _logicalResult;
            }
            set
            {
                // The equality guard means PropertyChanged is raised only when the value actually
                // flips.
                if (_logicalResult == value) return;
                _logicalResult = value;
                RaisePropertyChanged("LogicalResult");
            }
        }

        // field for <see cref="_instancesCount"/>.
        private static int _instancesCount = 0;
        // field for <see cref="_key"/>.
        private int _key = 0;
        // field for <see cref="_toolResult"/>.
        private ObservableCollection<IToolResultType> _toolResult;
        /// <summary>
        /// Key
        /// </summary>
        public int Key
        {
            get
            {
                return _key;
            }
            set
            {

                // Besides storing the key, this lifts the shared static counter above it. For
                // example, with the counter at 3, Key = 5 sets it to 6; with the counter at 5, Key
                // = 5 leaves it unchanged because the test is a strict greater-than.
                _key = value;
                if (value > _instancesCount)
                {
                    _instancesCount = value + 1;
                }
            }
        }
        /// <summary>
        /// Event raised when name property changes.
        /// </summary>
        public event EventHandler<EventArgs> NameChanged;

        /// <summary>
        /// Shrinks this tool's working ROI so that it fits inside the working ROI of a tool that
        /// will become its parent. Both ROIs are read from the "workingroi" entry of the setup
        /// parameters' choice item.
        /// </summary>
        public void ResizeToFit(IAbstractTreeItem newParent)
        {
            // The old ROI values are read before the parent type is checked, so this tool must
            // already have a workingroi even when the method then does nothing.
            ILocationType roiCenterPositionOld = ((IParamTool<string, object>)((IParamTool<string, object>)((IChoiceItem)SetupParameters).Item as IDomainObject)["workingroi"] as IDomainObject)["location"] as ILocationType;
            ISizeType roiSizeOld = ((IParamTool<string, object>)((IParamTool<string, object>)((IChoiceItem)SetupParameters).Item as IDomainObject)["workingroi"] as IDomainObject)["size"] as ISizeType;
            // Under an image acquisition recipe the ROI is left untouched, and any parent type
            // other than a tool tree item also falls through with no change.
            if (newParent is IIarTreeItemType) return;
            if (newParent is IImageProcessingToolTreeItemType)
            {
                ILocationType roiCenterPositionNew = ((IParamTool<string, object>)((IParamTool<string, object>)((IChoiceItem)((IImageProcessingToolTreeItemType)newParent).ImageProcessingTool.SetupParameters).Item as IDomainObject)["workingroi"] as IDomainObject)["location"] as ILocationType;
                ISizeType roiSizeNew = ((IParamTool<string, object>)((IParamTool<string, object>)((IChoiceItem)((IImageProcessingToolTreeItemType)newParent).ImageProcessingTool.SetupParameters).Item as IDomainObject)["workingroi"] as IDomainObject)["size"] as ISizeType;
                // Each dimension is clamped on its own. For example, a 300x80 ROI under a 200x100
                // parent becomes 200x80.
                if (roiSizeOld.Width > roiSizeNew.Width) roiSizeOld.Width = roiSizeNew.Width;
                if (roiSizeOld.Height > roiSizeNew.Height) roiSizeOld.Height = roiSizeNew.Height;
                if (!(roiCenterPositionOld is ExtendedLocation))
                {
                    // The ROI's span along X is compared with the parent's span. For example, a
                    // parent centred at 100 with width 50 spans 75..125; a child centred at 120
                    // with width 20 spans 110..130, which passes 125, so the child is re-centred
                    // on X = 100. The Y axis is handled the same way below.
                    if (roiCenterPositionOld.DoubleX - roiSizeOld.Width / 2 < roiCenterPositionNew.X - roiSizeNew.Width / 2 ||
                        roiCenterPositionOld.DoubleX + roiSizeOld.Width / 2 > roiCenterPositionNew.X + roiSizeNew.Width / 2)
                    {
                        roiCenterPositionOld.DoubleX = roiCenterPositionNew.X;
                    }
                    if (roiCenterPositionOld.DoubleY - roiSizeOld.Height / 2 < roiCenterPositionNew.Y - roiSizeNew.Height / 2 ||
                        roiCenterPositionOld.DoubleY + roiSizeOld.Height / 2 > roiCenterPositionNew.Y + roiSizeNew.Height / 2)
                    {
                        roiCenterPositionOld.DoubleY = roiCenterPositionNew.Y;
                    }
                }
                else
                {
                    // For an ExtendedLocation the bounds test still uses DoubleX and DoubleY, but
                    // the correction is written to PvX and PvY instead.
                    if ((roiCenterPositionOld as ExtendedLocation).DoubleX - roiSizeOld.Width / 2 < roiCenterPositionNew.X - roiSizeNew.Width / 2 ||
                        (roiCenterPositionOld as ExtendedLocation).DoubleX + roiSizeOld.Width / 2 > roiCenterPositionNew.X + roiSizeNew.Width / 2)
                    {
                        (roiCenterPositionOld as ExtendedLocation).PvX = roiCenterPositionNew.X;
                    }
                    if ((roiCenterPositionOld as ExtendedLocation).DoubleY - roiSizeOld.Height / 2 < roiCenterPositionNew.Y - roiSizeNew.Height / 2 ||
                        (roiCenterPositionOld as ExtendedLocation).DoubleY + roiSizeOld.Height / 2 > roiCenterPositionNew.Y + roiSizeNew.Height / 2)
                    {
                        (roiCenterPositionOld as ExtendedLocation).PvY = roiCenterPositionNew.Y;
                    }
                }
            }
        }
        /// <summary>
        /// Get value of the <see cref="IsFilter"/> property
        /// </summary>
        public bool IsFilter
        {
            get
            {
                // True when the setup parameters' choice item implements the filter setup
                // interface. The constructor uses this to force the Filter behaviour.
                return ((IChoiceItem)SetupParameters).Item is ISetupParameterFilterType;
            }
        }
        /// <summary>
        /// Rebuilds ParentsContext, the list of items this tool may be attached to. It holds every
        /// image acquisition tree item that has a recipe, plus every filter tool other than this
        /// tool itself, its direct child tool items, and filters that sit below this tool in a
        /// filter chain. It then syncs _selectedParent to whichever candidate already contains this
        /// tool's tree item. Callers may pass both lists in to avoid re-running the XPath queries.
        /// </summary>
        public void RefreshParentsContext(IEnumerable<IAbstractTreeItem> iarTreeItems = null, IEnumerable<IAbstractTreeItem> toolTreeItems = null)
        {
            try
            {
                if (iarTreeItems == null)
                { iarTreeItems = SelectNodes("/job//iartreeitem").Cast<IAbstractTreeItem>().Where(s => (s as IIarTreeItemType).ImageAcquisitionRecipe != null); }
                if (toolTreeItems == null)
                { toolTreeItems = SelectNodes("/job//tooltreeitem").Cast<IAbstractTreeItem>(); }
                // First throws if no tool tree item references this tool. The catch below then
                // ends the refresh without rethrowing, and both ParentsContext and SelectedParent
                // keep their previous values.
                _correspondingToolTreeItem = toolTreeItems.First(s => (s as IImageProcessingToolTreeItemType).ImageProcessingTool == this);
                // Only direct tooltreeitem children are excluded here; deeper descendants that are
                // filters are excluded by IsFilterFromSameTree.
                IEnumerable<IAbstractTreeItem> childItems = ((_correspondingToolTreeItem as XmlElement).SelectNodes("tooltreeitem").Cast<IAbstractTreeItem>());
                IEnumerable<IAbstractTreeItem> toolTreeItemsOwnFilters =
                    toolTreeItems.Where(s => (s as IImageProcessingToolTreeItemType).ImageProcessingTool.IsFilter &&
                                             s != _correspondingToolTreeItem && 
                                             !childItems.Contains(s) &&
                                             !IsFilterFromSameTree(s));
                ParentsContext = new ObservableCollection<IAbstractTreeItem>(iarTreeItems.Union(toolTreeItemsOwnFilters));
                IAbstractTreeItem selectedParent = ParentsContext.FirstOrDefault(s => s.ChildItems.Contains(_correspondingToolTreeItem));
                // The backing field is set directly instead of through the SelectedParent setter,
                // so a refresh never triggers a move in the tree.
                if (selectedParent == null ||
                    _correspondingToolTreeItem == null ||
                    _selectedParent == selectedParent) return;

                _selectedParent = selectedParent;
                RaisePropertyChanged("SelectedParent");
            }
            catch (Exception)
            {
                return;
            }
        }

        /// <summary>
        /// Walks upward through the first parent of each item for as long as that parent is a
        /// filter tool. It returns true once a parent is this tool. For example, in the chain this
        /// → F1 → F2, calling it on F2 checks F1 and then this, and returns true.
        /// </summary>
        private bool IsFilterFromSameTree(IAbstractTreeItem filter)
        {
            if (filter.ParentItems.Any() && filter.ParentItems.First() != null && filter.ParentItems.First() is IImageProcessingToolTreeItemType &&
                (filter.ParentItems.First() as IImageProcessingToolTreeItemType).ImageProcessingTool.IsFilter)
            {
                if ((filter.ParentItems.First() as IImageProcessingToolTreeItemType).ImageProcessingTool.Equals(this)) return true;
                return IsFilterFromSameTree(filter.ParentItems.First());
            }
            return false;
        }

        public IAbstractTreeItem SelectedParent
        {
            get
            {
                return _selectedParent;
            }
            set
            {
                // Null values, a tool with no resolved tree item (RefreshParentsContext has not
                // succeeded yet), and re-selecting the current parent are all ignored.
                if (value == null||
                    _correspondingToolTreeItem == null||
                    _selectedParent == value) return;
                _selectedParent = value;
                // The owning Att is looked up either as the direct parent node or three levels up.
                // If neither is an Att, the field still changes and the notification is still
                // raised, but no move happens.
                if (SelectSingleNode("..") is Att)
                {
                    (SelectSingleNode("..") as Att).MoveImageProcessingTool((IImageProcessingToolTreeItemType)_correspondingToolTreeItem, value);
                }
                else if (SelectSingleNode("../../..") is Att)
                {
                    (SelectSingleNode("../../..") as Att).MoveImageProcessingTool((IImageProcessingToolTreeItemType)_correspondingToolTreeItem, value);
                }
                RaisePropertyChanged("SelectedParent");
            }
        }
        /// <summary>
        /// Filled by RefreshParentsContext and replaced as a whole collection on each refresh.
        /// </summary>
        private ObservableCollection<IAbstractTreeItem> _parentsContext;
        public ObservableCollection<IAbstractTreeItem> ParentsContext
        {
            get
            {
                return _parentsContext;
            }
            set
            {
                _parentsContext = value;
                RaisePropertyChanged("ParentsContext");
            }
        }
        /// <summary>
        /// Kept in step with the tree by RefreshParentsContext and changed by the user through
        /// SelectedParent.
        /// </summary>
        private IAbstractTreeItem _selectedParent;
        /// <summary>
        /// The job tree item that references this tool. It is resolved in RefreshParentsContext and
        /// stays null until that method succeeds.
        /// </summary>
        private IAbstractTreeItem _correspondingToolTreeItem;
        public ImageProcessingTool(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            // The handler is attached after assignment, so it follows this particular collection
            // instance.
            ToolResult = new ObservableCollection<IToolResultType>();
            ToolResult.CollectionChanged += ToolResultCollectionChanged;
            IsExpandedCodeSymbology = true;
            // This reads SetupParameters, so the base constructor must already have created the
            // "setupparameters" entry.
            if (IsFilter) ToolBehaviour = ToolBehaviours.Filter;
        }

        /// <summary>
        /// Tool result changed
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ToolResultCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // The aggregate ANDs every result's Item.LogicalResult. An empty collection yields
            // false, one failing result yields false, and only a non-empty set of passing results
            // yields true.
            LogicalResult = (ToolResult.Any()) && ToolResult.Aggregate(true, (current, result) => current & result.Item.LogicalResult);
        }
        /// <summary>
        /// Get type name, associated with database xsd
        /// </summary>
        /// <returns></returns>
        protected override string GetXsdTypeName()
        {
            return "imageProcessingToolType";
        }

        /// <summary>
        /// Get element name
        /// </summary>
        /// <returns></returns>
        protected override string GetElementName()
        {
            // Uses typeof(ImageProcessingTool) rather than GetType(), so subclasses such as the
            // readers also serialize as the element "imageprocessingtool".
            return typeof(ImageProcessingTool).Name.ToLower();
        }

        private UserClassTypesEnum _currentUserType;
        /// <summary>
        /// current User Type
        /// </summary>
        public UserClassTypesEnum CurrentUserType
        {
            get { return _currentUserType; }
            set
            {
                _currentUserType = value;
                RaisePropertyChanged("CurrentUserType");
            }
        }

        /// <summary>
        /// Writes each parameter as a child element, dispatching on its runtime type. Int, bool and
        /// string parameters get an element named after their key. The three composite parameters
        /// are written through helpers that use fixed element names. Any other type is only logged
        /// and is left out of the output.
        /// </summary>
        protected override bool PreSerialize(XmlDocument xmlDoc, XmlElement element)
        {
            foreach (string key in _params.Keys)
            {
                if (_params[key] is Param<int>)
                {
                    XmlElement paramElement = xmlDoc.CreateElement(key);
                    (_params[key] as Param<int>).Serialize(xmlDoc, paramElement);
                    element.AppendChild(paramElement);
                }
                else if (_params[key] is Param<bool>)
                {
                    XmlElement paramElement = xmlDoc.CreateElement(key);
                    (_params[key] as Param<bool>).Serialize(xmlDoc, paramElement);
                    element.AppendChild(paramElement);
                }
                else if (_params[key] is Param<string>)
                {
                    XmlElement paramElement = xmlDoc.CreateElement(key);
                    (_params[key] as Param<string>).Serialize(xmlDoc, paramElement);
                    element.AppendChild(paramElement);
                }
                else if (_params[key] is SetupParameters)
                {
                    SerializeSetupParameters(xmlDoc, element);
                }
                else if (_params[key] is SuccessConditions)
                {
                    SerializeSuccessConditions(xmlDoc, element);
                }
                else if (_params[key] is OutputFormatConditions)
                {
                    SerializeOutputFormatConditions(xmlDoc, element);
                }
                else
                {
                    log(logLevels.Error, "ImageProcessingTool.Serialize - {0} of type {1} is unhandled!", key, _params[key].GetType().ToString());
                }
            }
            // The false return value is handed back to the base serializer, whose handling of it
            // is defined there.
            return false;
        }

        /// <summary>
        /// Serialize success conditions
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="imageProcessingToolElement"></param>
        private void SerializeSuccessConditions(XmlDocument xmlDoc, XmlElement imageProcessingToolElement)
        {
            // The element name is fixed rather than taken from the dictionary key; the same holds
            // for the two sibling helpers below.
            XmlElement successConditionsElement = xmlDoc.CreateElement("successconditions");
            Serialize(xmlDoc, successConditionsElement, (DomainObjectBase)SuccessConditions);
            imageProcessingToolElement.AppendChild(successConditionsElement);
        }

        /// <summary>
        /// Serialize output format conditions
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="imageProcessingToolElement"></param>
        private void SerializeOutputFormatConditions(XmlDocument xmlDoc, XmlElement imageProcessingToolElement)
        {
            XmlElement outputFormatConditions = xmlDoc.CreateElement("outputformatconditions");
            Serialize(xmlDoc, outputFormatConditions, (DomainObjectBase)OutputFormatConditions);
            imageProcessingToolElement.AppendChild(outputFormatConditions);
        }

        /// <summary>
        /// Serialize setup parameters
        /// </summary>
        /// <param name="xmlDoc"></param>
        /// <param name="imageProcessingToolElement"></param>
        private void SerializeSetupParameters(XmlDocument xmlDoc, XmlElement imageProcessingToolElement)
        {
            XmlElement setupParameters = xmlDoc.CreateElement("setupparameters");
            Serialize(xmlDoc, setupParameters, (DomainObjectBase)SetupParameters);
            imageProcessingToolElement.AppendChild(setupParameters);
        }

        /// <summary>
        /// Disposes only the setup parameters' Roi. This requires SetupParameters to be the
        /// concrete SetupParameters class, otherwise the cast yields null.
        /// </summary>
        public void Dispose()
        {
            (SetupParameters as SetupParameters).Roi.Dispose();
        }
    }
}
