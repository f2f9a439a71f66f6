/*
 * Carries a width and a height across Thrift as two optional i32 fields with ids 1 and 2. Read
 * sets each only when it arrives with the i32 wire type. Write emits each only once its property
 * has been assigned, so a FovInfo that was never filled writes an empty struct. ToString prints
 * both values.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// Field of view of an image, in millimetres.
  /// </summary>
  [System.Serializable]
  public class FovInfo : global::Thrift.Protocol.TBase
  {
    /// <summary>
    /// Plain ints with no unit conversion or range check; negative values pass through Read and
    /// Write unchanged.
    /// </summary>
    private int _widthMm;
    private int _heightMm;
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool widthMm;
      public bool heightMm;
    }

    public int WidthMm
    {
      get
      {
        return _widthMm;
      }
      set
      {
        __isset.widthMm = true;
        this._widthMm = value;
      }
    }

    public int HeightMm
    {
      get
      {
        return _heightMm;
      }
      set
      {
        __isset.heightMm = true;
        this._heightMm = value;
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
        // Fields can arrive in either order, and each case sets only its own property. A stream
        // holding only the width therefore leaves HeightMm at 0 with its flag false.
        switch (field.ID)
        {
          case 1:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              WidthMm = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              HeightMm = iprot.ReadI32();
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("FovInfo");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      if (__isset.widthMm) {
        field.Name = "widthMm";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(WidthMm);
        oprot.WriteFieldEnd();
      }
      // Set independently of the width, so a FovInfo with only HeightMm assigned writes field 2
      // alone.
      if (__isset.heightMm) {
        field.Name = "heightMm";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(HeightMm);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("FovInfo(");
      __sb.Append("WidthMm: ");
      __sb.Append(WidthMm);
      __sb.Append(",HeightMm: ");
      // An unset side prints 0, exactly like a real 0; check __isset to tell them apart.
      __sb.Append(HeightMm);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
