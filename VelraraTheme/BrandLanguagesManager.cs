using System.ComponentModel.Composition;
using Localization;
using Managers;

namespace VelraraTheme
{
    /// <summary>
    /// The brand's IRequiresLanguagesManager export: BrandManager finds it through MEF when it
    /// loads this assembly and hands it the languages manager, which the brand keeps for its texts.
    /// </summary>
    [Export(typeof(IRequiresLanguagesManager))]
    public class BrandLanguagesManager : IRequiresLanguagesManager
    {
        /// <summary>
        /// The languages manager of the running program, set by BrandManager.
        /// </summary>
        public static LanguagesManager LanguagesManager { get; private set; }

        public void SetLanguagesManager(LanguagesManager languagesManager)
        {
            LanguagesManager = languagesManager;
        }
    }
}
