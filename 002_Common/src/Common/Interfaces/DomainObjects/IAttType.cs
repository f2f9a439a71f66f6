namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Att of the job model.
    /// </summary>
    public interface IAttType
    {
    }
}
