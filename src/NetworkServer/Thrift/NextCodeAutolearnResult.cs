/*
 * Carries one step of a code autolearn across a Thrift protocol: a result code, a percentage, and
 * two opaque byte payloads. Each setter marks its field in __isset. Write emits fields 1 to 4 in
 * ID order, and only the marked ones; the two byte arrays must also be non-null to be written.
 * Read walks incoming fields by ID until the Stop marker. It fills matching fields through the
 * setters, so anything read back is marked for the next Write. Fields with unknown IDs or
 * unexpected types are discarded.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// One step of the code autolearn.
  /// </summary>
  [System.Serializable]
  public class NextCodeAutolearnResult : global::Thrift.Protocol.TBase
  {
    private ReturnType _returnType;
    private int _percent;
    private byte[] _resultsXml;
    private byte[] _attXml;
    /// <summary>
    /// Assigning through a property is the only way the class itself sets these flags. The flags
    /// are never reset except by writing to this public struct directly.
    /// </summary>
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool returnType;
      public bool percent;
      public bool resultsXml;
      public bool attXml;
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

    public int Percent
    {
      get
      {
        return _percent;
      }
      set
      {
        __isset.percent = true;
        this._percent = value;
      }
    }

    public byte[] ResultsXml
    {
      get
      {
        return _resultsXml;
      }
      set
      {
        // Assigning null still sets the flag, but Write checks for null as well and leaves the
        // field out.
        __isset.resultsXml = true;
        this._resultsXml = value;
      }
    }

    public byte[] AttXml
    {
      get
      {
        return _attXml;
      }
      set
      {
        __isset.attXml = true;
        this._attXml = value;
      }
    }

    public void Read (global::Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      // Read does not clear existing values first. Fields missing from the input keep whatever
      // this instance held before.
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
              // The integer is cast without checking it against the enum's defined members, so an
              // unknown code is kept as its raw number.
              ReturnType = (ReturnType)iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              Percent = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            // Thrift carries binary data under the String wire type, which is why this type check
            // guards a ReadBinary call.
            if (field.Type == global::Thrift.Protocol.TType.String) {
              ResultsXml = iprot.ReadBinary();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              AttXml = iprot.ReadBinary();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field IDs are read and discarded so that the rest of the struct can still be
          // decoded.
          default: 
            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("NextCodeAutolearnResult");
      oprot.WriteStructBegin(struc);
      // A single TField is reused; each block below overwrites its name, type and ID before
      // writing.
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      if (__isset.returnType) {
        field.Name = "returnType";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)ReturnType);
        oprot.WriteFieldEnd();
      }
      if (__isset.percent) {
        field.Name = "percent";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Percent);
        oprot.WriteFieldEnd();
      }
      // Both tests are needed here. A set flag with a null array would otherwise reach WriteBinary
      // with nothing to write.
      if (ResultsXml != null && __isset.resultsXml) {
        field.Name = "resultsXml";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(ResultsXml);
        oprot.WriteFieldEnd();
      }
      if (AttXml != null && __isset.attXml) {
        field.Name = "attXml";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(AttXml);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("NextCodeAutolearnResult(");
      __sb.Append("ReturnType: ");
      // An enum value prints as its member name if defined, otherwise as its number.
      __sb.Append(ReturnType);
      __sb.Append(",Percent: ");
      __sb.Append(Percent);
      __sb.Append(",ResultsXml: ");
      // Byte arrays are appended as objects, so the text shows the array's type name, not its
      // contents.
      __sb.Append(ResultsXml);
      __sb.Append(",AttXml: ");
      __sb.Append(AttXml);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
