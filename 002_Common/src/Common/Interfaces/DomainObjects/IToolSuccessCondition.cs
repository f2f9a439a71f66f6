namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Tool success condition of the job model.
    /// </summary>
    public interface IToolSuccessCondition
    {
    }
}
