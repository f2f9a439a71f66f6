// Part of the stand-in for the old synchronous Thrift runtime (see Thrift.cs).
using System;
using System.IO;
using System.Net;
using System.Net.Sockets;

namespace Thrift.Transport
{
    [Serializable]
    public class TTransportException : TException
    {
        public enum ExceptionType
        {
            Unknown,
            NotOpen,
            AlreadyOpen,
            TimedOut,
            EndOfFile
        }

        public TTransportException(ExceptionType type, string message) : base(message)
        {
            Type = type;
        }

        public TTransportException(ExceptionType type, string message, Exception inner) : base(message, inner)
        {
            Type = type;
        }

        public ExceptionType Type { get; private set; }
    }

    /// <summary>
    /// A byte stream the protocols read from and write to.
    /// </summary>
    public abstract class TTransport : IDisposable
    {
        public abstract bool IsOpen { get; }

        public abstract void Open();

        public abstract void Close();

        public abstract int Read(byte[] buf, int off, int len);

        public abstract void Write(byte[] buf, int off, int len);

        public virtual void Flush()
        {
        }

        public void Write(byte[] buf)
        {
            Write(buf, 0, buf.Length);
        }

        /// <summary>
        /// Reads exactly len bytes; the end of the stream before that is an EndOfFile error.
        /// </summary>
        public int ReadAll(byte[] buf, int off, int len)
        {
            int got = 0;
            while (got < len)
            {
                int ret = Read(buf, off + got, len - got);
                if (ret <= 0)
                {
                    throw new TTransportException(TTransportException.ExceptionType.EndOfFile, "Cannot read, remote side has closed");
                }
                got += ret;
            }
            return got;
        }

        public void Dispose()
        {
            Close();
        }
    }

    /// <summary>
    /// A TCP connection. Reads and writes are buffered; Flush sends what was written.
    /// </summary>
    public class TSocket : TTransport
    {
        private TcpClient client;
        private Stream inputStream;
        private Stream outputStream;
        private readonly string host;
        private readonly int port;
        private int timeout;

        public TSocket(TcpClient client)
        {
            this.client = client;
            if (IsOpen)
            {
                initStreams();
            }
        }

        public TSocket(string host, int port) : this(host, port, 0)
        {
        }

        public TSocket(string host, int port, int timeout)
        {
            this.host = host;
            this.port = port;
            this.timeout = timeout;
        }

        /// <summary>
        /// Connect, send and receive timeout in milliseconds; 0 or less waits forever.
        /// </summary>
        public int Timeout
        {
            get { return timeout; }
            set
            {
                timeout = value;
                if (client != null)
                {
                    // Negative values are raised to 0 here, so they mean no timeout. The Thrift
                    // socket hands the value to the TcpClient as given, and TcpClient throws for
                    // values below -1.
                    client.ReceiveTimeout = client.SendTimeout = Math.Max(0, value);
                }
            }
        }

        public TcpClient TcpClient
        {
            get { return client; }
        }

        public override bool IsOpen
        {
            get { return client != null && client.Connected; }
        }

        public override void Open()
        {
            if (IsOpen)
            {
                throw new TTransportException(TTransportException.ExceptionType.AlreadyOpen, "Socket already connected");
            }
            if (string.IsNullOrEmpty(host))
            {
                throw new TTransportException(TTransportException.ExceptionType.NotOpen, "Cannot open null host");
            }
            client = new TcpClient();
            Timeout = timeout;
            try
            {
                IAsyncResult connecting = client.BeginConnect(host, port, null, null);
                if (timeout > 0 && !connecting.AsyncWaitHandle.WaitOne(timeout))
                {
                    client.Close();
                    throw new TTransportException(TTransportException.ExceptionType.TimedOut, "Connect timed out: " + host + ":" + port);
                }
                client.EndConnect(connecting);
            }
            catch (SocketException ex)
            {
                client.Close();
                throw new TTransportException(TTransportException.ExceptionType.NotOpen, ex.Message, ex);
            }
            initStreams();
        }

