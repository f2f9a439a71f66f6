namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Absolute value of the job model.
    /// </summary>
    public interface IAbsoluteValueType
    {
    }
}
