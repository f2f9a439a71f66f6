/*
 * Describes the illuminator in use, as a string, and a list of part-number descriptors the user
 * may pick from, as a Thrift struct. Both fields are reference types, so Write sends each only
 * when its __isset flag is raised and its value is non-null. The list goes out as a Thrift list of
 * structs with a count header, and each element writes itself through
 * IlluminatorPNDescriptor.Write. Read rebuilds the list element by element through
 * IlluminatorPNDescriptor.Read.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// The illuminator in use and the ones a user may choose.
  /// </summary>
  [System.Serializable]
  public class IlluminatorInfo : global::Thrift.Protocol.TBase
  {
    private string _currentIlluminator;
    private List<IlluminatorPNDescriptor> _availableUserIlluminatorsPN;
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool currentIlluminator;
      public bool availableUserIlluminatorsPN;
    }

    public string CurrentIlluminator
    {
      get
      {
        return _currentIlluminator;
      }
      set
      {
        __isset.currentIlluminator = true;
        this._currentIlluminator = value;
      }
    }

    public List<IlluminatorPNDescriptor> AvailableUserIlluminatorsPN
    {
      get
      {
        return _availableUserIlluminatorsPN;
      }
      set
      {
        __isset.availableUserIlluminatorsPN = true;
        this._availableUserIlluminatorsPN = value;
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
            if (field.Type == global::Thrift.Protocol.TType.String) {
              CurrentIlluminator = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.List) {
              {
                // A new list is built on every read, so entries from an earlier Read or from the
                // caller are not merged in; an empty wire list yields an empty, flagged list
                // rather than null.
                AvailableUserIlluminatorsPN = new List<IlluminatorPNDescriptor>();
                global::Thrift.Protocol.TList _list5 = iprot.ReadListBegin();
                // The loop trusts the count from the list header: each pass consumes exactly one
                // struct, so a count of 3 reads three descriptors and then ReadListEnd.
                for( int _i5 = 0; _i5 < _list5.Count; ++_i5)
                {
                  IlluminatorPNDescriptor _elem5 = new IlluminatorPNDescriptor();
                  _elem5.Read(iprot);
                  AvailableUserIlluminatorsPN.Add(_elem5);
                }
                iprot.ReadListEnd();
              }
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("IlluminatorInfo");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      if (CurrentIlluminator != null && __isset.currentIlluminator) {
        field.Name = "currentIlluminator";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(CurrentIlluminator);
        oprot.WriteFieldEnd();
      }
      if (AvailableUserIlluminatorsPN != null && __isset.availableUserIlluminatorsPN) {
        field.Name = "availableUserIlluminatorsPN";
        field.Type = global::Thrift.Protocol.TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        // The header count is taken from the list at this moment, so the list must not change
        // while it is being written. Every element must be non-null, since each is written by
        // calling its own Write.
        oprot.WriteListBegin(new global::Thrift.Protocol.TList(global::Thrift.Protocol.TType.Struct, AvailableUserIlluminatorsPN.Count));
        foreach (IlluminatorPNDescriptor _iter6 in AvailableUserIlluminatorsPN)
        {
          _iter6.Write(oprot);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("IlluminatorInfo(");
      __sb.Append("CurrentIlluminator: ");
      __sb.Append(CurrentIlluminator);
      __sb.Append(",AvailableUserIlluminatorsPN: ");
      // A List appends as its type name, not its entries; a null CurrentIlluminator appends
      // nothing.
      __sb.Append(AvailableUserIlluminatorsPN);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
