/*
 * Views built on this class get a virtual, empty Dispose to override with their own cleanup.
 * SafetyDispose calls Dispose and catches any exception it throws, logging it at error level
 * through the window manager's diagnostics logger.
 */
#region

using System;
using System.Windows.Controls;
using ApplicationDiagnostics;
using UIController.Base;

#endregion

namespace IVS_UI.Views
{
    public class BaseViewControl : UserControl, IDisposable
    {
        public void SafetyDispose()
        {
            try
            {
                Dispose();
            }
            catch (Exception exception)
            {
                // The message holds the exception and its stack trace, and nothing is rethrown, so
                // SafetyDispose never fails for the caller.
                WindowManager.Instance.UIControllerComponent.Diagnostics.Logger.log(logLevels.Error,
                                                                                    "Placeholder View Dispose error\n" +
                                                                                    exception + " " +
                                                                                    exception.StackTrace);
            }
        }

        #region IDispose Implementation and Members

        /// <summary>
        ///     Performs application-defined tasks associated with freeing, releasing, or resetting unmanaged
        ///     resources.
        /// </summary>
        public virtual void Dispose()
        {
        }

        #endregion
    }
}
