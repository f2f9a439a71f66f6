/*
 * Reports an unrecoverable error with a modal message box, then logs the same text at Error level,
 * traced to the calling method, when a logger was supplied.
 */
using System;
using System.Diagnostics;
using System.Windows;

using Common;

namespace ApplicationDiagnostics
{
    internal class ErrorManager : IErrorManager
    {
        Logger _logger;

        internal ErrorManager(Logger logger)
        {
            _logger = logger;
        }

        /// <summary>
        /// Without a logger, a report only shows the message box.
        /// </summary>
        internal ErrorManager()
        {
            _logger = null;
        }

        public void UnrecoverableError()
        {
            UnrecoverableError(new ErrorInformation());
        }

        public void UnrecoverableError(ErrorInformation errorInformation)
        {
            // A null errorInformation throws here, before any box is shown.
            string message = String.Format("Unrecoverable error. Restart the application. (Description: {0})", errorInformation.Description);
            MessageBox.Show(message);


            // Frame 1 is the method that called this overload; when entered through the
            // parameterless overload, that overload itself is recorded.
            StackTrace t = new StackTrace();
            StackFrame f = t.GetFrame(1);
            if (_logger != null)
            {
                _logger.logFromErrorManager(logLevels.Error, f.GetMethod(), "{0}", message);
            }
        }
    }
}
