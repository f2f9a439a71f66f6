namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// HMI test mode settings.
    /// </summary>
    public interface IHmiTestModeType
    {
    }
}
