namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Location of the job model.
    /// </summary>
    public interface ILocationType
    {
    }
}
