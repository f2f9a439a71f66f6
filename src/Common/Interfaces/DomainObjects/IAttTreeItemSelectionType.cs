namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Selection of task-tree items by events.
    /// </summary>
    public interface IAttTreeItemSelectionType
    {
    }
}
