namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result tree item of the job model.
    /// </summary>
    public interface IResultTreeItemType
    {
    }
}
