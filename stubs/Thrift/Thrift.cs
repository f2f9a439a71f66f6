// Stand-in for the old synchronous Apache Thrift C# runtime. The served ApacheThrift package
// (0.25.0) is async only, while the generated service code of this project (src/NetworkServer) and
// its client (src/NetworkCore) call the synchronous API. This small replacement is written from
// those calls: the strict binary protocol with its real wire format, a socket transport, a server
// socket, a threaded server that runs a TProcessor, TProtocolUtil.Skip and the exceptions.
using System;
using Thrift.Protocol;

namespace Thrift
{
    /// <summary>
    /// Base of every exception raised by the runtime.
    /// </summary>
    [Serializable]
    public class TException : Exception
    {
        public TException()
        {
        }

        public TException(string message) : base(message)
        {
        }

        public TException(string message, Exception inner) : base(message, inner)
        {
        }
    }

    /// <summary>
    /// Error sent by a server instead of a reply (message type Exception): field 1 is the message,
    /// field 2 the type.
    /// </summary>
    [Serializable]
    public class TApplicationException : TException
    {
        public enum ExceptionType
        {
            Unknown = 0,
            UnknownMethod = 1,
            InvalidMessageType = 2,
            WrongMethodName = 3,
            BadSequenceID = 4,
            MissingResult = 5,
            InternalError = 6,
            ProtocolError = 7
        }

        protected ExceptionType type;

        public TApplicationException()
        {
        }

        public TApplicationException(ExceptionType type)
        {
            this.type = type;
        }

        public TApplicationException(ExceptionType type, string message) : base(message)
        {
            this.type = type;
        }

        public ExceptionType Type
        {
            get { return type; }
        }

        public static TApplicationException Read(TProtocol iprot)
        {
            string message = null;
            ExceptionType type = ExceptionType.Unknown;

            iprot.ReadStructBegin();
            while (true)
            {
                TField field = iprot.ReadFieldBegin();
                if (field.Type == TType.Stop)
                {
                    break;
                }
                if (field.ID == 1 && field.Type == TType.String)
                {
                    message = iprot.ReadString();
                }
                else if (field.ID == 2 && field.Type == TType.I32)
                {
                    type = (ExceptionType)iprot.ReadI32();
                }
                else
                {
                    TProtocolUtil.Skip(iprot, field.Type);
                }
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
            return new TApplicationException(type, message);
        }

        public void Write(TProtocol oprot)
        {
            oprot.WriteStructBegin(new TStruct("TApplicationException"));
            if (!string.IsNullOrEmpty(Message))
            {
                oprot.WriteFieldBegin(new TField("message", TType.String, 1));
                oprot.WriteString(Message);
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldBegin(new TField("type", TType.I32, 2));
            oprot.WriteI32((int)type);
            oprot.WriteFieldEnd();
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }
    }

    /// <summary>
    /// Reads one call from the input protocol and writes its reply; false when the connection is
    /// gone.
    /// </summary>
    public interface TProcessor
    {
        bool Process(TProtocol iprot, TProtocol oprot);
    }
}
