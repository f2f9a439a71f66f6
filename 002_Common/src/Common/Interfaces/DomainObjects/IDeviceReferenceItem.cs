namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Device reference item of the job model.
    /// </summary>
    public interface IDeviceReferenceItem
    {
    }
}
