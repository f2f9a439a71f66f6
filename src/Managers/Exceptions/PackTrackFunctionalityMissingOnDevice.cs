/*
 * Exception signalling that a device lacks PackTrack functionality.
 */
namespace Managers.Exceptions
{
    public class PackTrackFunctionalityMissingOnDevice : ManagersException
    {
        public PackTrackFunctionalityMissingOnDevice()
            : base()
        {
        }
    }
}
