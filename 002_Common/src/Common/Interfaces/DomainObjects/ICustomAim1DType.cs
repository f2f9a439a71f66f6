namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Custom aim1 d of the job model.
    /// </summary>
    public interface ICustomAim1DType
    {
    }
}
