namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Att tree item of the job model.
    /// </summary>
    public interface IAttTreeItemType
    {
    }
}
