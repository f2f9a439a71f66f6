namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Param set extended of the job model.
    /// </summary>
    public interface IParamSetExtended
    {
    }
}
