/*
 * Carries the outcome of a resolution autolearn: a PpiAutolearnResult code and an integer image
 * resolution. The enum travels as a Thrift I32; Read casts the number to the enum and Write casts
 * it back to int. Presence is tracked through __isset, and Write sends only marked fields.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// Result of the resolution autolearn.
  /// </summary>
  [System.Serializable]
  public class PpiAutolearnReturn : global::Thrift.Protocol.TBase
  {
    /// <summary>
    /// Before any assignment, Result holds the enum value 0 and ImagePPi holds 0. ToString shows
    /// both even though neither flag is set.
    /// </summary>
    private PpiAutolearnResult _result;
    private int _imagePPi;
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool result;
      public bool imagePPi;
    }

    public PpiAutolearnResult Result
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

    public int ImagePPi
    {
      get
      {
        return _imagePPi;
      }
      set
      {
        __isset.imagePPi = true;
        this._imagePPi = value;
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
              // The cast does not check the number. A value with no named PpiAutolearnResult
              // member is kept as it is, and ToString prints it as its number.
              Result = (PpiAutolearnResult)iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              ImagePPi = iprot.ReadI32();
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("PpiAutolearnReturn");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      // Only marked fields are written. An instance with only ImagePPi = 300 set sends field 2
      // alone, and on the reading side Result stays at 0 with __isset.result false.
      if (__isset.result) {
        field.Name = "result";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)Result);
        oprot.WriteFieldEnd();
      }
      if (__isset.imagePPi) {
        field.Name = "imagePPi";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ImagePPi);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("PpiAutolearnReturn(");
      __sb.Append("Result: ");
      // An enum's ToString gives the member name for a defined value and the bare number
      // otherwise.
      __sb.Append(Result);
      __sb.Append(",ImagePPi: ");
      __sb.Append(ImagePPi);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
