using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// A job stored on the device.
  /// </summary>
  [System.Serializable]
  public class JobDescriptor : global::Thrift.Protocol.TBase
  {
    private string _name;
    /// <summary>
    /// For these bools the flag is the only way to tell an explicit false from a field that was
    /// never sent.
    /// </summary>
    private bool _isStartupJob;
    private bool _isCompliant;
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool name;
      public bool isStartupJob;
      public bool isCompliant;
    }

    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        __isset.name = true;
        this._name = value;
      }
    }

    public bool IsStartupJob
    {
      get
      {
        return _isStartupJob;
      }
      set
      {
        __isset.isStartupJob = true;
        this._isStartupJob = value;
      }
    }

    public bool IsCompliant
    {
      get
      {
        return _isCompliant;
      }
      set
      {
        __isset.isCompliant = true;
        this._isCompliant = value;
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
              Name = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              IsStartupJob = iprot.ReadBool();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              IsCompliant = iprot.ReadBool();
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("JobDescriptor");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      // A job with a null name sends no field 1, even when the name was flagged.
      if (Name != null && __isset.name) {
        field.Name = "name";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      // A flagged false is written, so the reader gets false with its flag raised.
      if (__isset.isStartupJob) {
        field.Name = "isStartupJob";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsStartupJob);
        oprot.WriteFieldEnd();
      }
      // Field 3 is written the same way as field 2 and does not depend on whether field 2 was
      // sent.
      if (__isset.isCompliant) {
        field.Name = "isCompliant";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsCompliant);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("JobDescriptor(");
      __sb.Append("Name: ");
      __sb.Append(Name);
      __sb.Append(",IsStartupJob: ");
      __sb.Append(IsStartupJob);
      __sb.Append(",IsCompliant: ");
      __sb.Append(IsCompliant);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
