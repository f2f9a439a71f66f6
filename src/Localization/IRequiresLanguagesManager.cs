using Managers;

namespace Localization
{
    /// <summary>
    /// Exported by the brand assembly; BrandManager hands it the languages manager once the
    /// assembly is loaded.
    /// </summary>
    public interface IRequiresLanguagesManager
    {
        void SetLanguagesManager(LanguagesManager languagesManager);
    }
}
