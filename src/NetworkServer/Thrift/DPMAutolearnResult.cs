/*
 * Carries an optional byte array across Thrift as the binary field with id 1. Read sets it only
 * when field 1 arrives with the string wire type, which Thrift also uses for binary. Write emits
 * it only when it is both flagged and non-null, and ToString renders it for logs.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// The job learned by the DPM autolearn.
  /// </summary>
  [System.Serializable]
  public class DPMAutolearnResult : global::Thrift.Protocol.TBase
  {
    private byte[] _xmlJob;
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool xmlJob;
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
            if (field.Type == global::Thrift.Protocol.TType.String) {
              XmlJob = iprot.ReadBinary();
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("DPMAutolearnResult");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      // Both checks are needed because assigning null also sets the flag. A flagged null is
      // therefore left out instead of being written.
      if (XmlJob != null && __isset.xmlJob) {
        field.Name = "xmlJob";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(XmlJob);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("DPMAutolearnResult(");
      __sb.Append("XmlJob: ");
      // Append receives the array as an object, so the output shows the array's type name rather
      // than its bytes, and nothing at all when it is null.
      __sb.Append(XmlJob);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
