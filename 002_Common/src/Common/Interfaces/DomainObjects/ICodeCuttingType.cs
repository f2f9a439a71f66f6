namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Code cutting of the job model.
    /// </summary>
    public interface ICodeCuttingType
    {
    }
}
