namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result match code data of the job model.
    /// </summary>
    public interface IResultMatchCodeDataType
    {
    }
}
