/*
 * Carries the low and high ends of the liquid lens correction range as two 32-bit integers across
 * a Thrift protocol. Each property setter records in __isset that its value was assigned. Write
 * emits only the assigned values, under field IDs 1 and 2, and ends with a stop marker. Read
 * matches incoming fields by ID and type, so data written by Write reads back into the same
 * fields. Both values are stored as given, and this class does not enforce any order between them.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// Range of the liquid lens correction.
  /// </summary>
  [System.Serializable]
  public class MinMaxLqlCorrection : global::Thrift.Protocol.TBase
  {
    private int _minCorrection;
    private int _maxCorrection;
    /// <summary>
    /// This struct is public and writable. Clearing a flag keeps its value out of Write, while the
    /// setters only ever set flags to true.
    /// </summary>
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool minCorrection;
      public bool maxCorrection;
    }

    public int MinCorrection
    {
      get
      {
        return _minCorrection;
      }
      set
      {
        __isset.minCorrection = true;
        this._minCorrection = value;
      }
    }

    public int MaxCorrection
    {
      get
      {
        return _maxCorrection;
      }
      set
      {
        __isset.maxCorrection = true;
        this._maxCorrection = value;
      }
    }

    public void Read (global::Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      // The loop runs until the Stop marker, and fields may arrive in any order. A field absent
      // from the input leaves the current value and flag as they were, so a reused instance keeps
      // its earlier data.
      while (true)
      {
        global::Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == global::Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // If the ID matches but the wire type does not, the value is skipped rather than
            // misread. This keeps the stream aligned for the next field.
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              MinCorrection = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              MaxCorrection = iprot.ReadI32();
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("MinMaxLqlCorrection");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      // An unassigned value is left out completely. For example, with only MinCorrection = 5 set,
      // the output holds field 1 and the stop marker, and reading it back leaves MaxCorrection at
      // 0 with its flag false.
      if (__isset.minCorrection) {
        field.Name = "minCorrection";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MinCorrection);
        oprot.WriteFieldEnd();
      }
      if (__isset.maxCorrection) {
        field.Name = "maxCorrection";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MaxCorrection);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Both values are printed whether or not they were assigned, so an unset value shows as 0, for
    /// example "MinMaxLqlCorrection(MinCorrection: 5,MaxCorrection: 0)".
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("MinMaxLqlCorrection(");
      __sb.Append("MinCorrection: ");
      __sb.Append(MinCorrection);
      __sb.Append(",MaxCorrection: ");
      __sb.Append(MaxCorrection);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
