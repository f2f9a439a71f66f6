namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Internal lighting modes of the job model.
    /// </summary>
    public interface IInternalLightingModesType
    {
    }
}
