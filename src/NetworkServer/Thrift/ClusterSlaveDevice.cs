namespace NetworkServer.Thrift
{
  /// <summary>
  /// Extended specification to the SiC Engine and Data Engine hardware.
  /// </summary>
  /// <remarks>
  /// Added to hardware specification, PLMaster version V4319.a
  /// </remarks>
  [System.Serializable]
  public class ClusterSlaveDevice : global::Thrift.Protocol.TBase
  {
    /// <summary>
    /// Each field pairs with a flag in __isset. The setter always raises that flag, even for null
    /// or default values, and nothing in this class lowers it again.
    /// </summary>
    private SlaveType _slaveType;
    private string _familyName;
    private string _modelName;
    private bool _Expected;
    private bool _Detected;
    private string _netaddress;
    private string _notUsed;
    private string _serialNumber;

    /// <summary>
    /// This attribute specifies the type of slave node (e.g. Camera, Illuminator, PackTrak etc). For more information, see above sections where it is indicated which slave node type uses this value
    /// </summary>
    /// <remarks>
    /// From hardware specification, PLMaster version V4344.4
    /// </remarks>
    public SlaveType SlaveType
    {
      get
      {
        return _slaveType;
      }
      set
      {
        __isset.slaveType = true;
        this._slaveType = value;
      }
    }


    /// <summary>
    /// When searching cluster devices, We might need to translate the class type of a detection to the class type of a device that could be expected but where not detected. In other words, when detecting an I/O card, this would allow to also check if there is a IOF card as well, and to update the Expected type.
 /// As a special case, when no exact match is found, we might need to use a different specification to which the family name belongs to. This is especially true for the SIC Engine card, as there are a lot of little variations of one device that shares the same general device description - and those devices are interchangeable  (They are the same on a lower level).
    /// </summary>
    /// <remarks>
    /// Added by product development as an extension to the cluster device structure
    /// </remarks>
    public string FamilyName
    {
      get
      {
        return _familyName;
      }
      set
      {
        __isset.familyName = true;
        this._familyName = value;
      }
    }


    /// <summary>
    /// As a manufacturer suffix, this is product that has been expected to have been physically detected on the camera cluster CAN bus.
    /// </summary>
    /// <remarks>
    /// A suffix of hardware code
    /// </remarks>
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


    /// <summary>
    /// Indicates that this slave device is already expected the first time the Detection is started (L2999), and indicates that it is expected by the user - e.g. has been pre-installed as a spare - The cluster software will then expect this card, and warn the user only if it is not found.
    /// </summary>
    /// <remarks>
    /// From hardware specification, PLMaster version V4429.4
    /// </remarks>
    public bool Expected
    {
      get
      {
        return _Expected;
      }
      set
      {
        __isset.Expected = true;
        this._Expected = value;
      }
    }


    /// <summary>
    /// Indicates that this slave device has been detected during the cluster detection that was started with CameraClusterDetection (L2999).
    /// </summary>
    /// <remarks>
    /// From hardware specification, PLMaster version V4429.4
    /// </remarks>
    public bool Detected
    {
      get
      {
        return _Detected;
      }
      set
      {
        __isset.Detected = true;
        this._Detected = value;
      }
    }


    /// <summary>
    /// There is no agreements on what this netaddress is. Standardizations should be applied to this to use this for returning netaddresses
    /// </summary>
    /// <remarks>
    /// From hardware specification, PLMaster version V4429.4
    /// </remarks>
    public string Netaddress
    {
      get
      {
        return _netaddress;
      }
      set
      {
        __isset.netaddress = true;
        this._netaddress = value;
      }
    }


    /// <summary>
    /// We might need to flag the availability of packTracks and illuminators to a cluster in an alternativ way, but this has not been addref in more than 5 years, and only used for a competing solution that was to be used in a 3 device PackOK installation, where another device could be attached - even more slaves were designed but not implimented.
    /// </summary>
    /// <remarks>
    /// Added by product development as an extension to the cluster device structure
    /// </remarks>
    public string NotUsed
    {
      get
      {
        return _notUsed;
      }
      set
      {
        __isset.notUsed = true;
        this._notUsed = value;
      }
    }


    /// <summary>
    /// The serial number of a device
    /// </summary>
    /// <remarks>
    /// Added by product development as an extension to the cluster device structure
    /// </remarks>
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

    /// <summary>
    /// Write uses these flags to decide which fields go on the wire. A property left unassigned is
    /// omitted rather than sent with its default.
    /// </summary>
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool slaveType;
      public bool familyName;
      public bool modelName;
      public bool Expected;
      public bool Detected;
      public bool netaddress;
      public bool notUsed;
      public bool serialNumber;
    }

    /// <summary>
    /// Reads fields until the Stop marker. A field that is absent from the stream leaves both its
    /// value and its flag untouched, so reading into an instance that is already filled keeps the
    /// old values of missing fields.
    /// </summary>
    public void Read (global::Thrift.Protocol.TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        global::Thrift.Protocol.TField field = iprot.ReadFieldBegin();
        if (field.Type == global::Thrift.Protocol.TType.Stop) { 
          break;
        }
        // The IDs 1 to 8 must match the ones used in Write and by the peer. Wire order does not
        // matter, because each field is matched by ID.
        switch (field.ID)
        {
          case 1:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              // The cast does not check the number, so a value with no SlaveType member is kept as
              // it was received.
              SlaveType = (SlaveType)iprot.ReadI32();
            } else { 
              // A known ID with an unexpected wire type is skipped instead of failing, and its
              // flag stays down.
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              FamilyName = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              ModelName = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              Expected = iprot.ReadBool();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == global::Thrift.Protocol.TType.Bool) {
              Detected = iprot.ReadBool();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              Netaddress = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              NotUsed = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              SerialNumber = iprot.ReadString();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped, so a peer that sends extra fields still decodes.
          default: 
            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// A field is written only when its flag is set. String fields also need a non-null value, so a
    /// string set to null is left out and reads back as null with its flag down.
    /// </summary>
    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ClusterSlaveDevice");
      oprot.WriteStructBegin(struc);
      // One TField is reused for every field. Each block therefore sets Name, Type and ID before
      // calling WriteFieldBegin.
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      if (__isset.slaveType) {
        field.Name = "slaveType";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)SlaveType);
        oprot.WriteFieldEnd();
      }
      if (FamilyName != null && __isset.familyName) {
        field.Name = "familyName";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(FamilyName);
        oprot.WriteFieldEnd();
      }
      if (ModelName != null && __isset.modelName) {
        field.Name = "modelName";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(ModelName);
        oprot.WriteFieldEnd();
      }
      // A set bool is written even when it is false. An unset bool is absent and reads back as
      // false with its flag down, which a receiver can tell apart only through __isset.
      if (__isset.Expected) {
        field.Name = "Expected";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Expected);
        oprot.WriteFieldEnd();
      }
      if (__isset.Detected) {
        field.Name = "Detected";
        field.Type = global::Thrift.Protocol.TType.Bool;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Detected);
        oprot.WriteFieldEnd();
      }
      if (Netaddress != null && __isset.netaddress) {
        field.Name = "netaddress";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Netaddress);
        oprot.WriteFieldEnd();
      }
      if (NotUsed != null && __isset.notUsed) {
        field.Name = "notUsed";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(NotUsed);
        oprot.WriteFieldEnd();
      }
      if (SerialNumber != null && __isset.serialNumber) {
        field.Name = "serialNumber";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(SerialNumber);
        oprot.WriteFieldEnd();
      }
      // The Stop marker ends the struct, and the loop in Read depends on it to terminate.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Prints the current values whether or not they are set. Unset fields show their defaults, and
    /// a null string appends nothing.
    /// </summary>
    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("ClusterSlaveDevice(");
      __sb.Append("SlaveType: ");
      __sb.Append(SlaveType);
      __sb.Append(",FamilyName: ");
      __sb.Append(FamilyName);
      __sb.Append(",ModelName: ");
      __sb.Append(ModelName);
      __sb.Append(",Expected: ");
      __sb.Append(Expected);
      __sb.Append(",Detected: ");
      __sb.Append(Detected);
      __sb.Append(",Netaddress: ");
      __sb.Append(Netaddress);
      __sb.Append(",NotUsed: ");
      __sb.Append(NotUsed);
      __sb.Append(",SerialNumber: ");
      __sb.Append(SerialNumber);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
