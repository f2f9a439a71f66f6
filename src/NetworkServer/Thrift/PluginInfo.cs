/*
 * Carries a plug-in's name and version as two optional Thrift string fields, with IDs 1 and 2.
 * Setters mark presence in __isset, and Read restores both from the wire and skips anything else.
 * Write sends a field only when it is both marked and non-null.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// Name and version of the device plug-in that DownloadPlugin returns.
  /// </summary>
  [System.Serializable]
  public class PluginInfo : global::Thrift.Protocol.TBase
  {
    private string _name;
    private string _version;
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool name;
      public bool version;
    }

    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        // Assigning null still marks the field, but Write leaves it out, so a null Name arrives on
        // the other side as absent.
        __isset.name = true;
        this._name = value;
      }
    }

    public string Version
    {
      get
      {
        return _version;
      }
      set
      {
        __isset.version = true;
        this._version = value;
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
        // Fields are matched by ID, not by name. An unknown ID, for example a field 3, is skipped
        // whole by TProtocolUtil.Skip, so the stream stays aligned for the next field.
        switch (field.ID)
        {
          case 1:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              Name = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              Version = iprot.ReadString();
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("PluginInfo");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      // The null check keeps a Name that is marked but null off the wire.
      if (Name != null && __isset.name) {
        field.Name = "name";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      if (Version != null && __isset.version) {
        field.Name = "version";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Version);
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("PluginInfo(");
      __sb.Append("Name: ");
      // Appending a null string adds nothing, so a PluginInfo with neither field set prints as
      // "PluginInfo(Name: ,Version: )".
      __sb.Append(Name);
      __sb.Append(",Version: ");
      __sb.Append(Version);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
