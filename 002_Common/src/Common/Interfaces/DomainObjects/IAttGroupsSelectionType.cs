namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Att groups selection of the job model.
    /// </summary>
    public interface IAttGroupsSelectionType
    {
    }
}