        public override void Close()
        {
            if (client != null)
            {
                client.Close();
                client = null;
            }
            inputStream = null;
            outputStream = null;
        }

        public override int Read(byte[] buf, int off, int len)
        {
            if (inputStream == null)
            {
                throw new TTransportException(TTransportException.ExceptionType.NotOpen, "Cannot read from null inputstream");
            }
            try
            {
                // In this stub a receive timeout becomes a TTransportException of type TimedOut.
                // The Thrift runtime's stream transport lets the IOException through unchanged.
                return inputStream.Read(buf, off, len);
            }
            catch (IOException ex) when (isTimeout(ex.InnerException as SocketException))
            {
                throw new TTransportException(TTransportException.ExceptionType.TimedOut, "Read timed out", ex);
            }
        }

        public override void Write(byte[] buf, int off, int len)
        {
            if (outputStream == null)
            {
                throw new TTransportException(TTransportException.ExceptionType.NotOpen, "Cannot write to null outputstream");
            }
            outputStream.Write(buf, off, len);
        }

        public override void Flush()
        {
            if (outputStream == null)
            {
                throw new TTransportException(TTransportException.ExceptionType.NotOpen, "Cannot flush null outputstream");
            }
            outputStream.Flush();
        }

        /// <summary>
        /// A receive timeout shows as TimedOut, or as WouldBlock on some runtimes (Mono).
        /// </summary>
        private static bool isTimeout(SocketException ex)
        {
            return ex != null && (ex.SocketErrorCode == SocketError.TimedOut || ex.SocketErrorCode == SocketError.WouldBlock);
        }

        private void initStreams()
        {
            NetworkStream stream = client.GetStream();
            inputStream = new BufferedStream(stream);
            outputStream = new BufferedStream(stream);
        }
    }

    /// <summary>
    /// Listens for connections and hands each accepted one over as a transport.
    /// </summary>
    public abstract class TServerTransport
    {
        public abstract void Listen();

        public abstract void Close();

        public TTransport Accept()
        {
            TTransport transport = AcceptImpl();
            if (transport == null)
            {
                throw new TTransportException(TTransportException.ExceptionType.Unknown, "accept() may not return NULL");
            }
            return transport;
        }

        protected abstract TTransport AcceptImpl();
    }

    public class TServerSocket : TServerTransport
    {
        private TcpListener server;
        private readonly int clientTimeout;

        public TServerSocket(int port) : this(port, 0)
        {
        }

        public TServerSocket(int port, int clientTimeout) : this(new TcpListener(IPAddress.Any, port), clientTimeout)
        {
        }

        /// <summary>
        /// Serves on the given listener, which also fixes the address it listens on.
        /// </summary>
        public TServerSocket(TcpListener listener, int clientTimeout)
        {
            server = listener;
            this.clientTimeout = clientTimeout;
        }

        public override void Listen()
        {
            if (server == null)
            {
                throw new TTransportException(TTransportException.ExceptionType.NotOpen, "No underlying server socket.");
            }
            try
            {
                server.Start();
            }
            catch (SocketException ex)
            {
                throw new TTransportException(TTransportException.ExceptionType.NotOpen, "Could not listen: " + ex.Message, ex);
            }
        }

        protected override TTransport AcceptImpl()
        {
            if (server == null)
            {
                throw new TTransportException(TTransportException.ExceptionType.NotOpen, "No underlying server socket.");
            }
            try
            {
                TSocket socket = new TSocket(server.AcceptTcpClient());
                socket.Timeout = clientTimeout;
                return socket;
            }
            catch (Exception ex)
            {
                throw new TTransportException(TTransportException.ExceptionType.Unknown, ex.ToString(), ex);
            }
        }

        public override void Close()
        {
            if (server != null)
            {
                server.Stop();
                server = null;
            }
        }
    }
}
