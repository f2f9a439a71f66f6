namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Output message field element of the job model.
    /// </summary>
    public interface IOutputMessageFieldElementType
    {
    }
}
