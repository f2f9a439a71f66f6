using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// A device backup.
  /// </summary>
  [System.Serializable]
  public class BackupPackage : global::Thrift.Protocol.TBase
  {
    private byte[] _package;
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool package;
    }

    public byte[] Package
    {
      get
      {
        return _package;
      }
      set
      {
        __isset.package = true;
        this._package = value;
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
              Package = iprot.ReadBinary();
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("BackupPackage");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      if (Package != null && __isset.package) {
        field.Name = "package";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(Package);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("BackupPackage(");
      __sb.Append("Package: ");
      __sb.Append(Package);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
