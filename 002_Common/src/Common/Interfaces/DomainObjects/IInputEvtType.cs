namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Input evt of the job model.
    /// </summary>
    public interface IInputEvtType
    {
    }
}
