namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Internal lighting mode of the job model.
    /// </summary>
    public interface IInternalLightingModeType
    {
    }
}
