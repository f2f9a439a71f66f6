namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Domain object of the job model.
    /// </summary>
    public interface IDomainObject
    {
    }
}
