namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Custom settings of the environment.
    /// </summary>
    public interface ICustomType
    {
    }
}
