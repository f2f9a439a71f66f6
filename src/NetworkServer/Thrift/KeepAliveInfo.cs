using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// What changed on the device since the session's last keep-alive.
  /// </summary>
  [System.Serializable]
  public class KeepAliveInfo : global::Thrift.Protocol.TBase
  {
    private bool _jobChanged;
    private bool _sessionClosed;
    /// <summary>
    /// A peer may leave out either bool. After Read a false flag means nothing was reported, which
    /// is different from an explicit false.
    /// </summary>
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool jobChanged;
      public bool sessionClosed;
    }

    public bool JobChanged
    {
      get
      {
        return _jobChanged;
      }
      set
      {
        __isset.jobChanged = true;
        this._jobChanged = value;
      }
    }

    public bool SessionClosed
    {
      get
      {
        return _sessionClosed;
      }
      set
      {
        __isset.sessionClosed = true;
        this._sessionClosed = value;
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
            // A field 1 sent as anything but Bool is skipped, so JobChanged keeps its prior value
            // and flag.
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              JobChanged = iprot.ReadBool();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              SessionClosed = iprot.ReadBool();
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("KeepAliveInfo");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      // A flagged false is sent. Leaving the setter uncalled is the only way to omit the field.
      if (__isset.jobChanged) {
        field.Name = "jobChanged";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(JobChanged);
        oprot.WriteFieldEnd();
      }
      // SessionClosed is written independently of JobChanged, so either field may arrive alone.
      if (__isset.sessionClosed) {
        field.Name = "sessionClosed";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(SessionClosed);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("KeepAliveInfo(");
      __sb.Append("JobChanged: ");
      __sb.Append(JobChanged);
      __sb.Append(",SessionClosed: ");
      __sb.Append(SessionClosed);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
