/*
 * Contract for reporting an unrecoverable error, with or without a description.
 */
namespace ApplicationDiagnostics
{
    public interface IErrorManager
    {
        void UnrecoverableError();
        void UnrecoverableError(ErrorInformation errorInformation);
    }
}
