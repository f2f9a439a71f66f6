namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Environment settings of the current device model.
    /// </summary>
    public interface IPluginCurrentModelEnvironmentSettings : IEnvironmentType
    {
    }
}
