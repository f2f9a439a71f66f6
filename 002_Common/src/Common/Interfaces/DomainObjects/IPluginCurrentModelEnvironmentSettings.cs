namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Plugin current model environment settings of the job model.
    /// </summary>
    public interface IPluginCurrentModelEnvironmentSettings
    {
    }
}
