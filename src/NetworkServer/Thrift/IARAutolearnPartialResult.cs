/*
 * Holds one step's outcome as a Thrift struct: a return code, an Image and a raw byte array.
 * Setters mark each field in __isset. Write emits field 1 when flagged and fields 2 and 3 only
 * when flagged and non-null, in ID order. Read refills the object through the setters in whatever
 * order the fields arrive, stopping at the Stop marker.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// One step of a photometry or focus autolearn.
  /// </summary>
  [System.Serializable]
  public class IARAutolearnPartialResult : global::Thrift.Protocol.TBase
  {
    private ReturnType _returnType;
    private Image _imageResult;
    private byte[] _imageFocusLine;
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool returnType;
      public bool imageResult;
      public bool imageFocusLine;
    }

    public ReturnType ReturnType
    {
      get
      {
        return _returnType;
      }
      set
      {
        __isset.returnType = true;
        this._returnType = value;
      }
    }

    public Image ImageResult
    {
      get
      {
        return _imageResult;
      }
      set
      {
        __isset.imageResult = true;
        this._imageResult = value;
      }
    }

    public byte[] ImageFocusLine
    {
      get
      {
        return _imageFocusLine;
      }
      set
      {
        __isset.imageFocusLine = true;
        this._imageFocusLine = value;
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
              // The cast accepts any 32-bit value, including ones that match no ReturnType member.
              ReturnType = (ReturnType)iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.Struct) {
              // A new Image replaces the old one and is flagged before its own Read runs, so it
              // stays flagged if that Read throws.
              ImageResult = new Image();
              ImageResult.Read(iprot);
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // Thrift carries binary data under the String wire type, so field 3 is matched against
            // String and read back as raw bytes with ReadBinary.
            if (field.Type == global::Thrift.Protocol.TType.String) {
              ImageFocusLine = iprot.ReadBinary();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped whole, so a sender with extra fields does not break this
          // reader.
          default: 
            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("IARAutolearnPartialResult");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      if (__isset.returnType) {
        field.Name = "returnType";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)ReturnType);
        oprot.WriteFieldEnd();
      }
      // An ImageResult set to null stays flagged but is left out, so the reading side never calls
      // the setter and sees the field as unset.
      if (ImageResult != null && __isset.imageResult) {
        field.Name = "imageResult";
        field.Type = global::Thrift.Protocol.TType.Struct;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        ImageResult.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (ImageFocusLine != null && __isset.imageFocusLine) {
        field.Name = "imageFocusLine";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(ImageFocusLine);
        oprot.WriteFieldEnd();
      }
      // The Stop marker ends the field list; Read's loop relies on it to exit.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("IARAutolearnPartialResult(");
      __sb.Append("ReturnType: ");
      __sb.Append(ReturnType);
      __sb.Append(",ImageResult: ");
      __sb.Append(ImageResult== null ? "<null>" : ImageResult.ToString());
      __sb.Append(",ImageFocusLine: ");
      // Appending a byte[] yields its type name, System.Byte[], not its contents.
      __sb.Append(ImageFocusLine);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
