namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Hmi miscellaneous of the job model.
    /// </summary>
    public interface IHmiMiscellaneousType
    {
    }
}
