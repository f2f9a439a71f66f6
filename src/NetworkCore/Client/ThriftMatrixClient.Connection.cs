using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.Threading;
using ApplicationDiagnostics;
using Common.Enums;
using Managers;
using Managers.Exceptions;
using NetworkServer.Thrift;
using Thrift;
using Thrift.Protocol;
using Thrift.Transport;
using Utilities;

namespace NetworkCore.Client
{
    /// <summary>
    /// The link to the device: the Thrift connection of a session, the calls made through it and
    /// the keep-alive that watches it.
    /// </summary>
    internal partial class ThriftMatrixClient
    {
        #region Connection

        /// <summary>
        /// Opens a Thrift connection to the device at endPoint and, when startSession is set, starts
        /// a configuration (configurationSession) or monitor session on it, whose keep-alive period
        /// the device gives in keepAliveMs. A device that cannot be reached throws
        /// CannotOpenTranportException.
        /// </summary>
        private NetworkServer.Thrift.BaseDeviceService.Client connectToMatrixService(IPEndPoint endPoint, bool configurationSession, bool startSession, out int? keepAliveMs)
        {
            keepAliveMs = null;
            var socket = new TSocket(endPoint.Address.ToString(), endPoint.Port, Math.Max(0, _timeoutDefaultMs));
            try
            {
                socket.Open();
            }
            catch (TTransportException ex)
            {
                _diagnostics.Logger.log(logLevels.Error, "Cannot connect to " + endPoint + ": " + ex.Message);
                throw new CannotOpenTranportException();
            }

            var client = new MatrixService.Client(new TBinaryProtocol(socket));
            if (!startSession)
            {
                return client;
            }
            try
            {
                StartServiceResult result = client.StartService(configurationSession);
                if (result.ReturnType != ReturnType.Success)
                {
                    throw new GenericFailureException("StartService returned " + result.ReturnType);
                }
                keepAliveMs = client.GetKeepAliveMs();
            }
            catch (Exception)
            {
                socket.Close();
                throw;
            }
            return client;
        }

        /// <summary>
        /// Ends the session of the connection, if the device still answers, and closes it.
        /// </summary>
        private void disconnectFromService(NetworkServer.Thrift.BaseDeviceService.Client client)
        {
            if (client == null)
            {
                return;
            }
            try
            {
                if (client.InputProtocol.Transport.IsOpen)
                {
                    client.EndService();
                }
            }
            catch (Exception ex)
            {
                _diagnostics.Logger.log(logLevels.Information, "EndService failed: " + ex.Message);
            }
            finally
            {
                client.InputProtocol.Transport.Close();
            }
        }

        /// <summary>
        /// The link of the session is lost: its collectors stop and DeviceShutdownEvent is raised,
        /// once per link.
        /// </summary>
        private void raiseDisconnectionEvent()
        {
            lock (this)
            {
                if (_disconnectionEventRaised)
                {
                    return;
                }
                _disconnectionEventRaised = true;
            }
            stopSessionThreads();
            DelegatesUtilities.InvokeSyncOnInvocationList(DeviceShutdownEvent, Device);
        }

        /// <summary>
        /// Is a Thrift daemon listening at remoteEP?
        /// </summary>
        private bool testPPP(IPEndPoint remoteEP)
        {
            using (var client = new TcpClient())
            {
                IAsyncResult connecting = client.BeginConnect(remoteEP.Address, remoteEP.Port, null, null);
                if (!connecting.AsyncWaitHandle.WaitOne(_timeoutDefaultMs > 0 ? _timeoutDefaultMs : Timeout.Infinite))
                {
                    return false;
                }
                client.EndConnect(connecting);
                return client.Connected;
            }
        }

        #endregion

        #region Calls

        /// <summary>
        /// Calls method of MatrixService.Client on the device and hands back its result. In a
        /// session the call goes over the session's connection, otherwise over a connection of its
        /// own. A call the device does not answer within timeout_ms (-1: no limit) throws
        /// DeviceTimeoutException. When the link fails, the session's collectors stop unless
        /// noEventsCancel is set (the call restarts the device, which ends them anyway), and
        /// DeviceShutdownEvent is raised unless suppressNotifications is set.
        /// </summary>
        private void callOnBaseConfigurationServiceNew<TResult>(MethodInfo method, int timeout_ms, out TResult outParamMarshaller, bool noEventsCancel = false, bool suppressNotifications = true)
        {
            outParamMarshaller = callOnService<TResult>(method, new object[0], timeout_ms, noEventsCancel, suppressNotifications);
        }

        private void callOnBaseConfigurationServiceNew<T1, TResult>(MethodInfo method, T1 args, int timeout_ms, out TResult outParamMarshaller, bool noEventsCancel = false, bool suppressNotifications = true)
        {
            outParamMarshaller = callOnService<TResult>(method, new object[] { args }, timeout_ms, noEventsCancel, suppressNotifications);
        }

        private void callOnBaseConfigurationServiceNew<T1, T2, TResult>(MethodInfo method, T1 arg1, T2 arg2, int timeout_ms, out TResult outParamMarshaller, bool noEventsCancel = false, bool suppressNotifications = true)
        {
            outParamMarshaller = callOnService<TResult>(method, new object[] { arg1, arg2 }, timeout_ms, noEventsCancel, suppressNotifications);
        }

        private void callOnBaseConfigurationServiceNew<T1, T2, T3, TResult>(MethodInfo method, T1 arg1, T2 arg2, T3 arg3, int timeout_ms, out TResult outParamMarshaller, bool noEventsCancel = false, bool suppressNotifications = true)
        {
            outParamMarshaller = callOnService<TResult>(method, new object[] { arg1, arg2, arg3 }, timeout_ms, noEventsCancel, suppressNotifications);
        }

