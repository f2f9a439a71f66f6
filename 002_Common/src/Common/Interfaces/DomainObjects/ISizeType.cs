namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Size of the job model.
    /// </summary>
    public interface ISizeType
    {
    }
}
