namespace BaseInterfaces
{
    /// <summary>
    /// Job element that stands for a piece of the device's hardware (an input, an output, a serial
    /// channel); it is added and removed with the hardware, never by the user.
    /// </summary>
    public interface IHardwareDependentElement
    {
        /// <summary>
        /// Identifier of the hardware piece, as in the device's hardware information.
        /// </summary>
        string PhysicalId { get; set; }
    }
}
