namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Pattern cutting of the job model.
    /// </summary>
    public interface IPatternCuttingType
    {
    }
}
