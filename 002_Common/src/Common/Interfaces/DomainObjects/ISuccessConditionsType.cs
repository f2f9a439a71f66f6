namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Success conditions of the job model.
    /// </summary>
    public interface ISuccessConditionsType
    {
    }
}
