/*
 * Carries the network settings of one Ethernet interface across a Thrift protocol: three address
 * strings, an addressing mode and a built-in flag. Setters raise matching flags in __isset, and
 * Write uses those flags to decide which fields go on the wire, so an unset field is left out
 * rather than sent as a default. Read walks the fields up to the Stop marker and assigns each one
 * through its setter. It skips any unknown ID or unexpected wire type.
 */
using System;

namespace NetworkServer.Thrift
{
  [System.Serializable]
  public class EthernetInfo : global::Thrift.Protocol.TBase
  {
    private string _IPAddress;
    private string _subNetMask;
    private string _gatewayAddress;
    private AddressingTypeEnum _addressingType;
    private bool _ethernetBuiltIn;

    /// <summary>
    /// Format : Network Address Format : “xxx.xxx.xxx.xxx”
    /// </summary>
    /// <remarks>
    /// From hardware specification, PLMaster version V4429.4
    /// </remarks>
    public string IPAddress
    {
      get
      {
        return _IPAddress;
      }
      set
      {
        __isset.IPAddress = true;
        this._IPAddress = value;
      }
    }


    /// <summary>
    /// Format : Network Address Format : “xxx.xxx.xxx.xxx”
    /// </summary>
    /// <remarks>
    /// From hardware specification, PLMaster version V4429.4
    /// </remarks>
    public string SubNetMask
    {
      get
      {
        return _subNetMask;
      }
      set
      {
        __isset.subNetMask = true;
        this._subNetMask = value;
      }
    }


    /// <summary>
    /// Format : Network Address Format : “xxx.xxx.xxx.xxx”
    /// </summary>
    /// <remarks>
    /// From hardware specification, PLMaster version V4429.4
    /// </remarks>
    public string GatewayAddress
    {
      get
      {
        return _gatewayAddress;
      }
      set
      {
        __isset.gatewayAddress = true;
        this._gatewayAddress = value;
      }
    }


    /// <summary>
    /// From hardware specification, PLMaster version V4429.4
    /// </summary>
    public AddressingTypeEnum AddressingType
    {
      get
      {
        return _addressingType;
      }
      set
      {
        __isset.addressingType = true;
        this._addressingType = value;
      }
    }


    /// <summary>
    /// Indicates if an ethernet card is already installed on the current computer
    /// </summary>
    /// <remarks>
    /// From hardware specification, PLMaster version V4429.4
    /// </remarks>
    public bool EthernetBuiltIn
    {
      get
      {
        return _ethernetBuiltIn;
      }
      set
      {
        __isset.ethernetBuiltIn = true;
        this._ethernetBuiltIn = value;
      }
    }

    /// <summary>
    /// Flags start false. Only a setter or a direct assignment raises them, and nothing here lowers
    /// them again.
    /// </summary>
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool IPAddress;
      public bool subNetMask;
      public bool gatewayAddress;
      public bool addressingType;
      public bool ethernetBuiltIn;
    }

    public void Read (global::Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        // Field IDs 1 to 5 fix the wire layout shared with the peer, so renumbering a case breaks
        // compatibility with data it reads or writes.
        global::Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == global::Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              // A field with a mismatched wire type goes to the skip branch and leaves IPAddress
              // unset; an I32 arriving under ID 1 is one example.
              IPAddress = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              SubNetMask = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              GatewayAddress = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              // The cast does not check the value against the enum's members, so any 32-bit number
              // read here is stored as it is.
              AddressingType = (AddressingTypeEnum)iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              EthernetBuiltIn = iprot.ReadBool();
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("EthernetInfo");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      // String fields need both a non-null value and a raised flag. Assigning null through the
      // setter raises the flag, but the field is still left out.
      if (IPAddress != null && __isset.IPAddress) {
        field.Name = "IPAddress";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(IPAddress);
        oprot.WriteFieldEnd();
      }
      if (SubNetMask != null && __isset.subNetMask) {
        field.Name = "subNetMask";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(SubNetMask);
        oprot.WriteFieldEnd();
      }
      if (GatewayAddress != null && __isset.gatewayAddress) {
        field.Name = "gatewayAddress";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(GatewayAddress);
        oprot.WriteFieldEnd();
      }
      // Value-type fields cannot be null, so only the flag decides. An AddressingType that was
      // never assigned is not written, even though it reads as 0.
      if (__isset.addressingType) {
        field.Name = "addressingType";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)AddressingType);
        oprot.WriteFieldEnd();
      }
      // In the same way, an EthernetBuiltIn of false is written only when it was set explicitly,
      // so the receiver can tell an explicit false from an absent field by its flag.
      if (__isset.ethernetBuiltIn) {
        field.Name = "ethernetBuiltIn";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(EthernetBuiltIn);
        oprot.WriteFieldEnd();
      }
      // The Stop marker ends the struct, and Read relies on it to leave its loop.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("EthernetInfo(");
      // Null strings add nothing after their label, and unset value fields print their defaults,
      // so the text does not show which fields were set.
      __sb.Append("IPAddress: ");
      __sb.Append(IPAddress);
      __sb.Append(",SubNetMask: ");
      __sb.Append(SubNetMask);
      __sb.Append(",GatewayAddress: ");
      __sb.Append(GatewayAddress);
      __sb.Append(",AddressingType: ");
      __sb.Append(AddressingType);
      __sb.Append(",EthernetBuiltIn: ");
      __sb.Append(EthernetBuiltIn);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
