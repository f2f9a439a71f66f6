namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Miscellaneous settings.
    /// </summary>
    public interface IMiscellaneaType
    {
    }
}
