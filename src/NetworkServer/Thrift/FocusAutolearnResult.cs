/*
 * Carries the outcome of a focus autolearn across Thrift as six optional fields: a ReturnType, an
 * integer focus level, a test-chart flag, an Image struct, an integer ppi and a FovInfo struct.
 * Read walks the incoming fields until the stop marker, creating a fresh Image or FovInfo for each
 * struct field and letting it read its own nested fields. Write emits the fields in id order 1 to
 * 6, each only when its flag is set, and the two structs only when they are also non-null.
 * ToString prints every field, showing <null> for missing structs.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// The focus found by the autolearn.
  /// </summary>
  [System.Serializable]
  public class FocusAutolearnResult : global::Thrift.Protocol.TBase
  {
    private ReturnType _returnType;
    private int _focusLevel;
    private bool _calibratedWithTestChart;
    /// <summary>
    /// The setter stores the Image reference itself, so later changes to that object appear when
    /// this struct is written.
    /// </summary>
    private Image _imageResult;
    private int _imagePpi;
    private FovInfo _fov;
    /// <summary>
    /// One flag per field, raised by the setters and read by Write, so assigning a property is what
    /// gets its value sent.
    /// </summary>
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool returnType;
      public bool focusLevel;
      public bool calibratedWithTestChart;
      public bool imageResult;
      public bool imagePpi;
      public bool fov;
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

    public int FocusLevel
    {
      get
      {
        return _focusLevel;
      }
      set
      {
        __isset.focusLevel = true;
        this._focusLevel = value;
      }
    }

    public bool CalibratedWithTestChart
    {
      get
      {
        return _calibratedWithTestChart;
      }
      set
      {
        __isset.calibratedWithTestChart = true;
        this._calibratedWithTestChart = value;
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
              ReturnType = (ReturnType)iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              // FocusLevel keeps whatever integer arrives; no range is enforced here.
              FocusLevel = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              CalibratedWithTestChart = iprot.ReadBool();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == global::Thrift.Protocol.TType.Struct) {
              // A new Image replaces any earlier one before its Read consumes the nested struct,
              // so a previous object is never filled in place.
              ImageResult = new Image();
              ImageResult.Read(iprot);
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              ImagePpi = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == global::Thrift.Protocol.TType.Struct) {
              // The field of view works the same way: a fresh FovInfo reads width and height from
              // the nested struct. If the nested struct lacks one of them, that side stays 0 and
              // unflagged.
              Fov = new FovInfo();
              Fov.Read(iprot);
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown ids are skipped whole, nested structs included, so a peer sending extra fields
          // can still be read.
          default: 
            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("FocusAutolearnResult");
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
      if (__isset.focusLevel) {
        field.Name = "focusLevel";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(FocusLevel);
        oprot.WriteFieldEnd();
      }
      if (__isset.calibratedWithTestChart) {
        field.Name = "calibratedWithTestChart";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(CalibratedWithTestChart);
        oprot.WriteFieldEnd();
      }
      // An ImageResult set to null is flagged but not written, so the stream then has no field 4.
      if (ImageResult != null && __isset.imageResult) {
        field.Name = "imageResult";
        field.Type = global::Thrift.Protocol.TType.Struct;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        ImageResult.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // ImagePpi is sent whenever it has been set, even as 0, and a reader can tell 0 from absent
      // only through its flag.
      if (__isset.imagePpi) {
        field.Name = "imagePpi";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ImagePpi);
        oprot.WriteFieldEnd();
      }
      if (Fov != null && __isset.fov) {
        field.Name = "fov";
        field.Type = global::Thrift.Protocol.TType.Struct;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        // The nested FovInfo writes its own struct begin, fields, stop and end between this
        // field's begin and end markers.
        Fov.Write(oprot);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("FocusAutolearnResult(");
      __sb.Append("ReturnType: ");
      __sb.Append(ReturnType);
      __sb.Append(",FocusLevel: ");
      __sb.Append(FocusLevel);
      __sb.Append(",CalibratedWithTestChart: ");
      __sb.Append(CalibratedWithTestChart);
      __sb.Append(",ImageResult: ");
      // Struct fields print through their own ToString or as <null>, while scalar fields always
      // print, so an unset FocusLevel shows 0.
      __sb.Append(ImageResult== null ? "<null>" : ImageResult.ToString());
      __sb.Append(",ImagePpi: ");
      __sb.Append(ImagePpi);
      __sb.Append(",Fov: ");
      __sb.Append(Fov== null ? "<null>" : Fov.ToString());
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
