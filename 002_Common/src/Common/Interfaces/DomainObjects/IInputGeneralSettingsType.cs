namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Input general settings of the job model.
    /// </summary>
    public interface IInputGeneralSettingsType
    {
    }
}
