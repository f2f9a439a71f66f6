/*
 * Defines two structs for cluster data, each of which reads and writes itself field by field
 * through a Thrift TProtocol. Every property setter raises a matching flag in the public __isset
 * struct, and Write checks those flags. A field therefore reaches the wire only after it has been
 * assigned, by code or by Read, and string or byte-array fields must also be non-null. Read walks
 * fields until a Stop marker and dispatches on the numeric field ID, skipping any ID or wire type
 * it does not expect. The IDs used in Read and Write must match on both ends of the connection.
 */
namespace NetworkServer.Thrift
{
    [System.Serializable]
    public class ClusterMasterDevice : global::Thrift.Protocol.TBase
    {
        private NetType _netType;
        private ClusterMode _clusterMode;
        private string _familyName;
        private string _modelName;
        private string _netaddress;
        private string _notUsed;
        private string _serialNumber;
        /// <summary>
        /// Presence flags, one per field. Isset is a struct held in a public field, so callers can
        /// clear a flag in place, as in obj.__isset.notUsed = false. That keeps the field out of
        /// Write but leaves its stored value untouched.
        /// </summary>
        public Isset __isset;
        [System.Serializable]
        public struct Isset {
            public bool netType;
            public bool clusterMode;
            public bool familyName;
            public bool modelName;
            public bool netaddress;
            public bool notUsed;
            public bool serialNumber;
        }

