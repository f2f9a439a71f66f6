/*
 * Declares the device service contract together with the argument and result structs for three of
 * its calls: GetStartupJob, GetStartupJobSlave and GetEthernetInfo. An _args struct holds a call's
 * parameters at field IDs starting from 1. The matching _result struct holds the return value as
 * field 0, named Success. Each struct reads fields until a Stop marker and skips unknown IDs or
 * unexpected types. On writing, it emits only members whose presence flag is set and whose value
 * is non-null. Flags are raised by property setters, including the ones Read calls.
 */
namespace NetworkServer.Thrift
{
    public partial class BaseDeviceService
    {
        /// <summary>
        /// Contract for the operations a device handler provides. Each method whose name ends in
        /// Slave takes a netAddress string as its last parameter, after any other parameters, as in
        /// SetParameterSlave(parameterShortcut, parameterValue, netAddress).
        /// </summary>
        public interface Iface 
        {
            string GetVersionIDL();
        
            bool IsFunctionalityImplemented(string functionality);
        
            /// <summary>
            /// Takes a single flag and returns a StartServiceResult struct rather than the
            /// ReturnType used by most setters here.
            /// </summary>
            StartServiceResult StartService(bool startConfigurationSession);
        
            void EndService();
        
            /// <summary>
            /// Returns a plain int, whereas KeepAlive below returns a KeepAliveInfo struct.
            /// </summary>
            int GetKeepAliveMs();
        
            KeepAliveInfo KeepAlive();
        
            GenericDeviceInfo GetGenericDeviceInfo();
        
            GenericDeviceInfo GetGenericDeviceInfoSlave(string netAddress);
        
            string GetParameter(string parameterShortcut);
        
            /// <summary>
            /// Both the shortcut and the new value are passed as strings, so any conversion to a
            /// typed value happens in the implementation.
            /// </summary>
            ReturnType SetParameter(string parameterShortcut, string parameterValue);
        
            string GetParameterByXPath(string xPath);
        
            ReturnType SetParameterByXPath(string xPath, string parameterValue);
        
            /// <summary>
            /// Byte-array returns like this one carry raw payloads whose format this interface does
            /// not fix.
            /// </summary>
            byte[] GetCompiledTemplate(string templateName);
        
            byte[] GetEnvironment();
        
            byte[] GetEnvironmentSlave(string netAddress);
        
            byte[] GetCurrentJob();
        
            byte[] DownloadJob(string jobName);
        
            /// <summary>
            /// Returns a List of JobDescriptor; the interface does not say whether an empty list or
            /// null signals no jobs.
            /// </summary>
            System.Collections.Generic. List<JobDescriptor> GetJobList();
        
            System.Collections.Generic. List<JobDescriptor> GetJobListSlave(string netAddress);
        
            string GetCurrentJobName();
        
            string GetCurrentJobNameSlave(string netAddress);
        
            byte[] DownloadPlugin();
        
            PluginInfo GetPluginInfo();
        
            bool ShowMe(bool active);
        
            bool ShowMeSlave(bool active, string netAddress);
        
            byte[] GetCompiledTemplateSlave(string templateName, string netAddress);
        
            byte[] GetCurrentJobSlave(string netAddress);
        
            ReturnType SetCurrentJobSlave(byte[] jobInstance, string netAddress);
        
            ReturnType SetParameterSlave(string parameterShortcut, string parameterValue, string netAddress);
        
            ReturnType SetParameterByXPathSlave(string xPath, string parameterValue, string netAddress);
        
            ReturnType SaveCurrentJobSlave(string jobName, bool setAsStartupJob, string netAddress);
        
            ClusterTable GetClusterTable();
        
            ReturnType StartSession();
        
            ReturnType EndSession();
        
            ReturnType StartSessionSlave(string netAddress);
        
            ReturnType EndSessionSlave(string netAddress);
        
            ReturnType ChangeStatus(ConfigurationStatus status);
        
