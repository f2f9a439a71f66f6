namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Item of the task tree that refers to a recipe or a tool.
    /// </summary>
    public interface IAttTreeItemType : IAttTreeItemContainer
    {
        void AddAttTreeItem(IAttTreeItemType attTreeItem);
    }
}
