namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result of a 1D decoder.
    /// </summary>
    public interface IToolResult1DDecoderType : IToolResult
    {
        double Angle { get; }
        string FoundCodeContent { get; }
        IFoundPositionType FoundPosition { get; }
    }
}
