namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Custom aim2 d of the job model.
    /// </summary>
    public interface ICustomAim2DType
    {
    }
}
