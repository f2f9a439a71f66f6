/*
 * Carries two optional fields across Thrift: a ReturnType as i32 with id 1 and a byte array as
 * binary with id 2. Read accepts the fields in any order until the stop marker, matching each by
 * id and wire type. Write emits them in id order, each only when flagged, and the array only when
 * it is also non-null.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// The job after the code autolearn.
  /// </summary>
  [System.Serializable]
  public class EndCodeAutolearnResult : global::Thrift.Protocol.TBase
  {
    /// <summary>
    /// Holds (ReturnType)0 until assigned, and only __isset.returnType tells a real 0 from an
    /// absent field.
    /// </summary>
    private ReturnType _returnType;
    private byte[] _xmlJob;
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool returnType;
      public bool xmlJob;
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

    public byte[] XmlJob
    {
      get
      {
        return _xmlJob;
      }
      set
      {
        __isset.xmlJob = true;
        this._xmlJob = value;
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
              // The integer is cast without a range check, so a code with no named member is kept
              // and written back by Write unchanged.
              ReturnType = (ReturnType)iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              XmlJob = iprot.ReadBinary();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Ids other than 1 and 2 are skipped, so a peer that sends extra fields can still be
          // read.
          default: 
            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("EndCodeAutolearnResult");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      if (__isset.returnType) {
        field.Name = "returnType";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)ReturnType);
        oprot.WriteFieldEnd();
      }
      // A flagged null array is left out silently, so the stream then has no field 2 at all.
      if (XmlJob != null && __isset.xmlJob) {
        field.Name = "xmlJob";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(XmlJob);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("EndCodeAutolearnResult(");
      __sb.Append("ReturnType: ");
      __sb.Append(ReturnType);
      __sb.Append(",XmlJob: ");
      // The array is appended as an object, which gives its type name rather than its contents.
      __sb.Append(XmlJob);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
