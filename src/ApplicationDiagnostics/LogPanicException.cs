/*
 * Signals that logging failed after the failure text was written to the Panic file.
 */
using System;

namespace ApplicationDiagnostics
{
    public class LogPanicException : Exception
    {
        public LogPanicException()
            : base()
        {

        }
    }
}
