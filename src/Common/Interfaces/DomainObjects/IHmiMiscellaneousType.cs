namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Miscellaneous HMI settings.
    /// </summary>
    public interface IHmiMiscellaneousType
    {
    }
}
