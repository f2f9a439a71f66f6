namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Custom AIM identifier for postal symbologies.
    /// </summary>
    public interface ICustomAimPostalType
    {
        string CustomAim { get; }
        int Symbology { get; }
    }
}
