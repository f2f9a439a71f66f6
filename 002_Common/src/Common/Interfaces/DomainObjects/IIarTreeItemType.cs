namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Iar tree item of the job model.
    /// </summary>
    public interface IIarTreeItemType
    {
    }
}
