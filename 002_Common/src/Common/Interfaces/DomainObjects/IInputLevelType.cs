namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Input level of the job model.
    /// </summary>
    public interface IInputLevelType
    {
    }
}
