namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Message field with reading-phase information.
    /// </summary>
    public interface IPhaseInfoFieldType
    {
    }
}
