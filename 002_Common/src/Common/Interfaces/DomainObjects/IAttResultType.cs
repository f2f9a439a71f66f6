namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Att result of the job model.
    /// </summary>
    public interface IAttResultType
    {
    }
}
