namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Structure rules of the job model.
    /// </summary>
    public interface IStructureRules
    {
    }
}
