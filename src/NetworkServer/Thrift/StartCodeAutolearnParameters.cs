/*
 * Carries the settings for starting a code autolearn as a Thrift struct: three bool switches
 * (Include1D, Include2D, IncludePostal), an int IarId and an XmlRoi byte array. Each property
 * setter also raises that field's flag in __isset, and Write sends only flagged fields, so a field
 * the caller never assigned is left out of the message rather than sent as its default. Read fills
 * the fields through the same setters, so a parsed object writes back exactly the fields it
 * received with the expected wire type.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// What the code autolearn looks for, and where.
  /// </summary>
  [System.Serializable]
  public class StartCodeAutolearnParameters : global::Thrift.Protocol.TBase
  {
    private bool _include1D;
    private bool _include2D;
    private bool _includePostal;
    private int _iarId;
    private byte[] _xmlRoi;
    /// <summary>
    /// One flag per field; a flag turns true on any assignment, even of the default value, and
    /// nothing in this class sets it back to false.
    /// </summary>
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool include1D;
      public bool include2D;
      public bool includePostal;
      public bool iarId;
      public bool xmlRoi;
    }

    public bool Include1D
    {
      get
      {
        return _include1D;
      }
      set
      {
        __isset.include1D = true;
        this._include1D = value;
      }
    }

    public bool Include2D
    {
      get
      {
        return _include2D;
      }
      set
      {
        __isset.include2D = true;
        this._include2D = value;
      }
    }

    public bool IncludePostal
    {
      get
      {
        return _includePostal;
      }
      set
      {
        __isset.includePostal = true;
        this._includePostal = value;
      }
    }

    public int IarId
    {
      get
      {
        return _iarId;
      }
      set
      {
        __isset.iarId = true;
        this._iarId = value;
      }
    }

    public byte[] XmlRoi
    {
      get
      {
        return _xmlRoi;
      }
      set
      {
        __isset.xmlRoi = true;
        this._xmlRoi = value;
      }
    }

    public void Read (global::Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      // Fields are taken in whatever order they arrive until the Stop marker, and a field that
      // appears twice overwrites the earlier value.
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
              Include1D = iprot.ReadBool();
            } else { 
              // A known ID with the wrong wire type is skipped, so the property keeps its previous
              // value and its isset flag is left unchanged.
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              Include2D = iprot.ReadBool();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              IncludePostal = iprot.ReadBool();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              IarId = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              XmlRoi = iprot.ReadBinary();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field IDs are skipped whole, so a message carrying extra fields can still be
          // read.
          default: 
            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartCodeAutolearnParameters");
      oprot.WriteStructBegin(struc);
      // One field descriptor is refilled for each field that is written.
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      // Example: with only IarId = 7 assigned, just field 4 (I32, value 7) is written before the
      // stop marker, and a reader then sees all three bools as false.
      if (__isset.include1D) {
        field.Name = "include1D";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Include1D);
        oprot.WriteFieldEnd();
      }
      if (__isset.include2D) {
        field.Name = "include2D";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Include2D);
        oprot.WriteFieldEnd();
      }
      if (__isset.includePostal) {
        field.Name = "includePostal";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IncludePostal);
        oprot.WriteFieldEnd();
      }
      if (__isset.iarId) {
        field.Name = "iarId";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(IarId);
        oprot.WriteFieldEnd();
      }
      // A null XmlRoi is left out even when its flag is set, because there would be no bytes to
      // write.
      if (XmlRoi != null && __isset.xmlRoi) {
        field.Name = "xmlRoi";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(XmlRoi);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartCodeAutolearnParameters(");
      __sb.Append("Include1D: ");
      __sb.Append(Include1D);
      __sb.Append(",Include2D: ");
      __sb.Append(Include2D);
      __sb.Append(",IncludePostal: ");
      __sb.Append(IncludePostal);
      __sb.Append(",IarId: ");
      __sb.Append(IarId);
      __sb.Append(",XmlRoi: ");
      // Appending the byte array shows its type name, not its contents, and a null array appends
      // nothing.
      __sb.Append(XmlRoi);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