            ReturnType ChangeStatusSlave(ConfigurationStatus status, string netAddress);
        
            ReturnType SetEnvironment(byte[] environmentXml);
        
            ReturnType SetEnvironmentSlave(byte[] environmentXml, string netAddress);
        
            ReturnType SetCurrentJob(byte[] jobInstance);
        
            /// <summary>
            /// Unlike SetCurrentJob, which returns a ReturnType, this returns a byte array.
            /// </summary>
            byte[] ConvertAndSetCurrentJob(byte[] jobInstance);
        
            byte[] ConvertAndSetCurrentJobSlave(byte[] jobInstance, string netAddress);
        
            ReturnType RestoreDefaults(RestoreDefaultsEnum action);
        
            ReturnType SaveCurrentJob(string jobName, bool setAsStartupJob);
        
            ReturnType RemoveJob(string jobName);
        
            ReturnType OpenJob(string jobName, bool setAsStartupJob);
        
            ReturnType UploadPackage(byte[] packageZip);
        
            ReturnType Reset();
        
            bool StartNetAutoset();
        
            /// <summary>
            /// Progress comes back as a 16-bit short, not an int.
            /// </summary>
            short NetAutosetProgress();
        
            bool AbortNetAutoset();
        
            ReturnType RestoreLastRunningJob();
        
            BackupPackage Backup(bool BackupParameters);
        
            /// <summary>
            /// The parameter is named BackupPackage but is typed as a byte array, not as the
            /// BackupPackage struct that Backup returns.
            /// </summary>
            bool Restore(byte[] BackupPackage);
        
            ClusterBackupPackage BackupCurrentClusterJobs();
        
            /// <summary>
            /// The parameter shares its name with the ClusterBackupPackage type but is a byte
            /// array, whereas BackupCurrentClusterJobs returns the struct itself.
            /// </summary>
            bool ClusterDeviceReplacement(byte[] ClusterBackupPackage);
        
            StorageDeviceResult BackupToExternalStorageDevice();
        
            StorageDeviceResult RestoreFromExternalStorageDevice();
        
            ErrorCode GetLastError();
        
            byte[] GetStatistics();
        
            byte[] GetDiagnostics();
        
            /// <summary>
            /// Takes a ResetStatisticsType and reports through a bool, while
            /// ResetDiagnosticsCounters takes no argument.
            /// </summary>
            bool ResetStatistics(ResetStatisticsType type);
        
            bool ResetDiagnosticsCounters();
        
            ReturnType CloneCurrentConfigurationOnSlave(string netAddress);
        
            ReturnType EnhancedRestore(byte[] BackupPackage);
        
            ReturnType ResetSlave(string netAddress);
        
            JobDescriptor GetStartupJob();
        
            JobDescriptor GetStartupJobSlave(string netAddress);
        
