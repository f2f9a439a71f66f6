/*
 * Carries the photometry settings found by an autolearn across a Thrift protocol. The data
 * includes a result code, exposure time, gain values, a nested Image, a pixel density, a nested
 * FovInfo and a raw focus-line byte payload. Each setter marks its field in __isset, and Write
 * emits only the marked fields in ID order 1 to 8. The nested structs are delegated to their own
 * Write and Read methods, and reference fields must also be non-null to be written. Read creates
 * fresh nested objects for each struct field it meets, skips unknown IDs or types, and stops at
 * the Stop marker.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// The photometry found by the autolearn.
  /// </summary>
  [System.Serializable]
  public class PhotometryAutolearnResult : global::Thrift.Protocol.TBase
  {
    private ReturnType _returnType;
    private int _exposureTime;
    private int _gain;
    private int _gainIncreasing;
    /// <summary>
    /// This holds a reference to a separate Image object. Assigning one links it into this result
    /// rather than copying it into this class's fields.
    /// </summary>
    private Image _imageResult;
    private int _imagePpi;
    private FovInfo _fov;
    private byte[] _imageFocusLine;
    /// <summary>
    /// These flags gate Write. Setting a reference-typed property to null still sets its flag, but
    /// Write then also checks for null and leaves the field out.
    /// </summary>
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool returnType;
      public bool exposureTime;
      public bool gain;
      public bool gainIncreasing;
      public bool imageResult;
      public bool imagePpi;
      public bool fov;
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

    public int ExposureTime
    {
      get
      {
        return _exposureTime;
      }
      set
      {
        __isset.exposureTime = true;
        this._exposureTime = value;
      }
    }

    public int Gain
    {
      get
      {
        return _gain;
      }
      set
      {
        __isset.gain = true;
        this._gain = value;
      }
    }

    public int GainIncreasing
    {
      get
      {
        return _gainIncreasing;
      }
      set
      {
        __isset.gainIncreasing = true;
        this._gainIncreasing = value;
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

    public int ImagePpi
    {
      get
      {
        return _imagePpi;
      }
      set
      {
        __isset.imagePpi = true;
        this._imagePpi = value;
      }
    }

    public FovInfo Fov
    {
      get
      {
        return _fov;
      }
      set
      {
        __isset.fov = true;
        this._fov = value;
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
      // Values already present are not cleared. A field absent from the input keeps its previous
      // value, including a previously read nested Image or FovInfo.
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
              // Any integer is accepted by this cast. A result code with no matching ReturnType
              // member is stored as its raw number.
              ReturnType = (ReturnType)iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              ExposureTime = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              Gain = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              GainIncreasing = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            // A new Image is built for each field 5 that arrives, replacing any previous instance.
            // The nested object then reads its own fields from the same stream position, up to its
            // own end.
            if (field.Type == global::Thrift.Protocol.TType.Struct) {
              ImageResult = new Image();
              ImageResult.Read(iprot);
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              ImagePpi = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            // This works the same way as field 5: a fresh FovInfo replaces the old reference
            // before consuming the nested struct.
            if (field.Type == global::Thrift.Protocol.TType.Struct) {
              Fov = new FovInfo();
              Fov.Read(iprot);
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            // Binary data travels under Thrift's String wire type. A field 8 of any other type is
            // discarded, leaving ImageFocusLine unchanged.
            if (field.Type == global::Thrift.Protocol.TType.String) {
              ImageFocusLine = iprot.ReadBinary();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Skipping unknown IDs keeps the stream aligned, so fields that follow an unrecognised
          // one are still decoded.
          default: 
            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("PhotometryAutolearnResult");
      oprot.WriteStructBegin(struc);
      // One TField instance is reused and rewritten by each block before it is passed to
      // WriteFieldBegin.
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      // Integer fields are written whenever their flag is set, even when the value is 0. For
      // example, setting only ExposureTime = 0 still emits field 2.
      if (__isset.returnType) {
        field.Name = "returnType";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)ReturnType);
        oprot.WriteFieldEnd();
      }
      if (__isset.exposureTime) {
        field.Name = "exposureTime";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ExposureTime);
        oprot.WriteFieldEnd();
      }
      if (__isset.gain) {
        field.Name = "gain";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Gain);
        oprot.WriteFieldEnd();
      }
      if (__isset.gainIncreasing) {
        field.Name = "gainIncreasing";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(GainIncreasing);
        oprot.WriteFieldEnd();
      }
      // The null test stops a set-but-null Image from being dereferenced. Without it,
      // ImageResult.Write would throw on a null reference.
      if (ImageResult != null && __isset.imageResult) {
        field.Name = "imageResult";
        field.Type = global::Thrift.Protocol.TType.Struct;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        // The nested struct writes its own begin, fields, stop and end between this field's begin
        // and end markers.
        ImageResult.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.imagePpi) {
        field.Name = "imagePpi";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ImagePpi);
        oprot.WriteFieldEnd();
      }
      // This follows the same rule as field 5: Fov is written only when it is both assigned and
      // non-null.
      if (Fov != null && __isset.fov) {
        field.Name = "fov";
        field.Type = global::Thrift.Protocol.TType.Struct;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        Fov.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // Field 8 is the last field written before the stop marker, so it must be non-null as well
      // as flagged.
      if (ImageFocusLine != null && __isset.imageFocusLine) {
        field.Name = "imageFocusLine";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(ImageFocusLine);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("PhotometryAutolearnResult(");
      __sb.Append("ReturnType: ");
      __sb.Append(ReturnType);
      __sb.Append(",ExposureTime: ");
      __sb.Append(ExposureTime);
      __sb.Append(",Gain: ");
      __sb.Append(Gain);
      __sb.Append(",GainIncreasing: ");
      __sb.Append(GainIncreasing);
      __sb.Append(",ImageResult: ");
      // Nested structs print through their own ToString, or as "<null>" when they are absent.
      __sb.Append(ImageResult== null ? "<null>" : ImageResult.ToString());
      __sb.Append(",ImagePpi: ");
      __sb.Append(ImagePpi);
      __sb.Append(",Fov: ");
      __sb.Append(Fov== null ? "<null>" : Fov.ToString());
      __sb.Append(",ImageFocusLine: ");
      // The byte array is appended as an object, so the output shows its type name rather than its
      // bytes.
      __sb.Append(ImageFocusLine);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
