/*
 * Carries one pixel-to-plane conversion result over a Thrift protocol: a success flag and three
 * integer coordinates. Each property setter also marks its field as present in __isset. Read fills
 * the properties from an incoming struct, and Write sends only the marked fields, so presence
 * rather than value decides what goes on the wire. ToString prints all four values whether or not
 * they are set.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// A pixel as a point on a PackTrack plane, in millimetres.
  /// </summary>
  [System.Serializable]
  public class PixelToPlaneCoordinatesResult : global::Thrift.Protocol.TBase
  {
    /// <summary>
    /// Backing fields start at false and 0. An X that was never set and an X set to 0 read the same
    /// through the property, so only the matching __isset flag tells them apart.
    /// </summary>
    private bool _success;
    private int _x;
    private int _y;
    private int _z;
    /// <summary>
    /// This field is public and mutable. Clearing a flag here drops that field from the next Write
    /// without touching its value.
    /// </summary>
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool success;
      public bool x;
      public bool y;
      public bool z;
    }

    public bool Success
    {
      get
      {
        return _success;
      }
      set
      {
        // The field is marked on every assignment, including false, so Success = false is still
        // written as field 1.
        __isset.success = true;
        this._success = value;
      }
    }

    public int X
    {
      get
      {
        return _x;
      }
      set
      {
        __isset.x = true;
        this._x = value;
      }
    }

    public int Y
    {
      get
      {
        return _y;
      }
      set
      {
        __isset.y = true;
        this._y = value;
      }
    }

    public int Z
    {
      get
      {
        return _z;
      }
      set
      {
        __isset.z = true;
        this._z = value;
      }
    }

    public void Read (global::Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      // Fields are read in whatever order they arrive, until the Stop marker. A repeated ID
      // overwrites the earlier value. Nothing is cleared first, so a reused instance keeps values
      // from an earlier Read for any field this message leaves out.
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
              Success = iprot.ReadBool();
            } else { 
              // A known ID that arrives with the wrong wire type is skipped, and the property and
              // its flag stay as they were.
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              X = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              Y = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              Z = iprot.ReadI32();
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("PixelToPlaneCoordinatesResult");
      oprot.WriteStructBegin(struc);
      // One TField is reused for all four fields; Name, Type and ID are all reassigned before each
      // WriteFieldBegin.
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      if (__isset.success) {
        field.Name = "success";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Success);
        oprot.WriteFieldEnd();
      }
      if (__isset.x) {
        field.Name = "x";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(X);
        oprot.WriteFieldEnd();
      }
      if (__isset.y) {
        field.Name = "y";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Y);
        oprot.WriteFieldEnd();
      }
      if (__isset.z) {
        field.Name = "z";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Z);
        oprot.WriteFieldEnd();
      }
      // The Stop marker ends the struct, and Read relies on it to leave its loop.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("PixelToPlaneCoordinatesResult(");
      __sb.Append("Success: ");
      __sb.Append(Success);
      __sb.Append(",X: ");
      __sb.Append(X);
      __sb.Append(",Y: ");
      __sb.Append(Y);
      __sb.Append(",Z: ");
      __sb.Append(Z);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
