/*
 * Wraps one illuminator part number as a single-field Thrift struct, used as the element type of
 * IlluminatorInfo's list of available illuminators. Reading through the IlluminatorPN setter
 * raises its __isset flag. Write sends the string only when that flag is raised and the value is
 * non-null; otherwise it emits just the Stop marker, giving an empty struct.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// Part number of an illuminator.
  /// </summary>
  [System.Serializable]
  public class IlluminatorPNDescriptor : global::Thrift.Protocol.TBase
  {
    private string _illuminatorPN;
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool illuminatorPN;
    }

    public string IlluminatorPN
    {
      get
      {
        return _illuminatorPN;
      }
      set
      {
        __isset.illuminatorPN = true;
        this._illuminatorPN = value;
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
              // On a new object, a field 1 of another type is skipped and leaves IlluminatorPN
              // null and unflagged.
              IlluminatorPN = iprot.ReadString();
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("IlluminatorPNDescriptor");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      // Setting IlluminatorPN to null still raises the flag, but this check keeps the field off
      // the wire.
      if (IlluminatorPN != null && __isset.illuminatorPN) {
        field.Name = "illuminatorPN";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(IlluminatorPN);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("IlluminatorPNDescriptor(");
      __sb.Append("IlluminatorPN: ");
      // A null part number appends nothing, giving IlluminatorPNDescriptor(IlluminatorPN: ).
      __sb.Append(IlluminatorPN);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
