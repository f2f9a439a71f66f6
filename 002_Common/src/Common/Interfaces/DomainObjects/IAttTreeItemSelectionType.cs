namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Att tree item selection of the job model.
    /// </summary>
    public interface IAttTreeItemSelectionType
    {
    }
}
