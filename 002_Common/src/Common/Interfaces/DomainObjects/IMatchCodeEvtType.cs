namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Match code evt of the job model.
    /// </summary>
    public interface IMatchCodeEvtType
    {
    }
}
