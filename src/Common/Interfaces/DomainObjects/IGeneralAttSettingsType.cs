namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// General settings of the task tree.
    /// </summary>
    public interface IGeneralAttSettingsType : IDomainObject
    {
    }
}
