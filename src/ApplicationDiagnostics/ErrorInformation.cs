/*
 * Carries the text that an unrecoverable-error report shows and logs.
 */
namespace ApplicationDiagnostics
{
    public class ErrorInformation
    {
        public ErrorInformation()
        {
            Description = string.Empty;
        }

        public string Description { get; set; }
    }
}
