/*
 * Wraps a single ReturnType answer as a Thrift struct, with field 1 sent as an I32. Assigning
 * ReturnType marks it as set, and Write emits it only then. Read accepts the field only when its
 * wire type is I32 and skips anything else.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// Answer to StartCodeAutolearn.
  /// </summary>
  [System.Serializable]
  public class StartCodeAutolearnResult : global::Thrift.Protocol.TBase
  {
    private ReturnType _returnType;
    /// <summary>
    /// Stays false until ReturnType is assigned, so an object that is built but never filled writes
    /// an empty struct.
    /// </summary>
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool returnType;
    }

    public ReturnType ReturnType
    {
      get
      {
        return _returnType;
      }
      set
      {
        __isset.returnType = true;
        this._returnType = value;
      }
    }

    public void Read (global::Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        global::Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == global::Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              // The cast accepts any 32-bit number, including values that no ReturnType member
              // names, and those reach callers unchanged.
              ReturnType = (ReturnType)iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartCodeAutolearnResult");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      if (__isset.returnType) {
        field.Name = "returnType";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        // The enum is written as its underlying int, so the reader's cast gets back the same
        // number.
        oprot.WriteI32((int)ReturnType);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartCodeAutolearnResult(");
      __sb.Append("ReturnType: ");
      __sb.Append(ReturnType);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
