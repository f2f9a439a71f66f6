namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Internal lighting of the job model.
    /// </summary>
    public interface IInternalLightingType
    {
    }
}
