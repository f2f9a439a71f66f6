/*
 * Keeps a result-analysis expression in two forms and keeps them in step: a list of labels, each
 * holding result elements, and a serialized result tree with a flat list of the elements that the
 * tree refers to. Any change to the labels, or to a label's items or referred fields, rebuilds the
 * element list, the tree and the display text. PostParse works the other way and rebuilds the
 * labels from a freshly parsed tree. In the tree, labels are joined by nodes built with
 * ResultElement(0, ...) and a label's items by nodes built with ResultElement(2, ...).
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Text;
using System.Xml.Schema;
using Common.Helpers;
using Common.Interfaces.DomainObjects;
using Common.Interfaces.Job.Base;
using DomainObjects.Base;
using DomainObjects.Helpers;

namespace DomainObjects.PluginObjects.ResultAnalys
{
    public class ExpressionType : DomainObjectBase, IExpressionType
    {
        private int _key;
        /// <summary>
        /// Display text produced by CreateExpression; it is not stored in _params.
        /// </summary>
        private string _expression;

        /// <summary>
        /// Labels starts empty and is hooked here, so from then on every add or remove renumbers
        /// the labels and rebuilds the tree. PostParse unhooks it while it refills the list.
        /// </summary>
        public ExpressionType(string name, IExtendedXmlDocument doc, XmlSchema schema)
            : base(name, doc, schema)
        {
            Labels = new SerializableObservableCollection<ILabel>();
            ((INotifyCollectionChanged)Labels).CollectionChanged += LabelsCollectionChanged;
        }

        /// <summary>
        /// Stored in _params under "resulttree". Only the first entry is used, as the holder whose
        /// ResultTreeItems carry the single root node. The getter can return null, which PostParse
        /// checks for.
        /// </summary>
        public ISerializableObservableCollection<IResultTreeType> ResultTree
        {
            get { return (SerializableObservableCollection<IResultTreeType>)_params["resulttree"]; }
            set
            {
                _params["resulttree"] = value; 
                RaisePropertyChanged("ResultTree");
            }
        }

        /// <summary>
        /// Holds the labels' items and also the operator elements that CreateTreeStructure creates
        /// while building the tree. Tree items refer to these by ParamId.
        /// </summary>
        public ISerializableObservableCollection<IResultElementType> ResultElementTypes
        {
            get { return (SerializableObservableCollection<IResultElementType>)_params["resultelement"]; }
            set
            {
                _params["resultelement"] = value; 
                RaisePropertyChanged("ResultElementTypes");
            }
        }

        /// <summary>
        /// Not kept in _params; after parsing, PostParse rebuilds it from the tree.
        /// </summary>
        public ISerializableObservableCollection<ILabel> Labels { get; set; }

        public int Key
        {
            get { return _key; }
            set
            {
                _key = value;
                RaisePropertyChanged("Key");
            }
        }

        protected override string GetXsdTypeName()
        {
            return "expressionType";
        }

        protected override string GetElementName()
        {
            return "expression";
        }

        /// <summary>
        /// Runs on every add, remove or reset of Labels.
        /// </summary>
        private void LabelsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            EnumerateLabels();
            if (!Labels.Any())
            {
                // The last label took its elements, tree and expression text with it.
                ResultElementTypes.Clear();
                if (ResultTree.Any())
                {
                    ResultTree.First().ResultTreeItems.Clear();
                }
                // CreateTreeStructure does nothing when there are no labels, so the text is
                // emptied here instead.
                CreateExpression();
            }
            CreateTreeStructure();

            // Removing before adding keeps one handler per label however often this runs. Labels
            // that were just added get their handlers here.
            foreach (var s in Labels)
            {
                s.ResultItems.CollectionChanged -= OnResultItemsCollectionChanged;
                s.ResultItems.CollectionChanged += OnResultItemsCollectionChanged;

                s.ReferedFields.CollectionChanged -= OnResultItemsCollectionChanged;
                s.ReferedFields.CollectionChanged += OnResultItemsCollectionChanged;
            }
            RaisePropertyChanged("Labels");
        }

        /// <summary>
        /// Changes to ReferedFields come here too, so newly added fields get their RefKey assigned
        /// by the rebuild.
        /// </summary>
        private void OnResultItemsCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // CreateTreeStructure rebuilds the expression, which follows the renames of its tools.
            CreateTreeStructure();
            RaisePropertyChanged("Labels");
        }

        /// <summary>
        /// Rebuilds only the expression text, not the tree.
        /// </summary>
        private void ToolItemChanged(object sender, EventArgs e)
        {
            CreateExpression();
        }

        /// <summary>
        /// The add fires LabelsCollectionChanged, which numbers the new label and rebuilds. Labels
        /// without items are left out of the tree and the text, so a new empty label changes
        /// neither.
        /// </summary>
        public void AddLabel()
        {
            Labels.Add(new Label());
        }

        /// <summary>
        /// A null tree leaves nothing to rebuild from. Notifications and the Labels handler are off
        /// while labels are added, so the parsed tree is read as it is and is not rebuilt from
        /// half-filled labels.
        /// </summary>
        protected override void PostParse()
        {
            if (ResultTree == null)
            {
                return;
            }
            IsEnabledParamChangedNotification = false;
            ((INotifyCollectionChanged)Labels).CollectionChanged -= LabelsCollectionChanged;
            // Runs with the handler detached, so clearing does not empty the parsed elements and
            // tree.
            Labels.Clear();
            if (ResultTree.Any())
            {
                InitCollection(ResultTree.First().ResultTreeItems);
            }
            EnumerateLabels();
            ((INotifyCollectionChanged)Labels).CollectionChanged += LabelsCollectionChanged;
            IsEnabledParamChangedNotification = true;
        }

        /// <summary>
        /// Walks down through operator nodes whose int value is 0 (the label joins) and turns every
        /// other referenced node into a label. Tree items whose RefKey matches no element are
        /// skipped. A tree built for labels A, B, C as op(op(A, B), C) yields A, B, C again, in
        /// that order.
        /// </summary>
        private void InitCollection(IEnumerable<IResultTreeItemType> resultTreeItemType)
        {

            foreach (var treeItem in resultTreeItemType)
            {
                var res = ResultElementTypes.FirstOrDefault(s => s.ParamId == treeItem.RefKey);
                if (res != null)
                {
                    if (res.IsOperator && (((IChoiceItem)res).Item as IParam<int>).Value == 0)
                    {
                        InitCollection(treeItem.ResultTreeItems);
                    }
                    else
                    {
                        AddLabel(treeItem);
                    }
                }
            }
        }

        /// <summary>
        /// ParsedParamId keeps the node's RefKey. A leaf gives a one-item label, and an operator
        /// node is flattened by FillLabel. Handlers are attached here directly because
        /// LabelsCollectionChanged is detached during parsing.
        /// </summary>
        private void AddLabel(IResultTreeItemType treeItem)
        {
            var label = new Label { ParsedParamId = treeItem.RefKey };
            Labels.Add(label);
            var resultElement = ResultElementTypes.First(s => s.ParamId == treeItem.RefKey);
            if (resultElement.IsOperator)
            {
                FillLabel(label, treeItem);
            }
            else
            {
                label.ResultItems.Add(resultElement);
            }
            label.ResultItems.CollectionChanged += OnResultItemsCollectionChanged;
            label.ReferedFields.CollectionChanged += OnResultItemsCollectionChanged;
        }

        /// <summary>
        /// Depth-first, first child first. Every non-operator descendant becomes an item of the
        /// label, whatever the operator's value. First throws if a child refers to an element that
        /// is not in ResultElementTypes.
        /// </summary>
        private void FillLabel(Label label, IResultTreeItemType treeItem)
        {
            foreach (var childTreeItem in treeItem.ResultTreeItems)
            {
                var resultElement = ResultElementTypes.First(s => s.ParamId == childTreeItem.RefKey);
                if(resultElement.IsOperator)
                {
                    FillLabel(label, childTreeItem);
                }
                else
                {
                    label.ResultItems.Add(resultElement);
                }
            }
        }

        /// <summary>
        /// Does nothing when there are no labels, so the elements of an analysis without labels
        /// stay; LabelsCollectionChanged empties the tree and expression when the last label
        /// goes. Labels with no items are left out of both the element list and the tree.
        /// </summary>
        public void CreateTreeStructure()
        {
            if (Labels.Any())
            {
                
                // Drops the operator elements from the previous build. Only the labels' items are
                // added back here, and ManageLabels adds fresh operators.
                ResultElementTypes.Clear();
                IsEnabledParamChangedNotification = false;
                foreach (var label in Labels.Where(s=>s.ResultItems.Any()))
                {
                    foreach (var resultElement in label.ResultItems)
                    {
                        ResultElementTypes.Add(resultElement);
                    }
                }
                if (ResultTree.Any())
                {
                    ResultTree.First().ResultTreeItems.Clear();
                }
                else
                {
                    // A root holder is created only when there is none; otherwise its items are
                    // cleared and the holder is reused.
                    ResultTree.Add(new ResultTreeType(OwnerDocument as IExtendedXmlDocument, _baseSchema));
                }
                // Empty labels are filtered out again. If every label is empty, ManageLabels
                // returns null and the holder stays empty.
                var item = ManageLabels(Labels.Where(s => s.ResultItems.Any()).ToObservableCollection());
                if(item != null)
                {
                    ResultTree.First().ResultTreeItems.Add(item);
                }
                IsEnabledParamChangedNotification = true;
                // Runs after notifications are restored, so the new text is announced.
                CreateExpression();
            }
        }

        /// <summary>
        /// If the label is not in the list, only the notification is raised. Otherwise
        /// LabelsCollectionChanged renumbers and rebuilds.
        /// </summary>
        public void RemoveLabel(ILabel label)
        {
            Labels.Remove(label);
            RaisePropertyChanged("Labels");
        }

        /// <summary>
        /// Example: labels holding [x, y] and [z] give "(x XOR y) AND (z)", with AND, XOR and the
        /// item names translated. Labels without items add nothing.
        /// </summary>
        private void CreateExpression()
        {
            var operatorAnd = DefaultInstances.LanguagesManager.Translate("AND", "Text");
            var operatorXor = DefaultInstances.LanguagesManager.Translate("XOR", "Text");
            var sb = new StringBuilder(string.Empty);
            foreach (var label in Labels)
            {
                if (label.ResultItems.Any())
                {
                    if (label != Labels[0])
                    {
                        sb.Append(" ");
                        sb.Append(operatorAnd);
                        sb.Append(" ");
                    }
                    sb.Append("(");
                    foreach (var resultItem in label.ResultItems)
                    {
                        // The text shows the tool's name, so a rename rebuilds it; removed then
                        // added, so one rename rebuilds it once. This also reaches tools of loaded
                        // labels, once the task has resolved them.
                        resultItem.Tool.SetupParameters.NameChanged -= ToolItemChanged;
                        resultItem.Tool.SetupParameters.NameChanged += ToolItemChanged;
                        if (resultItem != label.ResultItems[0])
                        {
                            sb.Append(" ");
                            sb.Append(operatorXor);
                            sb.Append(" ");
                        }
                        // The item text is the translated ItemName of the tool's setup-parameter
                        // choice.
                        sb.Append(DefaultInstances.LanguagesManager.Translate((((IChoiceItem)resultItem.Tool.SetupParameters).Item as ISetupParameter).ItemName, "Text"));
                    }
                    sb.Append(")");
                }
            }
            Expression = sb.ToString();
            RaisePropertyChanged("Labels");
        }

        public string Expression
        {
            get { return _expression; }
            set
            {
                _expression = value;
                RaisePropertyChanged("Expression");
            }
        }

        /// <summary>
        /// Numbers labels 1, 2, 3, ... in list order, so removing a label renumbers every label
        /// after it.
        /// </summary>
        private void EnumerateLabels()
        {
            var key = 0;
            foreach (var label in Labels)
            {
                label.Key = ++key;
            }
        }

        /// <summary>
        /// Builds the label part of the tree from the front of the list, with andOperator carrying
        /// the part built so far. For labels A, B, C, the default case makes op(A, B) and then case
        /// 1 makes op(op(A, B), C). A single label returns its own subtree with no joining node. No
        /// labels returns andOperator, which is null on the first call.
        /// </summary>
        private IResultTreeItemType ManageLabels(ObservableCollection<ILabel> labels, IResultTreeItemType andOperator = null)
        {
            switch (labels.Count)
            {
                case 0:
                    return andOperator;
                case 1:
                    if (andOperator == null)
                    {
                        return ManageResultElements(labels[0], labels[0].ResultItems);
                    }
                    var resultTreeItem = ManageResultElements(labels[0], labels[0].ResultItems);
                    var operatorXor = new ResultElement(0, OwnerDocument as IExtendedXmlDocument, _baseSchema);
                    ResultElementTypes.Add(operatorXor);
                    var treeItem = CreateResultTreeItem(operatorXor);
                    treeItem.ResultTreeItems.Add(andOperator);
                    treeItem.ResultTreeItems.Add(resultTreeItem);
                    return treeItem;
                default:
                    if(andOperator != null)
                    {
                        var resultTreeItem0 = ManageResultElements(labels[0], labels[0].ResultItems);
                        var operatorXor0 = new ResultElement(0, OwnerDocument as IExtendedXmlDocument, _baseSchema);
                        ResultElementTypes.Add(operatorXor0);
                        var treeItem0 = CreateResultTreeItem(operatorXor0);
                        treeItem0.ResultTreeItems.Add(andOperator);
                        treeItem0.ResultTreeItems.Add(resultTreeItem0);
                        // Except drops labels[0] and yields distinct labels, so each remaining
                        // label is taken once.
                        labels = new ObservableCollection<ILabel>(labels.Except(new ObservableCollection<ILabel> { labels[0] }));

                        return ManageLabels(labels, treeItem0);
                    }
                    var resultTreeItem1 = ManageResultElements(labels[0], labels[0].ResultItems);
                    var resultTreeItem2 = ManageResultElements(labels[1], labels[1].ResultItems);
                    var operatorAnd1 = new ResultElement(0, OwnerDocument as IExtendedXmlDocument, _baseSchema);
                    ResultElementTypes.Add(operatorAnd1);
                    var treeItem1 = CreateResultTreeItem(operatorAnd1);
                    treeItem1.ResultTreeItems.Add(resultTreeItem1);
                    treeItem1.ResultTreeItems.Add(resultTreeItem2);
                    labels = new ObservableCollection<ILabel>(labels.Except(new ObservableCollection<ILabel> { labels[0], labels[1] }));
                    return ManageLabels(labels, treeItem1);
            }
        }

        /// <summary>
        /// Uses the same scheme for one label's items, but the new leaf goes before the node built
        /// so far: [x, y, z] gives op(z, op(x, y)). At the end, every referred field of the label
        /// gets the RefKey of the label's top node, or the element's ParamId for a one-item label.
        /// </summary>
        private IResultTreeItemType ManageResultElements(ILabel label, ObservableCollection<IResultElementType> resultElements, IResultTreeItemType xorOperator = null)
        {
            switch (resultElements.Count)
            {
                // With no accumulated node this returns null and leaves the fields alone.
                // CreateTreeStructure passes only labels that have items.
                case 0:
                    if(xorOperator != null)
                    {
                        foreach (var field in label.ReferedFields)
                        {
                            ((IReferencable)field).RefKey = xorOperator.RefKey;
                        }
                    }
                    return xorOperator;
                case 1:
                    if (xorOperator == null)
                    {
                        foreach (var field in label.ReferedFields)
                        {
                            ((IReferencable)field).RefKey = resultElements[0].ParamId;
                        }
                        return CreateResultTreeItem(resultElements[0]);
                    }
                    var operatorAnd = new ResultElement(2, OwnerDocument as IExtendedXmlDocument, _baseSchema);
                    ResultElementTypes.Add(operatorAnd);
                    var treeItem = CreateResultTreeItem(operatorAnd);
                    var resultTreeItem = CreateResultTreeItem(resultElements[0]);
                    treeItem.ResultTreeItems.Add(resultTreeItem);
                    treeItem.ResultTreeItems.Add(xorOperator);
                    foreach (var field in label.ReferedFields)
                    {
                        ((IReferencable)field).RefKey = treeItem.RefKey;
                    }
                    return treeItem;
                default:
                    if(xorOperator != null)
                    {
                        var resultTreeItem0 = CreateResultTreeItem(resultElements[0]);
                        var operatorAnd0 = new ResultElement(2, OwnerDocument as IExtendedXmlDocument, _baseSchema);
                        ResultElementTypes.Add(operatorAnd0);
                        var treeItem0 = CreateResultTreeItem(operatorAnd0);
                        treeItem0.ResultTreeItems.Add(resultTreeItem0);
                        treeItem0.ResultTreeItems.Add(xorOperator);
                        // Except also removes duplicates, so an element listed twice in one label
                        // ends up as a single leaf.
                        resultElements = new ObservableCollection<IResultElementType>(resultElements.Except(new ObservableCollection<IResultElementType> { resultElements[0] }));
                        return ManageResultElements(label, resultElements, treeItem0);
                    }
                    var resultTreeItem1 = CreateResultTreeItem(resultElements[0]);
                    var resultTreeItem2 = CreateResultTreeItem(resultElements[1]);
                    var operatorAnd1 = new ResultElement(2, OwnerDocument as IExtendedXmlDocument, _baseSchema);
                    ResultElementTypes.Add(operatorAnd1);
                    var treeItem1 = CreateResultTreeItem(operatorAnd1);
                    treeItem1.ResultTreeItems.Add(resultTreeItem1);
                    treeItem1.ResultTreeItems.Add(resultTreeItem2);
                    resultElements = new ObservableCollection<IResultElementType>(resultElements.Except(new ObservableCollection<IResultElementType> { resultElements[0], resultElements[1] }));
                    return ManageResultElements(label, resultElements, treeItem1);
            }
        }

        /// <summary>
        /// The node takes the element's ParamId as its RefKey only when IsCompatible accepts the
        /// element.
        /// </summary>
        private IResultTreeItemType CreateResultTreeItem(IResultElementType resultelement)
        {
            var treeItem = new ResultTreeItem(OwnerDocument as IExtendedXmlDocument, _baseSchema);
            if (((IReferencable)treeItem).IsCompatible(resultelement))
            {
                treeItem.RefKey = resultelement.ParamId;
            }
            return treeItem;
        }

        /// <summary>
        /// Changes only the flat list. The next CreateTreeStructure clears it and refills it from
        /// the labels.
        /// </summary>
        public void AddResultElement(IResultElementType resultElement)
        {
            RunVoidAtomicMethod(() => ResultElementTypes.Add(resultElement));
        }

        public void RemoveResultElement(IResultElementType resultElement)
        {
            RunVoidAtomicMethod(() => ResultElementTypes.Remove(resultElement));
        }

        /// <summary>
        /// For a hooked label, the insert triggers OnResultItemsCollectionChanged and a rebuild. An
        /// index beyond the item count throws.
        /// </summary>
        public void InsertElementToLabel(ILabel label, IResultElementType resultElement, int index)
        {
            RunVoidAtomicMethod(() => label.ResultItems.Insert(index, resultElement));
        }

        /// <summary>
        /// The removal comes first, so when both labels are the same, the index counts positions
        /// after the removal. For hooked labels, each of the two changes triggers its own rebuild.
        /// </summary>
        public void ReInsertElementToLabel(ILabel labelToDelete, ILabel labelToInsert, IResultElementType resultElement, int index)
        {
            RunVoidAtomicMethod(() =>
                {
                    labelToDelete.ResultItems.Remove(resultElement);
                    labelToInsert.ResultItems.Insert(index, resultElement);
                });
        }

        /// <summary>
        /// After Labels is cleared, the tree stays empty and the expression text is rebuilt as
        /// empty.
        /// </summary>
        public void ClearResultElements()
        {
            ResultElementTypes.Clear();
            Labels.Clear();
            if (ResultTree.Any())
            {
                ResultTree.First().ResultTreeItems.Clear();
            }
            // At this point there are no labels, so this returns at once.
            CreateTreeStructure();
        }
    }
}
