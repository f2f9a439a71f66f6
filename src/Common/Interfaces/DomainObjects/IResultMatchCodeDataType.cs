namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Match-code data of a result analysis.
    /// </summary>
    public interface IResultMatchCodeDataType
    {
        IMatchCodeDataType MatchCodeData { get; }
    }
}
