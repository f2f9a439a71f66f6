namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Input of the job model.
    /// </summary>
    public interface IInputType
    {
    }
}
