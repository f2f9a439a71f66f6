namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Id tool reference of the job model.
    /// </summary>
    public interface IIdToolReference
    {
    }
}
