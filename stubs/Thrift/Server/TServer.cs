// Part of the stand-in for the old synchronous Thrift runtime (see Thrift.cs).
using System;
using System.Collections.Generic;
using System.IO;
using System.Threading;
using Thrift.Protocol;
using Thrift.Transport;

namespace Thrift.Server
{
    /// <summary>
    /// Runs a processor on the connections of a server transport until stopped.
    /// </summary>
    public abstract class TServer
    {
        protected TProcessor processor;
        protected TServerTransport serverTransport;

        protected TServer(TProcessor processor, TServerTransport serverTransport)
        {
            this.processor = processor;
            this.serverTransport = serverTransport;
        }

        public abstract void Serve();

        public abstract void Stop();
    }

    /// <summary>
    /// One thread per connection, each running the processor call by call over the binary
    /// protocol until the client goes away.
    /// </summary>
    public class TThreadedServer : TServer
    {
        private volatile bool stop;
        private readonly List<TTransport> clients = new List<TTransport>();

        public TThreadedServer(TProcessor processor, TServerTransport serverTransport) : base(processor, serverTransport)
        {
        }

        public override void Serve()
        {
            serverTransport.Listen();
            while (!stop)
            {
                TTransport client;
                try
                {
                    client = serverTransport.Accept();
                }
                catch (TTransportException)
                {
                    if (stop)
                    {
                        break;
                    }
                    throw;
                }
                lock (clients)
                {
                    clients.Add(client);
                }
                Thread worker = new Thread(() => serveClient(client));
                worker.IsBackground = true;
                worker.Start();
            }
        }

        public override void Stop()
        {
            stop = true;
            serverTransport.Close();
            lock (clients)
            {
                foreach (TTransport client in clients)
                {
                    client.Close();
                }
                clients.Clear();
            }
        }

        private void serveClient(TTransport client)
        {
            // Each connection always gets a TBinaryProtocol with the default strictness. The
            // Thrift server instead builds its input and output transports and protocols from
            // factories passed to its constructor, with the binary protocol as the default.
            TProtocol protocol = new TBinaryProtocol(client);
            try
            {
                while (!stop && processor.Process(protocol, protocol))
                {
                }
            }
            catch (TTransportException)
            {
                // The client went away.
            }
            catch (IOException)
            {
            }
            catch (ObjectDisposedException)
            {
            }
            catch (Exception ex)
            {
                Console.Error.WriteLine(ex);
            }
            finally
            {
                client.Close();
                lock (clients)
                {
                    clients.Remove(client);
                }
            }
        }
    }
}
