namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Task-tree node of an image processing tool.
    /// </summary>
    public interface IImageProcessingToolTreeItemType : IAbstractTreeItem
    {
        string ElementName { get; }
        IImageProcessingToolType ImageProcessingTool { get; set; }
        IIarTreeItemType ParentIar { get; }
        void AddParent(IAbstractTreeItem parentItem, bool addAsChild = true);
    }
}
