using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// One step of the liquid lens recalibration.
  /// </summary>
  [System.Serializable]
  public class LqlRecalibrationResult : global::Thrift.Protocol.TBase
  {
    private LqlRecalibrationStatus _status;
    private Image _imageResult;
    /// <summary>
    /// Distances are whole millimetres held in 32-bit ints. The Sd values are doubles and are sent
    /// under a different wire type.
    /// </summary>
    private int _readingDistanceMm;
    private int _perceivedReadingDistanceMm;
    private double _readingDistanceSd;
    private double _perceivedReadingDistanceSd;
    private double _readingDistanceAfterRecalibrationSd;
    /// <summary>
    /// A step may send any subset of these seven fields. Check each flag rather than treating 0 or
    /// 0.0 as a measured value.
    /// </summary>
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool status;
      public bool imageResult;
      public bool readingDistanceMm;
      public bool perceivedReadingDistanceMm;
      public bool readingDistanceSd;
      public bool perceivedReadingDistanceSd;
      public bool readingDistanceAfterRecalibrationSd;
    }

    public LqlRecalibrationStatus Status
    {
      get
      {
        return _status;
      }
      set
      {
        __isset.status = true;
        this._status = value;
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

    public int ReadingDistanceMm
    {
      get
      {
        return _readingDistanceMm;
      }
      set
      {
        __isset.readingDistanceMm = true;
        this._readingDistanceMm = value;
      }
    }

    public int PerceivedReadingDistanceMm
    {
      get
      {
        return _perceivedReadingDistanceMm;
      }
      set
      {
        __isset.perceivedReadingDistanceMm = true;
        this._perceivedReadingDistanceMm = value;
      }
    }

    public double ReadingDistanceSd
    {
      get
      {
        return _readingDistanceSd;
      }
      set
      {
        __isset.readingDistanceSd = true;
        this._readingDistanceSd = value;
      }
    }

    public double PerceivedReadingDistanceSd
    {
      get
      {
        return _perceivedReadingDistanceSd;
      }
      set
      {
        __isset.perceivedReadingDistanceSd = true;
        this._perceivedReadingDistanceSd = value;
      }
    }

    public double ReadingDistanceAfterRecalibrationSd
    {
      get
      {
        return _readingDistanceAfterRecalibrationSd;
      }
      set
      {
        __isset.readingDistanceAfterRecalibrationSd = true;
        this._readingDistanceAfterRecalibrationSd = value;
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
              // The int is cast without a range check, so a status the enum does not define is
              // kept as that raw number.
              Status = (LqlRecalibrationStatus)iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.Struct) {
              // Each arrival of field 2 gets a new Image; an earlier one is replaced, not merged.
              ImageResult = new Image();
              ImageResult.Read(iprot);
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              ReadingDistanceMm = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              PerceivedReadingDistanceMm = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            // These IDs accept only the Double wire type. An I32 sent under IDs 5 to 7 is skipped,
            // not converted.
            if (field.Type == global::Thrift.Protocol.TType.Double) {
              ReadingDistanceSd = iprot.ReadDouble();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == global::Thrift.Protocol.TType.Double) {
              PerceivedReadingDistanceSd = iprot.ReadDouble();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == global::Thrift.Protocol.TType.Double) {
              ReadingDistanceAfterRecalibrationSd = iprot.ReadDouble();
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("LqlRecalibrationResult");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      // Status is written whenever flagged, including the enum's zero value.
      if (__isset.status) {
        field.Name = "status";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)Status);
        oprot.WriteFieldEnd();
      }
      // A flagged but null ImageResult is left out, so a step can report distances without an
      // image.
      if (ImageResult != null && __isset.imageResult) {
        field.Name = "imageResult";
        field.Type = global::Thrift.Protocol.TType.Struct;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        ImageResult.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // Fields are written in ID order 1 to 7. Read matches by ID, so a peer may send them in any
      // order.
      if (__isset.readingDistanceMm) {
        field.Name = "readingDistanceMm";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ReadingDistanceMm);
        oprot.WriteFieldEnd();
      }
      if (__isset.perceivedReadingDistanceMm) {
        field.Name = "perceivedReadingDistanceMm";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PerceivedReadingDistanceMm);
        oprot.WriteFieldEnd();
      }
      if (__isset.readingDistanceSd) {
        field.Name = "readingDistanceSd";
        field.Type = global::Thrift.Protocol.TType.Double;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(ReadingDistanceSd);
        oprot.WriteFieldEnd();
      }
      if (__isset.perceivedReadingDistanceSd) {
        field.Name = "perceivedReadingDistanceSd";
        field.Type = global::Thrift.Protocol.TType.Double;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(PerceivedReadingDistanceSd);
        oprot.WriteFieldEnd();
      }
      if (__isset.readingDistanceAfterRecalibrationSd) {
        field.Name = "readingDistanceAfterRecalibrationSd";
        field.Type = global::Thrift.Protocol.TType.Double;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(ReadingDistanceAfterRecalibrationSd);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("LqlRecalibrationResult(");
      __sb.Append("Status: ");
      // A defined status prints by name; an undefined one prints as its number.
      __sb.Append(Status);
      __sb.Append(",ImageResult: ");
      __sb.Append(ImageResult== null ? "<null>" : ImageResult.ToString());
      __sb.Append(",ReadingDistanceMm: ");
      __sb.Append(ReadingDistanceMm);
      __sb.Append(",PerceivedReadingDistanceMm: ");
      __sb.Append(PerceivedReadingDistanceMm);
      __sb.Append(",ReadingDistanceSd: ");
      // Doubles are formatted with the current culture, so the decimal separator in this text can
      // vary between machines.
      __sb.Append(ReadingDistanceSd);
      __sb.Append(",PerceivedReadingDistanceSd: ");
      __sb.Append(PerceivedReadingDistanceSd);
      __sb.Append(",ReadingDistanceAfterRecalibrationSd: ");
      __sb.Append(ReadingDistanceAfterRecalibrationSd);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
