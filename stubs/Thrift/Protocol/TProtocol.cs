// Part of the stand-in for the old synchronous Thrift runtime (see Thrift.cs).
using System;
using Thrift.Transport;

namespace Thrift.Protocol
{
    /// <summary>
    /// Wire types, as numbered by the Thrift binary protocol.
    /// </summary>
    public enum TType : byte
    {
        Stop = 0,
        Void = 1,
        Bool = 2,
        Byte = 3,
        Double = 4,
        I16 = 6,
        I32 = 8,
        I64 = 10,
        String = 11,
        Struct = 12,
        Map = 13,
        Set = 14,
        List = 15
    }

    public enum TMessageType
    {
        Call = 1,
        Reply = 2,
        Exception = 3,
        Oneway = 4
    }

    public struct TMessage
    {
        public TMessage(string name, TMessageType type, int seqid) : this()
        {
            Name = name;
            Type = type;
            SeqID = seqid;
        }

        public string Name { get; set; }
        public TMessageType Type { get; set; }
        public int SeqID { get; set; }
    }

    public struct TStruct
    {
        public TStruct(string name) : this()
        {
            Name = name;
        }

        public string Name { get; set; }
    }

    public struct TField
    {
        public TField(string name, TType type, short id) : this()
        {
            Name = name;
            Type = type;
            ID = id;
        }

        public string Name { get; set; }
        public TType Type { get; set; }
        public short ID { get; set; }
    }

    public struct TList
    {
        public TList(TType elementType, int count) : this()
        {
            ElementType = elementType;
            Count = count;
        }

        public TType ElementType { get; set; }
        public int Count { get; set; }
    }

    public struct TSet
    {
        public TSet(TType elementType, int count) : this()
        {
            ElementType = elementType;
            Count = count;
        }

        public TType ElementType { get; set; }
        public int Count { get; set; }
    }

    public struct TMap
    {
        public TMap(TType keyType, TType valueType, int count) : this()
        {
            KeyType = keyType;
            ValueType = valueType;
            Count = count;
        }

        public TType KeyType { get; set; }
        public TType ValueType { get; set; }
        public int Count { get; set; }
    }

    /// <summary>
    /// A generated struct: it reads and writes itself field by field.
    /// </summary>
    public interface TBase
    {
        void Read(TProtocol iprot);
        void Write(TProtocol oprot);
    }

    [Serializable]
    public class TProtocolException : TException
    {
        public const int INVALID_DATA = 1;
        public const int NEGATIVE_SIZE = 2;
        public const int BAD_VERSION = 4;
        public const int DEPTH_LIMIT = 6;

        public TProtocolException(int type, string message) : base(message)
        {
            Type = type;
        }

        public int Type { get; private set; }
    }

    /// <summary>
    /// Encodes and decodes Thrift values on a transport.
    /// </summary>
    public abstract class TProtocol
    {
        protected TTransport trans;

        protected TProtocol(TTransport trans)
        {
            this.trans = trans;
        }

        public TTransport Transport
        {
            get { return trans; }
        }

        public abstract void WriteMessageBegin(TMessage message);
        public abstract void WriteMessageEnd();
        public abstract void WriteStructBegin(TStruct struc);
        public abstract void WriteStructEnd();
        public abstract void WriteFieldBegin(TField field);
        public abstract void WriteFieldEnd();
        public abstract void WriteFieldStop();
        public abstract void WriteMapBegin(TMap map);
        public abstract void WriteMapEnd();
        public abstract void WriteListBegin(TList list);
        public abstract void WriteListEnd();
        public abstract void WriteSetBegin(TSet set);
        public abstract void WriteSetEnd();
        public abstract void WriteBool(bool b);
        public abstract void WriteByte(sbyte b);
        public abstract void WriteI16(short i16);
        public abstract void WriteI32(int i32);
        public abstract void WriteI64(long i64);
        public abstract void WriteDouble(double d);
        /// <summary>
        /// WriteString is abstract in this stub, while in the Thrift runtime it is virtual and by
        /// default writes the string's UTF-8 bytes through WriteBinary; ReadString likewise decodes
        /// the result of ReadBinary there.
        /// </summary>
        public abstract void WriteString(string s);
        public abstract void WriteBinary(byte[] b);

        public abstract TMessage ReadMessageBegin();
        public abstract void ReadMessageEnd();
        public abstract TStruct ReadStructBegin();
        public abstract void ReadStructEnd();
        public abstract TField ReadFieldBegin();
        public abstract void ReadFieldEnd();
        public abstract TMap ReadMapBegin();
        public abstract void ReadMapEnd();
        public abstract TList ReadListBegin();
        public abstract void ReadListEnd();
        public abstract TSet ReadSetBegin();
        public abstract void ReadSetEnd();
        public abstract bool ReadBool();
        public abstract sbyte ReadByte();
        public abstract short ReadI16();
        public abstract int ReadI32();
        public abstract long ReadI64();
        public abstract double ReadDouble();
        public abstract string ReadString();
        public abstract byte[] ReadBinary();
    }

    /// <summary>
    /// Skips one value of the given type, so unknown fields leave the stream aligned.
    /// </summary>
    public static class TProtocolUtil
    {
        private const int MAX_DEPTH = 64;

        public static void Skip(TProtocol prot, TType type)
        {
            skip(prot, type, MAX_DEPTH);
        }

        private static void skip(TProtocol prot, TType type, int depth)
        {
            if (depth <= 0)
            {
                throw new TProtocolException(TProtocolException.DEPTH_LIMIT, "Maximum skip depth exceeded");
            }
            switch (type)
            {
                case TType.Bool: prot.ReadBool(); break;
                case TType.Byte: prot.ReadByte(); break;
                case TType.I16: prot.ReadI16(); break;
                case TType.I32: prot.ReadI32(); break;
                case TType.I64: prot.ReadI64(); break;
                case TType.Double: prot.ReadDouble(); break;
                case TType.String: prot.ReadBinary(); break;
                case TType.Struct:
                    prot.ReadStructBegin();
                    while (true)
                    {
                        TField field = prot.ReadFieldBegin();
                        if (field.Type == TType.Stop)
                        {
                            break;
                        }
                        skip(prot, field.Type, depth - 1);
                        prot.ReadFieldEnd();
                    }
                    prot.ReadStructEnd();
                    break;
                case TType.Map:
                    TMap map = prot.ReadMapBegin();
                    for (int i = 0; i < map.Count; i++)
                    {
                        skip(prot, map.KeyType, depth - 1);
                        skip(prot, map.ValueType, depth - 1);
                    }
                    prot.ReadMapEnd();
                    break;
                case TType.Set:
                    TSet set = prot.ReadSetBegin();
                    for (int i = 0; i < set.Count; i++)
                    {
                        skip(prot, set.ElementType, depth - 1);
                    }
                    prot.ReadSetEnd();
                    break;
                case TType.List:
                    TList list = prot.ReadListBegin();
                    for (int i = 0; i < list.Count; i++)
                    {
                        skip(prot, list.ElementType, depth - 1);
                    }
                    prot.ReadListEnd();
                    break;
                default:
                    throw new TProtocolException(TProtocolException.INVALID_DATA, "Cannot skip type " + type);
            }
        }
    }
}
