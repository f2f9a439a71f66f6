/*
 * Carries the chosen DPMAutolearnEndMode across Thrift as an i32 field with id 1, in the same
 * shape as EndCodeAutolearnParameters. Write emits the field only after EndMode has been assigned,
 * and Read fills it only from an i32 field 1, skipping anything else.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// How the DPM autolearn result joins the job.
  /// </summary>
  [System.Serializable]
  public class EndDPMAutolearnParameters : global::Thrift.Protocol.TBase
  {
    private DPMAutolearnEndMode _endMode;
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool endMode;
    }

    public DPMAutolearnEndMode EndMode
    {
      get
      {
        return _endMode;
      }
      // Only assignments made through this setter mark the value for Write; Read goes through it
      // as well.
      set
      {
        __isset.endMode = true;
        this._endMode = value;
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
              // There is no range check on the cast. For example, a 5 from the peer is kept as an
              // unnamed DPMAutolearnEndMode and written back as 5.
              EndMode = (DPMAutolearnEndMode)iprot.ReadI32();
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("EndDPMAutolearnParameters");
      oprot.WriteStructBegin(struc);
      // A single TField instance is reused for every field written, with its name, type and id
      // reset before each use.
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      if (__isset.endMode) {
        field.Name = "endMode";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)EndMode);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("EndDPMAutolearnParameters(");
      __sb.Append("EndMode: ");
      __sb.Append(EndMode);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
