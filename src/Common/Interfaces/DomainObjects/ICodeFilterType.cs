namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Filter applied to the codes of a result analysis.
    /// </summary>
    public interface ICodeFilterType
    {
    }
}
