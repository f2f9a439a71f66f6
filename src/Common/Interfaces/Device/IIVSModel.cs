namespace Common.Interfaces.Device
{
    /// <summary>
    /// Family and model identity as written in the device.
    /// </summary>
    public interface IIVSModel : IModel
    {
        /// <summary>
        /// The family, written in the device.
        /// </summary>
        string FamilyName { get; }
        /// <summary>
        /// The model, written in the device.
        /// </summary>
        string ModelName { get; }
        bool HasPackTrackFunctionality { get; }
    }
}
