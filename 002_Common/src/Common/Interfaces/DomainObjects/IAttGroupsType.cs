namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Att groups of the job model.
    /// </summary>
    public interface IAttGroupsType
    {
    }
}
