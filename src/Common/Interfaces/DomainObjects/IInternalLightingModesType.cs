namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Internal lighting modes of the hardware.
    /// </summary>
    public interface IInternalLightingModesType
    {
    }
}
