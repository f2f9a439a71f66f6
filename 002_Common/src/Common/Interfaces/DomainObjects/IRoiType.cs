namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Roi of the job model.
    /// </summary>
    public interface IRoiType
    {
    }
}
