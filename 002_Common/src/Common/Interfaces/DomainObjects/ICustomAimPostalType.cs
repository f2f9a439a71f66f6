namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Custom aim postal of the job model.
    /// </summary>
    public interface ICustomAimPostalType
    {
    }
}
