namespace Common.Interfaces.DomainObjects
{
    /// <summary>
    /// Internal lighting of an image acquisition recipe.
    /// </summary>
    public interface IInternalLightingType
    {
    }
}
