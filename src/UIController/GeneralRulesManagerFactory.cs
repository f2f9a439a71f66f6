using ApplicationDiagnostics;
using Managers;

namespace UIController
{
    /// <summary>
    /// Creates a general rules manager for each job or environment that gets subscribed; the
    /// diagnostics and user manager given here stand in for any the caller leaves out.
    /// </summary>
    public class GeneralRulesManagerFactory : IGeneralRulesManagerFactory
    {
        private readonly Diagnostics _diagnostics;
        private readonly UserManager _userManager;

        public GeneralRulesManagerFactory(Diagnostics diagnostics, UserManager userManager)
        {
            _diagnostics = diagnostics;
            _userManager = userManager;
        }

        public IGeneralRulesManager CreateNewGeneralRulesManager(UserManager userManager, Diagnostics diagnostics)
        {
            return new global::GeneralRulesManager.GeneralRulesManager(diagnostics ?? _diagnostics, userManager ?? _userManager);
        }
    }
}
