namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Result of a 2D decoder.
    /// </summary>
    public interface IToolResult2DDecoderType : IToolResult
    {
        double Angle { get; }
        string FoundCodeContent { get; }
        IFoundPositionType FoundPosition { get; }
    }
}
