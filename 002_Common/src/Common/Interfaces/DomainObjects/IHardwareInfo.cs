namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Hardware info of the job model.
    /// </summary>
    public interface IHardwareInfo
    {
    }
}
