namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Cropping region of the job model.
    /// </summary>
    public interface ICroppingRegionType
    {
    }
}
