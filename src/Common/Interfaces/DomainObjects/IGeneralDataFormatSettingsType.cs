namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// General settings of the output data format.
    /// </summary>
    public interface IGeneralDataFormatSettingsType
    {
    }
}
