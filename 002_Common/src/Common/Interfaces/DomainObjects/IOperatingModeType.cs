namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Operating mode of the job model.
    /// </summary>
    public interface IOperatingModeType
    {
    }
}
