using System;

namespace Managers
{
    /// <summary>
    /// Exception - user device missed
    /// </summary>
    public class UserDeviceMissingException : Exception
    {
    }
}
