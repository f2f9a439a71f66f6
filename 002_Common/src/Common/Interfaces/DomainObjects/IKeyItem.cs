namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Key item of the job model.
    /// </summary>
    public interface IKeyItem
    {
    }
}
