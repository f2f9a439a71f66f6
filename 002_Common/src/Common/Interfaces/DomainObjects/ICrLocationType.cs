namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Cr location of the job model.
    /// </summary>
    public interface ICrLocationType
    {
    }
}
