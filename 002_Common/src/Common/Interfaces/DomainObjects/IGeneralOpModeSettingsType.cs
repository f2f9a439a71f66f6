namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// General op mode settings of the job model.
    /// </summary>
    public interface IGeneralOpModeSettingsType
    {
    }
}
