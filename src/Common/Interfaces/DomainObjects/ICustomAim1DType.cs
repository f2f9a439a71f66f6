namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Custom AIM identifier for 1D symbologies.
    /// </summary>
    public interface ICustomAim1DType
    {
        string CustomAim { get; }
        int Symbology { get; }
    }
}
