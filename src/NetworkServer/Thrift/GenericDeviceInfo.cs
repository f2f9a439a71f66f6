/*
 * Carries a device's identity, version strings, cluster settings and state across Thrift as
 * seventeen optional fields with ids 1 to 17. Every property setter raises its matching __isset
 * flag. Read walks the incoming fields in any order until the stop marker, assigning those whose
 * id and wire type match and skipping the rest. Write emits the fields in id order: strings only
 * when flagged and non-null, all other fields whenever flagged. ToString lists all seventeen
 * values regardless of flags, so unset ones print as empty text, False, or the value 0 of their
 * type.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// Identity, versions, state and cluster role of a device.
  /// </summary>
  [System.Serializable]
  public class GenericDeviceInfo : global::Thrift.Protocol.TBase
  {
    /// <summary>
    /// Sent as data like any other field; nothing here stops the other fields being read or written
    /// when it is false.
    /// </summary>
    private bool _isDataValid;
    /// <summary>
    /// Null until assigned or read, and ToString shows a null as nothing between the commas.
    /// </summary>
    private string _name;
    private string _family;
    /// <summary>
    /// Sent as a bool with id 4. Unless the flag is checked, an unset value reads as false, the
    /// same as a device reported as not a simulator.
    /// </summary>
    private bool _isSimulator;
    private string _modelName;
    private string _serialNumber;
    private string _softwareVersion;
    private string _bootVersion;
    private string _recoveryVersion;
    private string _loaderVersion;
    private string _jobSchemaVersion;
    /// <summary>
    /// Stored as the enum but sent as an i32: 1 for Master, 2 for Slave, and so on, per
    /// ClusterRoleEnum.
    /// </summary>
    private ClusterRoleEnum _role;
    /// <summary>
    /// Plain text like the other version fields, and not interpreted anywhere in this class.
    /// </summary>
    private string _vlVersion;
    private string _mvlVersion;
    private ClusterMode _clusterMode;
    /// <summary>
    /// StartUpResultEnum values cross the wire as integers, using the same unchecked cast as the
    /// other enums.
    /// </summary>
    private StartUpResultEnum _startUpResult;
    /// <summary>
    /// Defaults to Online, the member numbered 0, so an absent status reads as Online unless
    /// __isset.status is checked.
    /// </summary>
    private DeviceStatusEnum _status;
    /// <summary>
    /// Public, so callers can clear a flag to drop a field from the next Write without touching its
    /// value.
    /// </summary>
    public Isset __isset;
    /// <summary>
    /// Because Isset is a struct, copying __isset into a variable gives a copy, and changing that
    /// copy does not affect Write.
    /// </summary>
    [System.Serializable]
    public struct Isset {
      public bool isDataValid;
      public bool name;
      public bool family;
      public bool isSimulator;
      public bool modelName;
      public bool serialNumber;
      public bool softwareVersion;
      public bool bootVersion;
      public bool recoveryVersion;
      public bool loaderVersion;
      public bool jobSchemaVersion;
      public bool role;
      public bool vlVersion;
      public bool mvlVersion;
      public bool clusterMode;
      public bool startUpResult;
      public bool status;
    }

    /// <summary>
    /// Getters return the stored value even when unset; use __isset to tell a missing field from a
    /// default.
    /// </summary>
    public bool IsDataValid
    {
      get
      {
        return _isDataValid;
      }
      set
      {
        // Setting false still raises the flag, so Write then sends false explicitly.
        __isset.isDataValid = true;
        this._isDataValid = value;
      }
    }

    public string Name
    {
      get
      {
        return _name;
      }
      set
      {
        // Assigning null raises the flag too, and Write later drops the field through its own null
        // check.
        __isset.name = true;
        this._name = value;
      }
    }

    public string Family
    {
      get
      {
        return _family;
      }
      set
      {
        __isset.family = true;
        this._family = value;
      }
    }

    public bool IsSimulator
    {
      get
      {
        return _isSimulator;
      }
      set
      {
        __isset.isSimulator = true;
        this._isSimulator = value;
      }
    }

    public string ModelName
    {
      get
      {
        return _modelName;
      }
      set
      {
        __isset.modelName = true;
        this._modelName = value;
      }
    }

    public string SerialNumber
    {
      get
      {
        return _serialNumber;
      }
      set
      {
        __isset.serialNumber = true;
        this._serialNumber = value;
      }
    }

    public string SoftwareVersion
    {
      get
      {
        return _softwareVersion;
      }
      set
      {
        __isset.softwareVersion = true;
        this._softwareVersion = value;
      }
    }

    public string BootVersion
    {
      get
      {
        return _bootVersion;
      }
      set
      {
        __isset.bootVersion = true;
        this._bootVersion = value;
      }
    }

    public string RecoveryVersion
    {
      get
      {
        return _recoveryVersion;
      }
      set
      {
        __isset.recoveryVersion = true;
        this._recoveryVersion = value;
      }
    }

    public string LoaderVersion
    {
      get
      {
        return _loaderVersion;
      }
      set
      {
        __isset.loaderVersion = true;
        this._loaderVersion = value;
      }
    }

    public string JobSchemaVersion
    {
      get
      {
        return _jobSchemaVersion;
      }
      set
      {
        __isset.jobSchemaVersion = true;
        this._jobSchemaVersion = value;
      }
    }

    public ClusterRoleEnum Role
    {
      get
      {
        return _role;
      }
      set
      {
        __isset.role = true;
        this._role = value;
      }
    }

    public string VlVersion
    {
      get
      {
        return _vlVersion;
      }
      set
      {
        __isset.vlVersion = true;
        this._vlVersion = value;
      }
    }

    public string MvlVersion
    {
      get
      {
        return _mvlVersion;
      }
      set
      {
        __isset.mvlVersion = true;
        this._mvlVersion = value;
      }
    }

    public ClusterMode ClusterMode
    {
      get
      {
        return _clusterMode;
      }
      set
      {
        __isset.clusterMode = true;
        this._clusterMode = value;
      }
    }

    public StartUpResultEnum StartUpResult
    {
      get
      {
        return _startUpResult;
      }
      set
      {
        __isset.startUpResult = true;
        this._startUpResult = value;
      }
    }

    public DeviceStatusEnum Status
    {
      get
      {
        return _status;
      }
      set
      {
        __isset.status = true;
        this._status = value;
      }
    }

    public void Read (global::Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        global::Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        // The stop marker ends the loop; without it, Read would keep asking for field headers past
        // the end of the struct.
        if (field.Type == global::Thrift.Protocol.TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // Field 1 must arrive as bool. A mismatch is skipped, so one odd field does not abort
            // the whole struct.
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              // Read assigns through the properties, so each field taken from the stream is also
              // flagged for a later Write of the same object.
              IsDataValid = iprot.ReadBool();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              // ReadString decodes the value as text. A field 2 of any other wire type is skipped,
              // and Name keeps its earlier value.
              Name = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              Family = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              IsSimulator = iprot.ReadBool();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              ModelName = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              // The serial number travels as text, so no numeric format is imposed here.
              SerialNumber = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              // This version string and those at ids 8 to 11, 13 and 14 arrive as plain text, with
              // no parsing or comparison in this class.
              SoftwareVersion = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              BootVersion = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              RecoveryVersion = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              LoaderVersion = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              JobSchemaVersion = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              // The cast from i32 has no range check. For example, a 9 becomes an unnamed
              // ClusterRoleEnum that Write sends back as 9.
              Role = (ClusterRoleEnum)iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              VlVersion = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              MvlVersion = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              // ClusterMode names only 0 and 1, but any integer is accepted here.
              ClusterMode = (ClusterMode)iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              // Id 16 is cast to StartUpResultEnum with the same unchecked cast as the other enum
              // ids.
              StartUpResult = (StartUpResultEnum)iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              // Status 0 is Online and 1 is Offline; any other integer is kept as an unnamed
              // value.
              Status = (DeviceStatusEnum)iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Ids outside 1 to 17 are skipped, so a peer that sends extra fields does not break
          // reading.
          default: 
            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Called after every field, whether read or skipped, to keep the protocol aligned for the
        // next field header.
        iprot.ReadFieldEnd();
      }
      // Earlier flags are never cleared here, so fields missing from this stream keep whatever
      // values the object already held.
      iprot.ReadStructEnd();
    }

    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GenericDeviceInfo");
      oprot.WriteStructBegin(struc);
      // One TField is reused for all seventeen fields, with each block resetting its name, type
      // and id before writing.
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      // Bool and enum fields depend on the flag alone, since they can never be null.
      if (__isset.isDataValid) {
        field.Name = "isDataValid";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsDataValid);
        oprot.WriteFieldEnd();
      }
      // String fields need both the flag and a non-null value; a flagged null is left out rather
      // than written.
      if (Name != null && __isset.name) {
        field.Name = "name";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      if (Family != null && __isset.family) {
        field.Name = "family";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Family);
        oprot.WriteFieldEnd();
      }
      // isSimulator is written between family and modelName because writes follow the ids 1 to 17
      // in order.
      if (__isset.isSimulator) {
        field.Name = "isSimulator";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(IsSimulator);
        oprot.WriteFieldEnd();
      }
      if (ModelName != null && __isset.modelName) {
        field.Name = "modelName";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(ModelName);
        oprot.WriteFieldEnd();
      }
      if (SerialNumber != null && __isset.serialNumber) {
        field.Name = "serialNumber";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(SerialNumber);
        oprot.WriteFieldEnd();
      }
      if (SoftwareVersion != null && __isset.softwareVersion) {
        field.Name = "softwareVersion";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(SoftwareVersion);
        oprot.WriteFieldEnd();
      }
      if (BootVersion != null && __isset.bootVersion) {
        field.Name = "bootVersion";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(BootVersion);
        oprot.WriteFieldEnd();
      }
      if (RecoveryVersion != null && __isset.recoveryVersion) {
        field.Name = "recoveryVersion";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(RecoveryVersion);
        oprot.WriteFieldEnd();
      }
      if (LoaderVersion != null && __isset.loaderVersion) {
        field.Name = "loaderVersion";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(LoaderVersion);
        oprot.WriteFieldEnd();
      }
      if (JobSchemaVersion != null && __isset.jobSchemaVersion) {
        field.Name = "jobSchemaVersion";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(JobSchemaVersion);
        oprot.WriteFieldEnd();
      }
      // Enums go out as their integer value; for example, a Role of Slave is written as the i32 2.
      if (__isset.role) {
        field.Name = "role";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)Role);
        oprot.WriteFieldEnd();
      }
      if (VlVersion != null && __isset.vlVersion) {
        field.Name = "vlVersion";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(VlVersion);
        oprot.WriteFieldEnd();
      }
      if (MvlVersion != null && __isset.mvlVersion) {
        field.Name = "mvlVersion";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(MvlVersion);
        oprot.WriteFieldEnd();
      }
      // ClusterMode is written after the version strings because writes follow the ids, while Read
      // accepts fields in any order.
      if (__isset.clusterMode) {
        field.Name = "clusterMode";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)ClusterMode);
        oprot.WriteFieldEnd();
      }
      if (__isset.startUpResult) {
        field.Name = "startUpResult";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)StartUpResult);
        oprot.WriteFieldEnd();
      }
      // Status, id 17, is the last field written before the stop marker.
      if (__isset.status) {
        field.Name = "status";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)Status);
        oprot.WriteFieldEnd();
      }
      // The stop marker ends the field list, and a reader relies on it to leave its read loop.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints every field whether set or not, through Append overloads: null strings add nothing
    /// and enums print their names.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("GenericDeviceInfo(");
      __sb.Append("IsDataValid: ");
      __sb.Append(IsDataValid);
      __sb.Append(",Name: ");
      __sb.Append(Name);
      __sb.Append(",Family: ");
      __sb.Append(Family);
      __sb.Append(",IsSimulator: ");
      __sb.Append(IsSimulator);
      __sb.Append(",ModelName: ");
      __sb.Append(ModelName);
      __sb.Append(",SerialNumber: ");
      __sb.Append(SerialNumber);
      __sb.Append(",SoftwareVersion: ");
      __sb.Append(SoftwareVersion);
      __sb.Append(",BootVersion: ");
      __sb.Append(BootVersion);
      __sb.Append(",RecoveryVersion: ");
      __sb.Append(RecoveryVersion);
      __sb.Append(",LoaderVersion: ");
      __sb.Append(LoaderVersion);
      __sb.Append(",JobSchemaVersion: ");
      __sb.Append(JobSchemaVersion);
      __sb.Append(",Role: ");
      // An unset Role prints Single, the member numbered 0, exactly like one explicitly set to
      // Single.
      __sb.Append(Role);
      __sb.Append(",VlVersion: ");
      __sb.Append(VlVersion);
      __sb.Append(",MvlVersion: ");
      __sb.Append(MvlVersion);
      __sb.Append(",ClusterMode: ");
      __sb.Append(ClusterMode);
      __sb.Append(",StartUpResult: ");
      __sb.Append(StartUpResult);
      __sb.Append(",Status: ");
      // An unnamed enum value taken in by Read prints here as its number rather than a name.
      __sb.Append(Status);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
