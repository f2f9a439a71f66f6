namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Label of the job model.
    /// </summary>
    public interface ILabel
    {
    }
}
