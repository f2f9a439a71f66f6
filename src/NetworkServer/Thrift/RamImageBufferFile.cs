/*
 * Carries one buffered image file over Thrift: a validity flag, a file name and the raw image
 * bytes. The bytes use Thrift's binary encoding, which shares the String wire type, so Read tells
 * FileName and Image apart only by field ID. Setters mark presence in __isset. Write sends the
 * flag when it is marked, and the two references when they are marked and non-null.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// One file of the RAM image buffer.
  /// </summary>
  [System.Serializable]
  public class RamImageBufferFile : global::Thrift.Protocol.TBase
  {
    private bool _valid;
    private string _fileName;
    /// <summary>
    /// The setter stores the caller's array reference and the getter returns that same array, so
    /// editing the array after assignment changes what Write sends.
    /// </summary>
    private byte[] _image;
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool valid;
      public bool fileName;
      public bool image;
    }

    public bool Valid
    {
      get
      {
        return _valid;
      }
      set
      {
        // Valid = false still marks the field, so Write sends an explicit false.
        __isset.valid = true;
        this._valid = value;
      }
    }

    public string FileName
    {
      get
      {
        return _fileName;
      }
      set
      {
        __isset.fileName = true;
        this._fileName = value;
      }
    }

    public byte[] Image
    {
      get
      {
        return _image;
      }
      set
      {
        __isset.image = true;
        this._image = value;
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
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              Valid = iprot.ReadBool();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              FileName = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // Field 3 arrives with the String type because binary data shares it; ReadBinary keeps
            // the raw bytes instead of decoding them as text.
            if (field.Type == global::Thrift.Protocol.TType.String) {
              Image = iprot.ReadBinary();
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("RamImageBufferFile");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      if (__isset.valid) {
        field.Name = "valid";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Valid);
        oprot.WriteFieldEnd();
      }
      if (FileName != null && __isset.fileName) {
        field.Name = "fileName";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(FileName);
        oprot.WriteFieldEnd();
      }
      // An empty array is not null, so it is still written, as a zero-length binary. Only a null
      // or unmarked Image is left out.
      if (Image != null && __isset.image) {
        field.Name = "image";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(Image);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("RamImageBufferFile(");
      __sb.Append("Valid: ");
      __sb.Append(Valid);
      __sb.Append(",FileName: ");
      __sb.Append(FileName);
      __sb.Append(",Image: ");
      // StringBuilder.Append(object) calls the array's ToString, which gives its type name rather
      // than the bytes; a null Image adds nothing.
      __sb.Append(Image);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
