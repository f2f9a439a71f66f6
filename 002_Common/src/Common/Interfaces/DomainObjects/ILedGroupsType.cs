namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Led groups of the job model.
    /// </summary>
    public interface ILedGroupsType
    {
    }
}