            EthernetInfo GetEthernetInfo();
        }
        [System.Serializable]
        public class GetStartupJob_args : global::Thrift.Protocol.TBase
        {
            public GetStartupJob_args()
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
                    // The switch has only a default branch, so every incoming field is skipped
                    // whatever its ID.
                    switch (field.ID)
                    {
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetStartupJob_args");
                oprot.WriteStructBegin(struc);
                // The Stop marker is needed even with no fields, because the reading side loops
                // until it sees one.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetStartupJob_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetStartupJob_result : global::Thrift.Protocol.TBase
        {

            private JobDescriptor _success;
            /// <summary>
            /// The flag is raised only through the Success setter. A result decoded from a stream
            /// without field 0 keeps the flag false and Success null.
            /// </summary>
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public JobDescriptor Success
            {
                get
                {
                    return _success;
                }
                set
                {
                    __isset.success = true;
                    this._success = value;
                }
            }

            public GetStartupJob_result()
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
                        // Field 0 holds the return value; parameters in the _args structs start at
                        // ID 1.
                        case 0:
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // The setter runs before the nested Read fills the object. If that
                                // nested read throws partway, the flag is already set and Success
                                // holds a partly filled JobDescriptor.
                                Success = new JobDescriptor();
                                Success.Read(iprot);
                            } else { 
                                // A field 0 with a type other than Struct is skipped, leaving
                                // Success and its flag as they were.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetStartupJob_result");
                oprot.WriteStructBegin(struc);
                // One TField instance is prepared here and reused for the single Success header.
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();

                // Both the flag and a non-null value are required. An assigned null writes no
                // field, so the reader sees no Success and keeps its default null.
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.Struct;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        // The nested struct writes its own begin, fields, Stop and end markers
                        // inside the enclosing field.
                        Success.Write(oprot);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetStartupJob_result(");
                __sb.Append("Success: ");
                // A null Success prints as <null> here, unlike a null string, which StringBuilder
                // appends as nothing.
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetStartupJobSlave_args : global::Thrift.Protocol.TBase
        {

            private string _netAddress;
            /// <summary>
            /// Tracks whether NetAddress was assigned, by the setter or by Read, independently of
            /// its value.
            /// </summary>
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool netAddress;
            }

            public string NetAddress
            {
                get
                {
                    return _netAddress;
                }
                set
                {
                    __isset.netAddress = true;
                    this._netAddress = value;
                }
            }

            public GetStartupJobSlave_args()
            {
            }

            /// <summary>
            /// Fills NetAddress only when field 1 arrives with the String type; anything else is
            /// skipped and the earlier value stays.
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
                    switch (field.ID)
                    {
                        case 1:
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                // Assigning through the property raises the flag, so a later Write
                                // of this instance sends the address back out.
                                NetAddress = iprot.ReadString();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetStartupJobSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();

                // A null or unassigned address is omitted entirely, so the receiver's NetAddress
                // stays null and its flag stays false.
                if (NetAddress != null && __isset.netAddress) {
                    field.Name = "netAddress";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(NetAddress);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetStartupJobSlave_args(");
                __sb.Append("NetAddress: ");
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetStartupJobSlave_result : global::Thrift.Protocol.TBase
        {

            private JobDescriptor _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public JobDescriptor Success
            {
                get
                {
                    return _success;
                }
                set
                {
                    __isset.success = true;
                    this._success = value;
                }
            }

            public GetStartupJobSlave_result()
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
                        case 0:
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A fresh JobDescriptor is created for every read, replacing any
                                // earlier Success object instead of filling it in.
                                Success = new JobDescriptor();
                                Success.Read(iprot);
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetStartupJobSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();

                // The outer flag check and the inner null check must both pass before any field
                // header is written.
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.Struct;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        Success.Write(oprot);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetStartupJobSlave_result(");
                __sb.Append("Success: ");
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetEthernetInfo_args : global::Thrift.Protocol.TBase
        {
            public GetEthernetInfo_args()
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
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetEthernetInfo_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetEthernetInfo_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetEthernetInfo_result : global::Thrift.Protocol.TBase
        {

            private EthernetInfo _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public EthernetInfo Success
            {
                get
                {
                    return _success;
                }
                set
                {
                    __isset.success = true;
                    this._success = value;
                }
            }

            public GetEthernetInfo_result()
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
                        case 0:
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // Builds a new EthernetInfo and lets its own Read consume the
                                // nested fields up to that struct's Stop marker. The outer loop
                                // then resumes with the next field of this result.
                                Success = new EthernetInfo();
                                Success.Read(iprot);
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetEthernetInfo_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();

                // If Success was assigned null, the flag is true but nothing is written, and the
                // output holds only the Stop marker.
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.Struct;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        Success.Write(oprot);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetEthernetInfo_result(");
                __sb.Append("Success: ");
                // Delegates to EthernetInfo.ToString for a present value and prints <null>
                // otherwise.
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }

    }

}
