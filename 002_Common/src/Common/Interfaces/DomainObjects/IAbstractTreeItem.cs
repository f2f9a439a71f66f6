namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Abstract tree item of the job model.
    /// </summary>
    public interface IAbstractTreeItem
    {
    }
}
