namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Multidata params of the job model.
    /// </summary>
    public interface IMultidataParamsType
    {
    }
}
