namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Values of the encoder sensor's "encodertype" parameter: 0 means no encoder is used.
    /// </summary>
    public enum EncoderType
    {
        NoEncoder = 0
    }
}
