/*
 * A singleton, created on first access, that uses a named system mutex to tell whether this
 * process is the first instance. CanExecute creates the mutex requesting initial ownership, grants
 * everyone full access to it, then tries to acquire it without waiting. The mutex is kept in a
 * field for as long as the singleton lives.
 */
using System.Security.AccessControl;
using System.Security.Principal;
using System.Threading;

namespace Utilities
{
    public class ApplicationInstancesManager
    {
        private static ApplicationInstancesManager _instance;
        private Mutex _applicationMutex;

        private ApplicationInstancesManager()
        {
            _applicationMutex = null;
        }

        public static ApplicationInstancesManager Current
        {
            get
            {
                return _instance ?? (_instance = new ApplicationInstancesManager());
            }
        }
        public bool CanExecute(string mutexName)
        {

            // Initial ownership is granted only if this call creates the mutex. If another process
            // already created it, this process does not own it.
            _applicationMutex = new Mutex(true, mutexName);

            // The World SID rule lets processes under other accounts open the same mutex.
            var allowEveryoneRule =
                new MutexAccessRule(new SecurityIdentifier(WellKnownSidType.WorldSid, null),
                                    MutexRights.FullControl, AccessControlType.Allow);

            var securitySettings = new MutexSecurity();
            securitySettings.AddAccessRule(allowEveryoneRule);
            _applicationMutex.SetAccessControl(securitySettings);

            try
            {
                // If this thread already owns the mutex, the wait succeeds at once. If another
                // process holds it, the zero timeout returns false immediately.
                return _applicationMutex.WaitOne(0, false);

            }
            catch (AbandonedMutexException)
            {
                // An abandoned mutex passes ownership to this caller, so it counts as being the
                // first instance.
                return true;
            }
        }
    }
}
