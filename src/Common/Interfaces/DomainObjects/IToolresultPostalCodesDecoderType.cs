namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result of a postal codes decoder.
    /// </summary>
    public interface IToolresultPostalCodesDecoderType : IToolResult
    {
        double Angle { get; }
        string FoundCodeContent { get; }
        IFoundPositionType FoundPosition { get; }
    }
}
