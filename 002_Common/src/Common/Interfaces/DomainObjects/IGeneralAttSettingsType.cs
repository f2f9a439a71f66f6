namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// General att settings of the job model.
    /// </summary>
    public interface IGeneralAttSettingsType
    {
    }
}
