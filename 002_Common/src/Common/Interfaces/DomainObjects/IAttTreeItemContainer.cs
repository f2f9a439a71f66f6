namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Att tree item container of the job model.
    /// </summary>
    public interface IAttTreeItemContainer
    {
    }
}
