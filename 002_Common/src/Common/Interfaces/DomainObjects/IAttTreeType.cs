namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Att tree of the job model.
    /// </summary>
    public interface IAttTreeType
    {
    }
}
