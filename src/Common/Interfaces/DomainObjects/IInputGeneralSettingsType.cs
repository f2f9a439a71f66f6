namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// General settings of the inputs.
    /// </summary>
    public interface IInputGeneralSettingsType
    {
    }
}
