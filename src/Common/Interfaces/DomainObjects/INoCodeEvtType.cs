namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result-collection event raised when no code is found.
    /// </summary>
    public interface INoCodeEvtType
    {
    }
}
