/*
 * Wraps a single bool Result as Thrift field 1. The setter marks the field as set, and Write emits
 * it only then, so an unassigned result goes out as an empty struct rather than as false. Read
 * takes the value only when its wire type is Bool.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// Answer to StartDPMAutolearn.
  /// </summary>
  [System.Serializable]
  public class StartDPMAutolearnResult : global::Thrift.Protocol.TBase
  {
    private bool _result;
    /// <summary>
    /// Lets a reader tell a received false apart from a Result that never arrived, since both read
    /// back as false.
    /// </summary>
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool result;
    }

    public bool Result
    {
      get
      {
        return _result;
      }
      set
      {
        __isset.result = true;
        this._result = value;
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
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              Result = iprot.ReadBool();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            // Unknown field IDs are skipped, so extra fields in the message do not stop parsing.
            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartDPMAutolearnResult");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      if (__isset.result) {
        field.Name = "result";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Result);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartDPMAutolearnResult(");
      __sb.Append("Result: ");
      __sb.Append(Result);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
