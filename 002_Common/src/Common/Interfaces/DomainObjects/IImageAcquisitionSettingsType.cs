namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Image acquisition settings of the job model.
    /// </summary>
    public interface IImageAcquisitionSettingsType
    {
    }
}
