namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Marks general data-format settings that get no properties panel of their own.
    /// </summary>
    public interface IGeneralDataFormatSettings
    {
    }
}
