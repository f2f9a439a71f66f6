namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Param set item of the job model.
    /// </summary>
    public interface IParamSetItem
    {
    }
}