        /// <summary>
        /// Assigning any value marks the field present, including the enum's default member, so an
        /// explicitly set zero is still written by Write.
        /// </summary>
        public NetType NetType
        {
            get
            {
                return _netType;
            }
            set
            {
                __isset.netType = true;
                this._netType = value;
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

        public string FamilyName
        {
            get
            {
                return _familyName;
            }
            // Setting null still raises the flag, but Write also tests for null, so the string is
            // then left out of the output.
            set
            {
                __isset.familyName = true;
                this._familyName = value;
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
        /// Leaves every field at its default value and every presence flag false.
        /// </summary>
        public ClusterMasterDevice()
        {
        }

        /// <summary>
        /// Overwrites only the fields that arrive with the expected wire type. Fields absent from
        /// the stream keep their earlier values and flags, so reading into a reused instance can
        /// mix old and new data.
        /// </summary>
        public void Read (global::Thrift.Protocol.TProtocol iprot)
        {
            iprot.ReadStructBegin();
            while (true)
            {
                global::Thrift.Protocol.TField field = iprot.ReadFieldBegin();
                // A Stop field ends the struct, and ReadFieldEnd is not called for it.
                if (field.Type == global::Thrift.Protocol.TType.Stop) { 
                    break;
                }
                switch (field.ID)
                {
                    case 1:
                        // The integer is cast straight to the enum, so a number with no named
                        // member is kept as it is rather than rejected.
                        if (field.Type == global::Thrift.Protocol.TType.I32) {
                            // Assigning through the property rather than the backing field is what
                            // raises the presence flag.
                            NetType = (NetType)iprot.ReadI32();
                        } else { 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 2:
                        if (field.Type == global::Thrift.Protocol.TType.I32) {
                            ClusterMode = (ClusterMode)iprot.ReadI32();
                        } else { 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 3:
                        if (field.Type == global::Thrift.Protocol.TType.String) {
                            FamilyName = iprot.ReadString();
                        } else { 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 4:
                        if (field.Type == global::Thrift.Protocol.TType.String) {
                            ModelName = iprot.ReadString();
                        } else { 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 5:
                        if (field.Type == global::Thrift.Protocol.TType.String) {
                            Netaddress = iprot.ReadString();
                        } else { 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 6:
                        if (field.Type == global::Thrift.Protocol.TType.String) {
                            NotUsed = iprot.ReadString();
                        } else { 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    case 7:
                        if (field.Type == global::Thrift.Protocol.TType.String) {
                            SerialNumber = iprot.ReadString();
                        } else { 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        }
                        break;
                    // A field with an unknown ID is skipped whole, including any nested content,
                    // so the stream stays aligned for the next header.
                    default: 
                        global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                        break;
                }
                // Every handled or skipped field is closed before the next header is read.
                iprot.ReadFieldEnd();
            }
            iprot.ReadStructEnd();
        }

        /// <summary>
        /// Emits the present fields in ID order, then the Stop marker that Read needs to end its
        /// loop. For example, if only NetType is set and SerialNumber is assigned null, the output
        /// holds field 1 and then Stop.
        /// </summary>
        public void Write(global::Thrift.Protocol.TProtocol oprot) {
            global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ClusterMasterDevice");
            oprot.WriteStructBegin(struc);
            // One TField is reused for every header, so each block sets Name, Type and ID before
            // calling WriteFieldBegin.
            global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
            if (__isset.netType) {
                field.Name = "netType";
                field.Type = global::Thrift.Protocol.TType.I32;
                field.ID = 1;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)NetType);
                oprot.WriteFieldEnd();
            }
            // Enum fields need only the flag check, because a value type cannot be null.
            if (__isset.clusterMode) {
                field.Name = "clusterMode";
                field.Type = global::Thrift.Protocol.TType.I32;
                field.ID = 2;
                oprot.WriteFieldBegin(field);
                oprot.WriteI32((int)ClusterMode);
                oprot.WriteFieldEnd();
            }
            if (FamilyName != null && __isset.familyName) {
                field.Name = "familyName";
                field.Type = global::Thrift.Protocol.TType.String;
                field.ID = 3;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(FamilyName);
                oprot.WriteFieldEnd();
            }
            if (ModelName != null && __isset.modelName) {
                field.Name = "modelName";
                field.Type = global::Thrift.Protocol.TType.String;
                field.ID = 4;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(ModelName);
                oprot.WriteFieldEnd();
            }
            if (Netaddress != null && __isset.netaddress) {
                field.Name = "netaddress";
                field.Type = global::Thrift.Protocol.TType.String;
                field.ID = 5;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(Netaddress);
                oprot.WriteFieldEnd();
            }
            if (NotUsed != null && __isset.notUsed) {
                field.Name = "notUsed";
                field.Type = global::Thrift.Protocol.TType.String;
                field.ID = 6;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(NotUsed);
                oprot.WriteFieldEnd();
            }
            if (SerialNumber != null && __isset.serialNumber) {
                field.Name = "serialNumber";
                field.Type = global::Thrift.Protocol.TType.String;
                field.ID = 7;
                oprot.WriteFieldBegin(field);
                oprot.WriteString(SerialNumber);
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        /// <summary>
        /// Prints all seven fields whether or not their flags are set. An unset enum shows its
        /// default member, and an unset string adds nothing after its label.
        /// </summary>
        public override string ToString() {
            System.Text.StringBuilder __sb = new System.Text.StringBuilder("ClusterMasterDevice(");
            __sb.Append("NetType: ");
            __sb.Append(NetType);
            __sb.Append(",ClusterMode: ");
            __sb.Append(ClusterMode);
            __sb.Append(",FamilyName: ");
            __sb.Append(FamilyName);
            __sb.Append(",ModelName: ");
            __sb.Append(ModelName);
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


    [System.Serializable]
    public class ClusterBackupPackage : global::Thrift.Protocol.TBase
    {

        private byte[] _package;
        public Isset __isset;
        [System.Serializable]
        public struct Isset {
            public bool package;
        }

        public byte[] Package
        {
            get
            {
                return _package;
            }
            set
            {
                __isset.package = true;
                this._package = value;
            }
        }

        public ClusterBackupPackage()
        {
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
                        // Binary data travels under the String wire type, so that is the type
                        // checked here. ReadBinary returns the raw bytes without decoding them as
                        // text.
                        if (field.Type == global::Thrift.Protocol.TType.String) {
                            Package = iprot.ReadBinary();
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
            global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ClusterBackupPackage");
            oprot.WriteStructBegin(struc);
            global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();

            // An empty array is non-null and is written as a zero-length value; only null or an
            // unset flag omits the field.
            if (Package != null && __isset.package) {
                field.Name = "package";
                field.Type = global::Thrift.Protocol.TType.String;
                field.ID = 1;
                oprot.WriteFieldBegin(field);
                oprot.WriteBinary(Package);
                oprot.WriteFieldEnd();
            }
            oprot.WriteFieldStop();
            oprot.WriteStructEnd();
        }

        public override string ToString() {
            System.Text.StringBuilder __sb = new System.Text.StringBuilder("ClusterBackupPackage(");
            __sb.Append("Package: ");
            __sb.Append(Package);
            __sb.Append(")");
            return __sb.ToString();
        }

    }

}
