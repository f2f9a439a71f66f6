/*
 * Carries one optional integer percentage across Thrift. Read fills it from field 1 when that
 * field arrives as i32, Write emits it only after the setter has marked it set, and ToString
 * prints it for logs.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// Progress of the DPM autolearn.
  /// </summary>
  [System.Serializable]
  public class DPMAutolearnProgress : global::Thrift.Protocol.TBase
  {
    private int _percent;
    /// <summary>
    /// Records which fields were assigned. Write checks the flag, not the value, so a Percent set
    /// to 0 is still sent, while one never set is left out.
    /// </summary>
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool percent;
    }

    public int Percent
    {
      get
      {
        return _percent;
      }
      set
      {
        // Every assignment marks the field present, including the one in Read, and nothing in this
        // class clears the flag again.
        __isset.percent = true;
        this._percent = value;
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
              Percent = iprot.ReadI32();
            } else { 
              // A field 1 of the wrong type is skipped rather than rejected, so Percent and its
              // flag stay as they were.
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("DPMAutolearnProgress");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      if (__isset.percent) {
        field.Name = "percent";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Percent);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("DPMAutolearnProgress(");
      __sb.Append("Percent: ");
      __sb.Append(Percent);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
