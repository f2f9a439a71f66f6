namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Event item shown in the output lists.
    /// </summary>
    public interface IOutputEventItem
    {
    }
}
