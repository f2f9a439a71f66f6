namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Periodic evt of the job model.
    /// </summary>
    public interface IPeriodicEvtType
    {
    }
}
