namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Success conditions filter of the job model.
    /// </summary>
    public interface ISuccessConditionsFilterType
    {
    }
}
