namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Phase info field of the job model.
    /// </summary>
    public interface IPhaseInfoFieldType
    {
    }
}
