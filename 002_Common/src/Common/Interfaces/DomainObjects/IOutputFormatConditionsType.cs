namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output format conditions of the job model.
    /// </summary>
    public interface IOutputFormatConditionsType
    {
    }
}
