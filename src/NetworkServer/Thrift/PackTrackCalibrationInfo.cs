/*
 * Carries the result of the last PackTrack calibration across a Thrift protocol. The data is a
 * calibrated flag, a device position, a height range, a minimum pack distance and a mirroring
 * flag. Each property setter marks its field in __isset, and Write emits only the marked fields,
 * in ID order 1 to 6, followed by a stop marker. Read consumes fields until the Stop marker and
 * assigns matches through the setters, so a read-then-write round trip reproduces exactly the
 * fields received. The heights and the distance are stored as given; nothing here compares
 * MinimumHeight with MaximumHeight.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// The last PackTrack calibration.
  /// </summary>
  [System.Serializable]
  public class PackTrackCalibrationInfo : global::Thrift.Protocol.TBase
  {
    /// <summary>
    /// Until assigned or read, the fields hold C# defaults: false for the flags, 0 for the
    /// integers, and the enum value 0 for the position.
    /// </summary>
    private bool _calibrated;
    private DevicePosition _position;
    private int _minimumHeight;
    private int _maximumHeight;
    private int _minimumPackDistance;
    private bool _isMirrored;
    /// <summary>
    /// The flags separate "assigned false or 0" from "never assigned". Only the second case is left
    /// out of Write.
    /// </summary>
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool calibrated;
      public bool position;
      public bool minimumHeight;
      public bool maximumHeight;
      public bool minimumPackDistance;
      public bool isMirrored;
    }

    public bool Calibrated
    {
      get
      {
        return _calibrated;
      }
      set
      {
        __isset.calibrated = true;
        this._calibrated = value;
      }
    }

    public DevicePosition Position
    {
      get
      {
        return _position;
      }
      set
      {
        __isset.position = true;
        this._position = value;
      }
    }

    public int MinimumHeight
    {
      get
      {
        return _minimumHeight;
      }
      set
      {
        __isset.minimumHeight = true;
        this._minimumHeight = value;
      }
    }

    public int MaximumHeight
    {
      get
      {
        return _maximumHeight;
      }
      set
      {
        __isset.maximumHeight = true;
        this._maximumHeight = value;
      }
    }

    public int MinimumPackDistance
    {
      get
      {
        return _minimumPackDistance;
      }
      set
      {
        __isset.minimumPackDistance = true;
        this._minimumPackDistance = value;
      }
    }

    public bool IsMirrored
    {
      get
      {
        return _isMirrored;
      }
      set
      {
        __isset.isMirrored = true;
        this._isMirrored = value;
      }
    }

    public void Read (global::Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      // Fields may come in any order. Read does not reset this instance, so fields missing from
      // the input keep their previous values and flags.
      while (true)
      {
        global::Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == global::Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // A bool field sent with any other wire type is skipped. In that case Calibrated and
            // its flag stay as they were.
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              Calibrated = iprot.ReadBool();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              // The number is cast straight to DevicePosition, so a value with no matching member
              // is kept as the raw integer.
              Position = (DevicePosition)iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              MinimumHeight = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              MaximumHeight = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              MinimumPackDistance = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              IsMirrored = iprot.ReadBool();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped whole, so fields this class does not know do not stop the
          // decoding of the fields after them.
          default: 
            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("PackTrackCalibrationInfo");
      oprot.WriteStructBegin(struc);
      // A single TField is reused and overwritten by each block below before it is passed to
      // WriteFieldBegin.
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      // An assigned false is still written. For example, setting Calibrated = false and IsMirrored
      // = true emits fields 1 and 6 only, and a reader sees an explicit false for field 1 rather
      // than a missing value.
      if (__isset.calibrated) {
        field.Name = "calibrated";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Calibrated);
        oprot.WriteFieldEnd();
      }
      if (__isset.position) {
        field.Name = "position";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        // The enum goes out as its underlying integer, which matches the cast used in Read.
        oprot.WriteI32((int)Position);
        oprot.WriteFieldEnd();
      }
      if (__isset.minimumHeight) {
        field.Name = "minimumHeight";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MinimumHeight);
        oprot.WriteFieldEnd();
      }
      if (__isset.maximumHeight) {
        field.Name = "maximumHeight";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MaximumHeight);
        oprot.WriteFieldEnd();
      }
      if (__isset.minimumPackDistance) {
        field.Name = "minimumPackDistance";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MinimumPackDistance);
        oprot.WriteFieldEnd();
      }
      if (__isset.isMirrored) {
        field.Name = "isMirrored";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsMirrored);
        oprot.WriteFieldEnd();
      }
      // The stop marker is what ends the reader's field loop, so it must follow the last field.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Every value is printed whether or not it was assigned, so unset fields appear as false or 0.
    /// The position prints as its member name, or as a number if it matches no member.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("PackTrackCalibrationInfo(");
      __sb.Append("Calibrated: ");
      __sb.Append(Calibrated);
      __sb.Append(",Position: ");
      __sb.Append(Position);
      __sb.Append(",MinimumHeight: ");
      __sb.Append(MinimumHeight);
      __sb.Append(",MaximumHeight: ");
      __sb.Append(MaximumHeight);
      __sb.Append(",MinimumPackDistance: ");
      __sb.Append(MinimumPackDistance);
      __sb.Append(",IsMirrored: ");
      __sb.Append(IsMirrored);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
