namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Sensors of a task.
    /// </summary>
    public interface ISensorType
    {
        IEncoderSensorType EncoderSensor { get; }
        IPresenceSensorType PresenceSensor { get; }
    }
}
