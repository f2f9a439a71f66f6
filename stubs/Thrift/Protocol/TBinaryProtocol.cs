// Part of the stand-in for the old synchronous Thrift runtime (see Thrift.cs).
using System;
using System.Text;
using Thrift.Transport;

namespace Thrift.Protocol
{
    /// <summary>
    /// The Thrift binary protocol: big-endian numbers, length-prefixed strings, and (strict write)
    /// a versioned message header.
    /// </summary>
    public class TBinaryProtocol : TProtocol
    {
        protected const uint VERSION_MASK = 0xffff0000;
        protected const uint VERSION_1 = 0x80010000;

        protected bool strictRead;
        protected bool strictWrite;

        private readonly byte[] buffer = new byte[8];

        public TBinaryProtocol(TTransport trans) : this(trans, false, true)
        {
        }

        public TBinaryProtocol(TTransport trans, bool strictRead, bool strictWrite) : base(trans)
        {
            this.strictRead = strictRead;
            this.strictWrite = strictWrite;
        }

        #region Write

        public override void WriteMessageBegin(TMessage message)
        {
            if (strictWrite)
            {
                WriteI32((int)(VERSION_1 | (uint)message.Type));
                WriteString(message.Name);
                WriteI32(message.SeqID);
            }
            else
            {
                WriteString(message.Name);
                WriteByte((sbyte)message.Type);
                WriteI32(message.SeqID);
            }
        }

        public override void WriteMessageEnd()
        {
        }

        public override void WriteStructBegin(TStruct struc)
        {
        }

        public override void WriteStructEnd()
        {
        }

        public override void WriteFieldBegin(TField field)
        {
            WriteByte((sbyte)field.Type);
            WriteI16(field.ID);
        }

        public override void WriteFieldEnd()
        {
        }

        public override void WriteFieldStop()
        {
            WriteByte((sbyte)TType.Stop);
        }

        public override void WriteMapBegin(TMap map)
        {
            WriteByte((sbyte)map.KeyType);
            WriteByte((sbyte)map.ValueType);
            WriteI32(map.Count);
        }

        public override void WriteMapEnd()
        {
        }

        public override void WriteListBegin(TList list)
        {
            WriteByte((sbyte)list.ElementType);
            WriteI32(list.Count);
        }

        public override void WriteListEnd()
        {
        }

        public override void WriteSetBegin(TSet set)
        {
            WriteByte((sbyte)set.ElementType);
            WriteI32(set.Count);
        }

        public override void WriteSetEnd()
        {
        }

        public override void WriteBool(bool b)
        {
            WriteByte(b ? (sbyte)1 : (sbyte)0);
        }

        public override void WriteByte(sbyte b)
        {
            buffer[0] = (byte)b;
            trans.Write(buffer, 0, 1);
        }

        public override void WriteI16(short i16)
        {
            writeBigEndian((ulong)(ushort)i16, 2);
        }

        public override void WriteI32(int i32)
        {
            writeBigEndian((ulong)(uint)i32, 4);
        }

        public override void WriteI64(long i64)
        {
            writeBigEndian((ulong)i64, 8);
        }

        public override void WriteDouble(double d)
        {
            WriteI64(BitConverter.DoubleToInt64Bits(d));
        }

        public override void WriteString(string s)
        {
            WriteBinary(Encoding.UTF8.GetBytes(s));
        }

        public override void WriteBinary(byte[] b)
        {
            WriteI32(b.Length);
            trans.Write(b, 0, b.Length);
        }

        private void writeBigEndian(ulong value, int size)
        {
            for (int i = size - 1; i >= 0; i--)
            {
                buffer[i] = (byte)value;
                value >>= 8;
            }
            trans.Write(buffer, 0, size);
        }

        #endregion

        #region Read

        public override TMessage ReadMessageBegin()
        {
            TMessage message = new TMessage();
            int size = ReadI32();
            if (size < 0)
            {
                uint version = (uint)size & VERSION_MASK;
                if (version != VERSION_1)
                {
                    throw new TProtocolException(TProtocolException.BAD_VERSION, "Bad version in ReadMessageBegin: " + version);
                }
                message.Type = (TMessageType)(size & 0x000000ff);
                message.Name = ReadString();
                message.SeqID = ReadI32();
            }
            else
            {
                if (strictRead)
                {
                    throw new TProtocolException(TProtocolException.BAD_VERSION, "Missing version in ReadMessageBegin, old client?");
                }
                message.Name = readStringBody(size);
                message.Type = (TMessageType)ReadByte();
                message.SeqID = ReadI32();
            }
            return message;
        }

        public override void ReadMessageEnd()
        {
        }

        public override TStruct ReadStructBegin()
        {
            return new TStruct();
        }

        public override void ReadStructEnd()
        {
        }

        public override TField ReadFieldBegin()
        {
            TField field = new TField();
            field.Type = (TType)ReadByte();
            if (field.Type != TType.Stop)
            {
                field.ID = ReadI16();
            }
            return field;
        }

        public override void ReadFieldEnd()
        {
        }

        public override TMap ReadMapBegin()
        {
            TType keyType = (TType)ReadByte();
            TType valueType = (TType)ReadByte();
            return new TMap(keyType, valueType, readSize());
        }

        public override void ReadMapEnd()
        {
        }

        public override TList ReadListBegin()
        {
            TType elementType = (TType)ReadByte();
            return new TList(elementType, readSize());
        }

        public override void ReadListEnd()
        {
        }

        public override TSet ReadSetBegin()
        {
            TType elementType = (TType)ReadByte();
            return new TSet(elementType, readSize());
        }

        public override void ReadSetEnd()
        {
        }

        public override bool ReadBool()
        {
            return ReadByte() == 1;
        }

        public override sbyte ReadByte()
        {
            trans.ReadAll(buffer, 0, 1);
            return (sbyte)buffer[0];
        }

        public override short ReadI16()
        {
            return (short)readBigEndian(2);
        }

        public override int ReadI32()
        {
            return (int)readBigEndian(4);
        }

        public override long ReadI64()
        {
            return (long)readBigEndian(8);
        }

        public override double ReadDouble()
        {
            return BitConverter.Int64BitsToDouble(ReadI64());
        }

        public override string ReadString()
        {
            return readStringBody(readSize());
        }

        public override byte[] ReadBinary()
        {
            byte[] bytes = new byte[readSize()];
            trans.ReadAll(bytes, 0, bytes.Length);
            return bytes;
        }

        private string readStringBody(int size)
        {
            byte[] bytes = new byte[size];
            trans.ReadAll(bytes, 0, size);
            return Encoding.UTF8.GetString(bytes);
        }

        private int readSize()
        {
            int size = ReadI32();
            if (size < 0)
            {
                throw new TProtocolException(TProtocolException.NEGATIVE_SIZE, "Negative length: " + size);
            }
            return size;
        }

        private ulong readBigEndian(int size)
        {
            trans.ReadAll(buffer, 0, size);
            ulong value = 0;
            for (int i = 0; i < size; i++)
            {
                value = (value << 8) | buffer[i];
            }
            return value;
        }

        #endregion
    }
}
