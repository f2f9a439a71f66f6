namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Led group of the job model.
    /// </summary>
    public interface ILedGroupType
    {
    }
}
