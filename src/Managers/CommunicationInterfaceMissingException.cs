using System;

namespace Managers
{
    /// <summary>
    /// Exception - communication interface missed
    /// </summary>
    public class CommunicationInterfaceMissingException : Exception
    {
    }
}
