namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Multidata parameters.
    /// </summary>
    public interface IMultidataParamsType
    {
    }
}
