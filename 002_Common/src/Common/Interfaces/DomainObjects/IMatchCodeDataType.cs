namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Match code data of the job model.
    /// </summary>
    public interface IMatchCodeDataType
    {
    }
}
