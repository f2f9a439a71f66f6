namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Phase off of the job model.
    /// </summary>
    public interface IPhaseOffType
    {
    }
}
