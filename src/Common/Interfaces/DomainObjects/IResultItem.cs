namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Marks a result element: a domain object that does not forward changes of its parameters.
    /// </summary>
    public interface IResultItem
    {
    }
}