        private void callOnBaseConfigurationServiceNew<T1, T2, T3, T4, T5, TResult>(MethodInfo method, T1 arg1, T2 arg2, T3 arg3, T4 arg4, T5 arg5, int timeout_ms, out TResult outParamMarshaller, bool noEventsCancel = false, bool suppressNotifications = true)
        {
            outParamMarshaller = callOnService<TResult>(method, new object[] { arg1, arg2, arg3, arg4, arg5 }, timeout_ms, noEventsCancel, suppressNotifications);
        }

        private TResult callOnService<TResult>(MethodInfo method, object[] args, int timeout_ms, bool noEventsCancel, bool suppressNotifications)
        {
            lock (this)
            {
                TResult result;
                if (ServiceType.HasValue)
                {
                    try
                    {
                        invokeWithTimeout(BaseDeviceService, method, args, timeout_ms, suppressNotifications, out result);
                    }
                    catch (Exception) when (!noEventsCancel && !_disconnectionEventRaised && !BaseDeviceService.InputProtocol.Transport.IsOpen)
                    {
                        stopSessionThreads();
                        throw;
                    }
                    return result;
                }

                int? keepAliveMs;
                NetworkServer.Thrift.BaseDeviceService.Client client = connectToMatrixService(_mainOnlineDeviceEndPoint, false, false, out keepAliveMs);
                try
                {
                    invokeWithTimeout(client, method, args, timeout_ms, true, out result);
                }
                finally
                {
                    client.InputProtocol.Transport.Close();
                }
                return result;
            }
        }

        private void callThriftWithTimeout<TResult>(NetworkServer.Thrift.BaseDeviceService.Client client, MethodInfo method, int timeout_ms, bool suppressNotifications, out TResult result)
        {
            invokeWithTimeout(client, method, new object[0], timeout_ms, suppressNotifications, out result);
        }

        private void callThriftWithTimeout<T1, TResult>(NetworkServer.Thrift.BaseDeviceService.Client client, MethodInfo method, T1 args, int timeout_ms, bool suppressNotifications, out TResult result)
        {
            invokeWithTimeout(client, method, new object[] { args }, timeout_ms, suppressNotifications, out result);
        }

        /// <summary>
        /// An error the device answers (TApplicationException) keeps the connection; a failed or
        /// late answer closes it (thriftFailure), a late one throws DeviceTimeoutException.
        /// </summary>
        private void invokeWithTimeout<TResult>(NetworkServer.Thrift.BaseDeviceService.Client client, MethodInfo method, object[] args, int timeout_ms, bool suppressNotifications, out TResult result)
        {
            var handler = new Managers.ThriftResponseHandler() { Service = client };
            var socket = handler.ThriftTransport as TSocket;
            if (socket != null)
            {
                socket.Timeout = Math.Max(0, timeout_ms);
            }
            try
            {
                result = (TResult)method.Invoke(client, args);
                return;
            }
            catch (TargetInvocationException ex)
            {
                handler.ThriftResposeException = ex;
            }

            thriftFailure(handler);
            Exception failure = handler.ThriftResposeException.InnerException;
            if (failure is TApplicationException)
            {
                throw new GenericFailureException(method.Name + " failed on the device: " + failure.Message);
            }
            if (client == BaseDeviceService && !suppressNotifications)
            {
                raiseDisconnectionEvent();
            }
            var transportFailure = failure as TTransportException;
            if (transportFailure != null && transportFailure.Type == TTransportException.ExceptionType.TimedOut)
            {
                throw new DeviceTimeoutException();
            }
            throw new CannotOpenTranportException();
        }

        #endregion

        #region Keep-alive

        /// <summary>
        /// Runs while a session lasts: every intervalMs (-1: never) it tells the device the client
        /// is alive and learns what changed. A job changed by another session is handed to the
        /// JobUpdatedByOhers listeners of a monitor session; a monitor session taken over by a
        /// configurator is reported once to MonitorSessionClosedByConfigurator. A failed keep-alive
        /// ends the thread and reports the lost link.
        /// </summary>
        private void keepAlive(object intervalMs)
        {
            int interval = (int)intervalMs;
            var waited = new System.Diagnostics.Stopwatch();
            while (!_keepAliveAbort)
            {
                waited.Restart();
                while (!_keepAliveAbort && (interval < 0 || waited.ElapsedMilliseconds < interval))
                {
                    Thread.Sleep(POLL_LIVE_OFFLINE);
                }
                lock (this)
                {
                    if (_keepAliveAbort || BaseDeviceService == null)
                    {
                        return;
                    }
                    KeepAliveInfo info;
                    try
                    {
                        callThriftWithTimeout(BaseDeviceService, typeof(MatrixService.Client).GetMethod("KeepAlive"), _timeoutDefaultMs, false, out info);
                    }
                    catch (Exception ex)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Keep alive failed: " + ex.Message);
                        raiseDisconnectionEvent();
                        return;
                    }
                    if (ServiceType != ConnectionModes.Monitor)
                    {
                        continue;
                    }
                    if (info.JobChanged)
                    {
                        DelegatesUtilities.InvokeSyncOnInvocationList(JobUpdatedByOhers, getCurrentJob());
                    }
                    if (info.SessionClosed && !_softDisconnectionEventRaised)
                    {
                        _softDisconnectionEventRaised = true;
                        DelegatesUtilities.InvokeSyncOnInvocationList(MonitorSessionClosedByConfigurator);
                    }
                }
            }
        }

        #endregion
    }
}
