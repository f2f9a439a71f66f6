/*
 * Carries an image's width, height and pixel bytes as a Thrift struct. Width and Height are value
 * types, so Write sends each whenever its __isset flag is raised, even at zero, while RawData must
 * also be non-null. Read assigns each field through its setter as it arrives, so a stream holding
 * only field 3 leaves Width and Height at 0 and unflagged.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// An 8-bit grey image, row by row.
  /// </summary>
  [System.Serializable]
  public class Image : global::Thrift.Protocol.TBase
  {
    /// <summary>
    /// Nothing in this class ties the length of RawData to Width and Height; by the summary above a
    /// 4 by 3 image would need 12 bytes, but a mismatch is read and written unchanged.
    /// </summary>
    private int _width;
    private int _height;
    private byte[] _rawData;
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool width;
      public bool height;
      public bool rawData;
    }

    public int Width
    {
      get
      {
        return _width;
      }
      set
      {
        __isset.width = true;
        this._width = value;
      }
    }

    public int Height
    {
      get
      {
        return _height;
      }
      set
      {
        __isset.height = true;
        this._height = value;
      }
    }

    public byte[] RawData
    {
      get
      {
        return _rawData;
      }
      set
      {
        __isset.rawData = true;
        this._rawData = value;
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
              // The value is taken as is; zero or negative widths are not rejected.
              Width = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              Height = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              // ReadBinary returns the bytes of a String-typed field, so the pixel data arrives in
              // one array of whatever length the sender wrote.
              RawData = iprot.ReadBinary();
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("Image");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      // Fields go out in ID order 1, 2, 3, while Read accepts them in any order.
      if (__isset.width) {
        field.Name = "width";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Width);
        oprot.WriteFieldEnd();
      }
      if (__isset.height) {
        field.Name = "height";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Height);
        oprot.WriteFieldEnd();
      }
      if (RawData != null && __isset.rawData) {
        field.Name = "rawData";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(RawData);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("Image(");
      __sb.Append("Width: ");
      __sb.Append(Width);
      __sb.Append(",Height: ");
      __sb.Append(Height);
      __sb.Append(",RawData: ");
      // A byte array appends as System.Byte[], so the pixel data itself never appears in the text.
      __sb.Append(RawData);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
