/*
 * Carries the two 16-bit options of a result request, a scaling factor and a focus line, as
 * optional Thrift I16 fields with IDs 1 and 2. Setters mark presence in __isset, and Read fills
 * only the fields that arrive with the right type. Write sends only the marked fields, so a
 * receiver can tell an omitted option from one set to 0.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// How GetResult returns its images.
  /// </summary>
  [System.Serializable]
  public class ResultRequest : global::Thrift.Protocol.TBase
  {
    /// <summary>
    /// Both values are short, so anything outside -32768 to 32767 must be narrowed by the caller
    /// before assignment.
    /// </summary>
    private short _scalingFactor;
    private short _focusLine;
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool scalingFactor;
      public bool focusLine;
    }

    public short ScalingFactor
    {
      get
      {
        return _scalingFactor;
      }
      set
      {
        __isset.scalingFactor = true;
        this._scalingFactor = value;
      }
    }

    public short FocusLine
    {
      get
      {
        return _focusLine;
      }
      set
      {
        __isset.focusLine = true;
        this._focusLine = value;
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
            // The type check matters: a field 1 sent as I32 is skipped instead of being read as
            // I16, and ScalingFactor keeps its earlier value.
            if (field.Type == global::Thrift.Protocol.TType.I16) {
              ScalingFactor = iprot.ReadI16();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.I16) {
              FocusLine = iprot.ReadI16();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // ReadFieldEnd runs after every field, including skipped ones, so the protocol is
        // positioned for the next ReadFieldBegin.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ResultRequest");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      if (__isset.scalingFactor) {
        field.Name = "scalingFactor";
        field.Type = global::Thrift.Protocol.TType.I16;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(ScalingFactor);
        oprot.WriteFieldEnd();
      }
      if (__isset.focusLine) {
        field.Name = "focusLine";
        field.Type = global::Thrift.Protocol.TType.I16;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(FocusLine);
        oprot.WriteFieldEnd();
      }
      // Stop is written even when neither option is marked, which gives an empty but well-formed
      // struct.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("ResultRequest(");
      __sb.Append("ScalingFactor: ");
      __sb.Append(ScalingFactor);
      __sb.Append(",FocusLine: ");
      __sb.Append(FocusLine);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
