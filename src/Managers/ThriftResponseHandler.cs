using Common.Enums;
using Common.Interfaces.Device;
using System;
using System.Windows;
using Thrift;
using Thrift.Protocol;
using Utilities;
using Common.Interfaces;
using Thrift.Transport;
using Managers.PackTrack;

namespace Managers
{
    /// <summary>
    /// Holds the Thrift proxy and the exception of a Thrift call
    /// </summary>
    internal class ThriftResponseHandler
    {
        /// <summary>
        /// Exception which got thrown during Thrift calls
        /// </summary>
        public Exception ThriftResposeException { get; set; }

        /// <summary>
        /// Thrift proxy obect - internal usage 
        /// </summary>
        public NetworkServer.Thrift.BaseDeviceService.Client Service { get; set; }

        /// <summary>
        /// Thrift transport protocol
        /// </summary>
        public TTransport ThriftTransport
        {
            // This reads the transport from the input protocol only and needs Service to be set
            // first.
            get { return Service.InputProtocol.Transport; }
        }
    }
}
