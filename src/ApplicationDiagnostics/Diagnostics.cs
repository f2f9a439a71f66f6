/*
 * Creates a file logger for the given folder and an error manager that writes through that same
 * logger, and exposes both through interfaces.
 */
namespace ApplicationDiagnostics
{
    public class Diagnostics
    {
        public Diagnostics(string logFolder)
        {
            Logger = new global::Common.Logger(logFolder);
            ErrorManager = new ErrorManager(Logger as global::Common.Logger);
        }

        public ILogger Logger { get; private set; }

        public IErrorManager ErrorManager { get; private set; }
    }
}
