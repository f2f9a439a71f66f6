namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Fieldbus of the job model.
    /// </summary>
    public interface IFieldbusType
    {
    }
}
