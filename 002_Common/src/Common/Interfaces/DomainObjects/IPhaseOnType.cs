namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Phase on of the job model.
    /// </summary>
    public interface IPhaseOnType
    {
    }
}
