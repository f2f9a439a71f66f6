namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Multi delay evt of the job model.
    /// </summary>
    public interface IMultiDelayEvtType
    {
    }
}
