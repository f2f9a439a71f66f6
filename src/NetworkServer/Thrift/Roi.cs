/*
 * Carries a rectangle as four optional Thrift integers: the left and top edges, then the width and
 * height, with IDs 1 to 4. Each setter marks its field in __isset. Read fills the fields that
 * arrive as I32 and skips the rest, and Write sends only the marked ones, in ID order, before the
 * Stop marker. The values are not range-checked here, so negative or zero sizes travel as given.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// A region of an image, in pixels.
  /// </summary>
  [System.Serializable]
  public class Roi : global::Thrift.Protocol.TBase
  {
    /// <summary>
    /// All four start at 0. A Roi with only Width = 640 and Height = 480 set writes fields 3 and 4,
    /// and on the reading side Left and Top stay 0 with their flags false.
    /// </summary>
    private int _left;
    private int _top;
    private int _width;
    private int _height;
    /// <summary>
    /// This field is public and mutable, so callers can test or clear presence directly. Clearing a
    /// flag hides that edge or size from the next Write.
    /// </summary>
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool left;
      public bool top;
      public bool width;
      public bool height;
    }

    public int Left
    {
      get
      {
        return _left;
      }
      set
      {
        // Left = 0 still marks the field, so an explicit zero edge is sent, unlike an edge that
        // was never set.
        __isset.left = true;
        this._left = value;
      }
    }

    public int Top
    {
      get
      {
        return _top;
      }
      set
      {
        __isset.top = true;
        this._top = value;
      }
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

    public void Read (global::Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        // Fields may arrive in any order. The switch routes them by ID, so a sender that writes
        // height first still fills Height.
        global::Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == global::Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              Left = iprot.ReadI32();
            } else { 
              // A field with the wrong type, such as Left sent as I16, is skipped, and Left keeps
              // its previous value and flag.
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              Top = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              Width = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              Height = iprot.ReadI32();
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("Roi");
      oprot.WriteStructBegin(struc);
      // One TField is reused; each block sets Name, Type and ID before writing.
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      if (__isset.left) {
        field.Name = "left";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Left);
        oprot.WriteFieldEnd();
      }
      if (__isset.top) {
        field.Name = "top";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Top);
        oprot.WriteFieldEnd();
      }
      if (__isset.width) {
        field.Name = "width";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Width);
        oprot.WriteFieldEnd();
      }
      if (__isset.height) {
        field.Name = "height";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Height);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      // Shows all four values even when they are unset, so a fresh Roi prints "Roi(Left: 0,Top:
      // 0,Width: 0,Height: 0)".
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("Roi(");
      __sb.Append("Left: ");
      __sb.Append(Left);
      __sb.Append(",Top: ");
      __sb.Append(Top);
      __sb.Append(",Width: ");
      __sb.Append(Width);
      __sb.Append(",Height: ");
      __sb.Append(Height);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
