namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Miscellanea of the job model.
    /// </summary>
    public interface IMiscellaneaType
    {
    }
}
