namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// General data format settings of the job model.
    /// </summary>
    public interface IGeneralDataFormatSettingsType
    {
    }
}
