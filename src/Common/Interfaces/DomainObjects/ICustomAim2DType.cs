namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Custom AIM identifier for 2D symbologies.
    /// </summary>
    public interface ICustomAim2DType
    {
        string CustomAim { get; }
        int Symbology { get; }
    }
}
