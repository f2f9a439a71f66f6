namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Input ref of the job model.
    /// </summary>
    public interface IInputRefType
    {
    }
}
