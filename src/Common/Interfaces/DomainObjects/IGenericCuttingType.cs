namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Generic cutting of a message field.
    /// </summary>
    public interface IGenericCuttingType
    {
    }
}
