namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Cr roi of the job model.
    /// </summary>
    public interface ICrRoiType
    {
    }
}
