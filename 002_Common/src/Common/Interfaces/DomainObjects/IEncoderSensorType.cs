namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Encoder sensor of the job model.
    /// </summary>
    public interface IEncoderSensorType
    {
    }
}
