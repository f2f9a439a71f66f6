namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Size of a region of interest.
    /// </summary>
    public interface ISizeType : ICrSizeType
    {
        int Height { get; set; }
        int Width { get; set; }
    }
}
