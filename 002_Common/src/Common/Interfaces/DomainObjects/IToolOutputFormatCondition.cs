namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Tool output format condition of the job model.
    /// </summary>
    public interface IToolOutputFormatCondition
    {
    }
}
