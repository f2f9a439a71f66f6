using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
    /// <summary>
    /// Argument and result structs of the BaseDeviceService calls: the arguments travel as fields 1..n in
    /// the order of the call, the return value as field 0.
    /// </summary>
    public partial class BaseDeviceService
    {
        [System.Serializable]
        public class ShowMe_args : global::Thrift.Protocol.TBase
        {

            private bool _active;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool active;
            }

            public bool Active
            {
                get
                {
                    return _active;
                }
                set
                {
                    __isset.active = true;
                    this._active = value;
                }
            }

            public ShowMe_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.Bool) {
                                Active = iprot.ReadBool();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ShowMe_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (__isset.active) {
                    field.Name = "active";
                    field.Type = global::Thrift.Protocol.TType.Bool;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBool(Active);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ShowMe_args(");
                __sb.Append("Active: ");
                __sb.Append(Active);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class ShowMe_result : global::Thrift.Protocol.TBase
        {

            private bool _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public bool Success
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

            public ShowMe_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.Bool) {
                                Success = iprot.ReadBool();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ShowMe_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.Bool;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBool(Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ShowMe_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class ShowMeSlave_args : global::Thrift.Protocol.TBase
        {

            private bool _active;
            private string _netAddress;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool active;
                public bool netAddress;
            }

            public bool Active
            {
                get
                {
                    return _active;
                }
                set
                {
                    __isset.active = true;
                    this._active = value;
                }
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

            public ShowMeSlave_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.Bool) {
                                Active = iprot.ReadBool();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            if (field.Type == global::Thrift.Protocol.TType.String) {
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ShowMeSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (__isset.active) {
                    field.Name = "active";
                    field.Type = global::Thrift.Protocol.TType.Bool;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBool(Active);
                    oprot.WriteFieldEnd();
                }
                if (NetAddress != null && __isset.netAddress) {
                    field.Name = "netAddress";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(NetAddress);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ShowMeSlave_args(");
                __sb.Append("Active: ");
                __sb.Append(Active);
                __sb.Append(",NetAddress: ");
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class ShowMeSlave_result : global::Thrift.Protocol.TBase
        {

            private bool _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public bool Success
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

            public ShowMeSlave_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.Bool) {
                                Success = iprot.ReadBool();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ShowMeSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.Bool;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBool(Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ShowMeSlave_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetCompiledTemplateSlave_args : global::Thrift.Protocol.TBase
        {

            private string _templateName;
            private string _netAddress;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool templateName;
                public bool netAddress;
            }

            public string TemplateName
            {
                get
                {
                    return _templateName;
                }
                set
                {
                    __isset.templateName = true;
                    this._templateName = value;
                }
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

            public GetCompiledTemplateSlave_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                TemplateName = iprot.ReadString();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            if (field.Type == global::Thrift.Protocol.TType.String) {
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetCompiledTemplateSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (TemplateName != null && __isset.templateName) {
                    field.Name = "templateName";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(TemplateName);
                    oprot.WriteFieldEnd();
                }
                if (NetAddress != null && __isset.netAddress) {
                    field.Name = "netAddress";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(NetAddress);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetCompiledTemplateSlave_args(");
                __sb.Append("TemplateName: ");
                __sb.Append(TemplateName);
                __sb.Append(",NetAddress: ");
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetCompiledTemplateSlave_result : global::Thrift.Protocol.TBase
        {

            private byte[] _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public byte[] Success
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

            public GetCompiledTemplateSlave_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                Success = iprot.ReadBinary();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetCompiledTemplateSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.String;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        oprot.WriteBinary(Success);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetCompiledTemplateSlave_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetCurrentJobSlave_args : global::Thrift.Protocol.TBase
        {

            private string _netAddress;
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

            public GetCurrentJobSlave_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetCurrentJobSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetCurrentJobSlave_args(");
                __sb.Append("NetAddress: ");
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetCurrentJobSlave_result : global::Thrift.Protocol.TBase
        {

            private byte[] _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public byte[] Success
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

            public GetCurrentJobSlave_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                Success = iprot.ReadBinary();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetCurrentJobSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.String;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        oprot.WriteBinary(Success);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetCurrentJobSlave_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SetCurrentJobSlave_args : global::Thrift.Protocol.TBase
        {

            private byte[] _jobInstance;
            private string _netAddress;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool jobInstance;
                public bool netAddress;
            }

            public byte[] JobInstance
            {
                get
                {
                    return _jobInstance;
                }
                set
                {
                    __isset.jobInstance = true;
                    this._jobInstance = value;
                }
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

            public SetCurrentJobSlave_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                JobInstance = iprot.ReadBinary();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            if (field.Type == global::Thrift.Protocol.TType.String) {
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetCurrentJobSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (JobInstance != null && __isset.jobInstance) {
                    field.Name = "jobInstance";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBinary(JobInstance);
                    oprot.WriteFieldEnd();
                }
                if (NetAddress != null && __isset.netAddress) {
                    field.Name = "netAddress";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(NetAddress);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetCurrentJobSlave_args(");
                __sb.Append("JobInstance: ");
                __sb.Append(JobInstance);
                __sb.Append(",NetAddress: ");
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SetCurrentJobSlave_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public SetCurrentJobSlave_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetCurrentJobSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetCurrentJobSlave_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SetParameterSlave_args : global::Thrift.Protocol.TBase
        {

            private string _parameterShortcut;
            private string _parameterValue;
            private string _netAddress;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool parameterShortcut;
                public bool parameterValue;
                public bool netAddress;
            }

            public string ParameterShortcut
            {
                get
                {
                    return _parameterShortcut;
                }
                set
                {
                    __isset.parameterShortcut = true;
                    this._parameterShortcut = value;
                }
            }

            public string ParameterValue
            {
                get
                {
                    return _parameterValue;
                }
                set
                {
                    __isset.parameterValue = true;
                    this._parameterValue = value;
                }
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

            public SetParameterSlave_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                ParameterShortcut = iprot.ReadString();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                ParameterValue = iprot.ReadString();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 3:
                            if (field.Type == global::Thrift.Protocol.TType.String) {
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetParameterSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (ParameterShortcut != null && __isset.parameterShortcut) {
                    field.Name = "parameterShortcut";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(ParameterShortcut);
                    oprot.WriteFieldEnd();
                }
                if (ParameterValue != null && __isset.parameterValue) {
                    field.Name = "parameterValue";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(ParameterValue);
                    oprot.WriteFieldEnd();
                }
                if (NetAddress != null && __isset.netAddress) {
                    field.Name = "netAddress";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 3;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(NetAddress);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetParameterSlave_args(");
                __sb.Append("ParameterShortcut: ");
                __sb.Append(ParameterShortcut);
                __sb.Append(",ParameterValue: ");
                __sb.Append(ParameterValue);
                __sb.Append(",NetAddress: ");
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SetParameterSlave_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public SetParameterSlave_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetParameterSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetParameterSlave_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SetParameterByXPathSlave_args : global::Thrift.Protocol.TBase
        {

            private string _xPath;
            private string _parameterValue;
            private string _netAddress;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool xPath;
                public bool parameterValue;
                public bool netAddress;
            }

            public string XPath
            {
                get
                {
                    return _xPath;
                }
                set
                {
                    __isset.xPath = true;
                    this._xPath = value;
                }
            }

            public string ParameterValue
            {
                get
                {
                    return _parameterValue;
                }
                set
                {
                    __isset.parameterValue = true;
                    this._parameterValue = value;
                }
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

            public SetParameterByXPathSlave_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                XPath = iprot.ReadString();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                ParameterValue = iprot.ReadString();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 3:
                            if (field.Type == global::Thrift.Protocol.TType.String) {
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetParameterByXPathSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (XPath != null && __isset.xPath) {
                    field.Name = "xPath";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(XPath);
                    oprot.WriteFieldEnd();
                }
                if (ParameterValue != null && __isset.parameterValue) {
                    field.Name = "parameterValue";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(ParameterValue);
                    oprot.WriteFieldEnd();
                }
                if (NetAddress != null && __isset.netAddress) {
                    field.Name = "netAddress";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 3;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(NetAddress);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetParameterByXPathSlave_args(");
                __sb.Append("XPath: ");
                __sb.Append(XPath);
                __sb.Append(",ParameterValue: ");
                __sb.Append(ParameterValue);
                __sb.Append(",NetAddress: ");
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SetParameterByXPathSlave_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public SetParameterByXPathSlave_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetParameterByXPathSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetParameterByXPathSlave_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SaveCurrentJobSlave_args : global::Thrift.Protocol.TBase
        {

            private string _jobName;
            private bool _setAsStartupJob;
            private string _netAddress;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool jobName;
                public bool setAsStartupJob;
                public bool netAddress;
            }

            public string JobName
            {
                get
                {
                    return _jobName;
                }
                set
                {
                    __isset.jobName = true;
                    this._jobName = value;
                }
            }

            public bool SetAsStartupJob
            {
                get
                {
                    return _setAsStartupJob;
                }
                set
                {
                    __isset.setAsStartupJob = true;
                    this._setAsStartupJob = value;
                }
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

            public SaveCurrentJobSlave_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                JobName = iprot.ReadString();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            if (field.Type == global::Thrift.Protocol.TType.Bool) {
                                SetAsStartupJob = iprot.ReadBool();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 3:
                            if (field.Type == global::Thrift.Protocol.TType.String) {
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SaveCurrentJobSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (JobName != null && __isset.jobName) {
                    field.Name = "jobName";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(JobName);
                    oprot.WriteFieldEnd();
                }
                if (__isset.setAsStartupJob) {
                    field.Name = "setAsStartupJob";
                    field.Type = global::Thrift.Protocol.TType.Bool;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBool(SetAsStartupJob);
                    oprot.WriteFieldEnd();
                }
                if (NetAddress != null && __isset.netAddress) {
                    field.Name = "netAddress";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 3;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(NetAddress);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SaveCurrentJobSlave_args(");
                __sb.Append("JobName: ");
                __sb.Append(JobName);
                __sb.Append(",SetAsStartupJob: ");
                __sb.Append(SetAsStartupJob);
                __sb.Append(",NetAddress: ");
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SaveCurrentJobSlave_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public SaveCurrentJobSlave_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SaveCurrentJobSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SaveCurrentJobSlave_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetClusterTable_args : global::Thrift.Protocol.TBase
        {
            public GetClusterTable_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetClusterTable_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetClusterTable_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetClusterTable_result : global::Thrift.Protocol.TBase
        {

            private ClusterTable _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ClusterTable Success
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

            public GetClusterTable_result()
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
                                Success = new ClusterTable();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetClusterTable_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetClusterTable_result(");
                __sb.Append("Success: ");
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class StartSession_args : global::Thrift.Protocol.TBase
        {
            public StartSession_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartSession_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartSession_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class StartSession_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public StartSession_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartSession_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartSession_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class EndSession_args : global::Thrift.Protocol.TBase
        {
            public EndSession_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("EndSession_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("EndSession_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class EndSession_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public EndSession_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("EndSession_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("EndSession_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class StartSessionSlave_args : global::Thrift.Protocol.TBase
        {

            private string _netAddress;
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

            public StartSessionSlave_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartSessionSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartSessionSlave_args(");
                __sb.Append("NetAddress: ");
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class StartSessionSlave_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public StartSessionSlave_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartSessionSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartSessionSlave_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class EndSessionSlave_args : global::Thrift.Protocol.TBase
        {

            private string _netAddress;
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

            public EndSessionSlave_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("EndSessionSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("EndSessionSlave_args(");
                __sb.Append("NetAddress: ");
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class EndSessionSlave_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public EndSessionSlave_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("EndSessionSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("EndSessionSlave_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class ChangeStatus_args : global::Thrift.Protocol.TBase
        {

            private ConfigurationStatus _status;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool status;
            }

            public ConfigurationStatus Status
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

            public ChangeStatus_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Status = (ConfigurationStatus)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ChangeStatus_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (__isset.status) {
                    field.Name = "status";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Status);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ChangeStatus_args(");
                __sb.Append("Status: ");
                __sb.Append(Status);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class ChangeStatus_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public ChangeStatus_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ChangeStatus_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ChangeStatus_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class ChangeStatusSlave_args : global::Thrift.Protocol.TBase
        {

            private ConfigurationStatus _status;
            private string _netAddress;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool status;
                public bool netAddress;
            }

            public ConfigurationStatus Status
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

            public ChangeStatusSlave_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Status = (ConfigurationStatus)iprot.ReadI32();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            if (field.Type == global::Thrift.Protocol.TType.String) {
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ChangeStatusSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (__isset.status) {
                    field.Name = "status";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Status);
                    oprot.WriteFieldEnd();
                }
                if (NetAddress != null && __isset.netAddress) {
                    field.Name = "netAddress";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(NetAddress);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ChangeStatusSlave_args(");
                __sb.Append("Status: ");
                __sb.Append(Status);
                __sb.Append(",NetAddress: ");
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class ChangeStatusSlave_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public ChangeStatusSlave_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ChangeStatusSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ChangeStatusSlave_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SetEnvironment_args : global::Thrift.Protocol.TBase
        {

            private byte[] _environmentXml;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool environmentXml;
            }

            public byte[] EnvironmentXml
            {
                get
                {
                    return _environmentXml;
                }
                set
                {
                    __isset.environmentXml = true;
                    this._environmentXml = value;
                }
            }

            public SetEnvironment_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                EnvironmentXml = iprot.ReadBinary();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetEnvironment_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (EnvironmentXml != null && __isset.environmentXml) {
                    field.Name = "environmentXml";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBinary(EnvironmentXml);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEnvironment_args(");
                __sb.Append("EnvironmentXml: ");
                __sb.Append(EnvironmentXml);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SetEnvironment_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public SetEnvironment_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetEnvironment_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEnvironment_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SetEnvironmentSlave_args : global::Thrift.Protocol.TBase
        {

            private byte[] _environmentXml;
            private string _netAddress;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool environmentXml;
                public bool netAddress;
            }

            public byte[] EnvironmentXml
            {
                get
                {
                    return _environmentXml;
                }
                set
                {
                    __isset.environmentXml = true;
                    this._environmentXml = value;
                }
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

            public SetEnvironmentSlave_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                EnvironmentXml = iprot.ReadBinary();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            if (field.Type == global::Thrift.Protocol.TType.String) {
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetEnvironmentSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (EnvironmentXml != null && __isset.environmentXml) {
                    field.Name = "environmentXml";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBinary(EnvironmentXml);
                    oprot.WriteFieldEnd();
                }
                if (NetAddress != null && __isset.netAddress) {
                    field.Name = "netAddress";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(NetAddress);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEnvironmentSlave_args(");
                __sb.Append("EnvironmentXml: ");
                __sb.Append(EnvironmentXml);
                __sb.Append(",NetAddress: ");
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SetEnvironmentSlave_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public SetEnvironmentSlave_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetEnvironmentSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetEnvironmentSlave_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SetCurrentJob_args : global::Thrift.Protocol.TBase
        {

            private byte[] _jobInstance;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool jobInstance;
            }

            public byte[] JobInstance
            {
                get
                {
                    return _jobInstance;
                }
                set
                {
                    __isset.jobInstance = true;
                    this._jobInstance = value;
                }
            }

            public SetCurrentJob_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                JobInstance = iprot.ReadBinary();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetCurrentJob_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (JobInstance != null && __isset.jobInstance) {
                    field.Name = "jobInstance";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBinary(JobInstance);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetCurrentJob_args(");
                __sb.Append("JobInstance: ");
                __sb.Append(JobInstance);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SetCurrentJob_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public SetCurrentJob_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetCurrentJob_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetCurrentJob_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class ConvertAndSetCurrentJob_args : global::Thrift.Protocol.TBase
        {

            private byte[] _jobInstance;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool jobInstance;
            }

            public byte[] JobInstance
            {
                get
                {
                    return _jobInstance;
                }
                set
                {
                    __isset.jobInstance = true;
                    this._jobInstance = value;
                }
            }

            public ConvertAndSetCurrentJob_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                JobInstance = iprot.ReadBinary();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ConvertAndSetCurrentJob_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (JobInstance != null && __isset.jobInstance) {
                    field.Name = "jobInstance";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBinary(JobInstance);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ConvertAndSetCurrentJob_args(");
                __sb.Append("JobInstance: ");
                __sb.Append(JobInstance);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class ConvertAndSetCurrentJob_result : global::Thrift.Protocol.TBase
        {

            private byte[] _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public byte[] Success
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

            public ConvertAndSetCurrentJob_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                Success = iprot.ReadBinary();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ConvertAndSetCurrentJob_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.String;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        oprot.WriteBinary(Success);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ConvertAndSetCurrentJob_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class ConvertAndSetCurrentJobSlave_args : global::Thrift.Protocol.TBase
        {

            private byte[] _jobInstance;
            private string _netAddress;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool jobInstance;
                public bool netAddress;
            }

            public byte[] JobInstance
            {
                get
                {
                    return _jobInstance;
                }
                set
                {
                    __isset.jobInstance = true;
                    this._jobInstance = value;
                }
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

            public ConvertAndSetCurrentJobSlave_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                JobInstance = iprot.ReadBinary();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            if (field.Type == global::Thrift.Protocol.TType.String) {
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ConvertAndSetCurrentJobSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (JobInstance != null && __isset.jobInstance) {
                    field.Name = "jobInstance";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBinary(JobInstance);
                    oprot.WriteFieldEnd();
                }
                if (NetAddress != null && __isset.netAddress) {
                    field.Name = "netAddress";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(NetAddress);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ConvertAndSetCurrentJobSlave_args(");
                __sb.Append("JobInstance: ");
                __sb.Append(JobInstance);
                __sb.Append(",NetAddress: ");
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class ConvertAndSetCurrentJobSlave_result : global::Thrift.Protocol.TBase
        {

            private byte[] _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public byte[] Success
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

            public ConvertAndSetCurrentJobSlave_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                Success = iprot.ReadBinary();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ConvertAndSetCurrentJobSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.String;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        oprot.WriteBinary(Success);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ConvertAndSetCurrentJobSlave_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class RestoreDefaults_args : global::Thrift.Protocol.TBase
        {

            private RestoreDefaultsEnum _action;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool action;
            }

            public RestoreDefaultsEnum Action
            {
                get
                {
                    return _action;
                }
                set
                {
                    __isset.action = true;
                    this._action = value;
                }
            }

            public RestoreDefaults_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Action = (RestoreDefaultsEnum)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("RestoreDefaults_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (__isset.action) {
                    field.Name = "action";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Action);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("RestoreDefaults_args(");
                __sb.Append("Action: ");
                __sb.Append(Action);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class RestoreDefaults_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public RestoreDefaults_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("RestoreDefaults_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("RestoreDefaults_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SaveCurrentJob_args : global::Thrift.Protocol.TBase
        {

            private string _jobName;
            private bool _setAsStartupJob;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool jobName;
                public bool setAsStartupJob;
            }

            public string JobName
            {
                get
                {
                    return _jobName;
                }
                set
                {
                    __isset.jobName = true;
                    this._jobName = value;
                }
            }

            public bool SetAsStartupJob
            {
                get
                {
                    return _setAsStartupJob;
                }
                set
                {
                    __isset.setAsStartupJob = true;
                    this._setAsStartupJob = value;
                }
            }

            public SaveCurrentJob_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                JobName = iprot.ReadString();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            if (field.Type == global::Thrift.Protocol.TType.Bool) {
                                SetAsStartupJob = iprot.ReadBool();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SaveCurrentJob_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (JobName != null && __isset.jobName) {
                    field.Name = "jobName";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(JobName);
                    oprot.WriteFieldEnd();
                }
                if (__isset.setAsStartupJob) {
                    field.Name = "setAsStartupJob";
                    field.Type = global::Thrift.Protocol.TType.Bool;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBool(SetAsStartupJob);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SaveCurrentJob_args(");
                __sb.Append("JobName: ");
                __sb.Append(JobName);
                __sb.Append(",SetAsStartupJob: ");
                __sb.Append(SetAsStartupJob);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SaveCurrentJob_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public SaveCurrentJob_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SaveCurrentJob_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SaveCurrentJob_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class RemoveJob_args : global::Thrift.Protocol.TBase
        {

            private string _jobName;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool jobName;
            }

            public string JobName
            {
                get
                {
                    return _jobName;
                }
                set
                {
                    __isset.jobName = true;
                    this._jobName = value;
                }
            }

            public RemoveJob_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                JobName = iprot.ReadString();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("RemoveJob_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (JobName != null && __isset.jobName) {
                    field.Name = "jobName";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(JobName);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("RemoveJob_args(");
                __sb.Append("JobName: ");
                __sb.Append(JobName);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class RemoveJob_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public RemoveJob_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("RemoveJob_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("RemoveJob_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class OpenJob_args : global::Thrift.Protocol.TBase
        {

            private string _jobName;
            private bool _setAsStartupJob;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool jobName;
                public bool setAsStartupJob;
            }

            public string JobName
            {
                get
                {
                    return _jobName;
                }
                set
                {
                    __isset.jobName = true;
                    this._jobName = value;
                }
            }

            public bool SetAsStartupJob
            {
                get
                {
                    return _setAsStartupJob;
                }
                set
                {
                    __isset.setAsStartupJob = true;
                    this._setAsStartupJob = value;
                }
            }

            public OpenJob_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                JobName = iprot.ReadString();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            if (field.Type == global::Thrift.Protocol.TType.Bool) {
                                SetAsStartupJob = iprot.ReadBool();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("OpenJob_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (JobName != null && __isset.jobName) {
                    field.Name = "jobName";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(JobName);
                    oprot.WriteFieldEnd();
                }
                if (__isset.setAsStartupJob) {
                    field.Name = "setAsStartupJob";
                    field.Type = global::Thrift.Protocol.TType.Bool;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBool(SetAsStartupJob);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("OpenJob_args(");
                __sb.Append("JobName: ");
                __sb.Append(JobName);
                __sb.Append(",SetAsStartupJob: ");
                __sb.Append(SetAsStartupJob);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class OpenJob_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public OpenJob_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("OpenJob_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("OpenJob_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class UploadPackage_args : global::Thrift.Protocol.TBase
        {

            private byte[] _packageZip;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool packageZip;
            }

            public byte[] PackageZip
            {
                get
                {
                    return _packageZip;
                }
                set
                {
                    __isset.packageZip = true;
                    this._packageZip = value;
                }
            }

            public UploadPackage_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                PackageZip = iprot.ReadBinary();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("UploadPackage_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (PackageZip != null && __isset.packageZip) {
                    field.Name = "packageZip";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBinary(PackageZip);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("UploadPackage_args(");
                __sb.Append("PackageZip: ");
                __sb.Append(PackageZip);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class UploadPackage_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public UploadPackage_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("UploadPackage_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("UploadPackage_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class Reset_args : global::Thrift.Protocol.TBase
        {
            public Reset_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("Reset_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("Reset_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class Reset_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public Reset_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("Reset_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("Reset_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class StartNetAutoset_args : global::Thrift.Protocol.TBase
        {
            public StartNetAutoset_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartNetAutoset_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartNetAutoset_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class StartNetAutoset_result : global::Thrift.Protocol.TBase
        {

            private bool _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public bool Success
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

            public StartNetAutoset_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.Bool) {
                                Success = iprot.ReadBool();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartNetAutoset_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.Bool;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBool(Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartNetAutoset_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class NetAutosetProgress_args : global::Thrift.Protocol.TBase
        {
            public NetAutosetProgress_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("NetAutosetProgress_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("NetAutosetProgress_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class NetAutosetProgress_result : global::Thrift.Protocol.TBase
        {

            private short _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public short Success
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

            public NetAutosetProgress_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I16) {
                                Success = iprot.ReadI16();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("NetAutosetProgress_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I16;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI16(Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("NetAutosetProgress_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class AbortNetAutoset_args : global::Thrift.Protocol.TBase
        {
            public AbortNetAutoset_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("AbortNetAutoset_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("AbortNetAutoset_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class AbortNetAutoset_result : global::Thrift.Protocol.TBase
        {

            private bool _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public bool Success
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

            public AbortNetAutoset_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.Bool) {
                                Success = iprot.ReadBool();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("AbortNetAutoset_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.Bool;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBool(Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("AbortNetAutoset_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class RestoreLastRunningJob_args : global::Thrift.Protocol.TBase
        {
            public RestoreLastRunningJob_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("RestoreLastRunningJob_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("RestoreLastRunningJob_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class RestoreLastRunningJob_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public RestoreLastRunningJob_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("RestoreLastRunningJob_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("RestoreLastRunningJob_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class Backup_args : global::Thrift.Protocol.TBase
        {

            private bool _BackupParameters;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool BackupParameters;
            }

            public bool BackupParameters
            {
                get
                {
                    return _BackupParameters;
                }
                set
                {
                    __isset.BackupParameters = true;
                    this._BackupParameters = value;
                }
            }

            public Backup_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.Bool) {
                                BackupParameters = iprot.ReadBool();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("Backup_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (__isset.BackupParameters) {
                    field.Name = "BackupParameters";
                    field.Type = global::Thrift.Protocol.TType.Bool;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBool(BackupParameters);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("Backup_args(");
                __sb.Append("BackupParameters: ");
                __sb.Append(BackupParameters);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class Backup_result : global::Thrift.Protocol.TBase
        {

            private BackupPackage _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public BackupPackage Success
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

            public Backup_result()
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
                                Success = new BackupPackage();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("Backup_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("Backup_result(");
                __sb.Append("Success: ");
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class Restore_args : global::Thrift.Protocol.TBase
        {

            private byte[] _BackupPackage;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool BackupPackage;
            }

            public byte[] BackupPackage
            {
                get
                {
                    return _BackupPackage;
                }
                set
                {
                    __isset.BackupPackage = true;
                    this._BackupPackage = value;
                }
            }

            public Restore_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                BackupPackage = iprot.ReadBinary();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("Restore_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (BackupPackage != null && __isset.BackupPackage) {
                    field.Name = "BackupPackage";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBinary(BackupPackage);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("Restore_args(");
                __sb.Append("BackupPackage: ");
                __sb.Append(BackupPackage);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class Restore_result : global::Thrift.Protocol.TBase
        {

            private bool _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public bool Success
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

            public Restore_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.Bool) {
                                Success = iprot.ReadBool();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("Restore_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.Bool;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBool(Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("Restore_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class BackupCurrentClusterJobs_args : global::Thrift.Protocol.TBase
        {
            public BackupCurrentClusterJobs_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("BackupCurrentClusterJobs_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("BackupCurrentClusterJobs_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class BackupCurrentClusterJobs_result : global::Thrift.Protocol.TBase
        {

            private ClusterBackupPackage _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ClusterBackupPackage Success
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

            public BackupCurrentClusterJobs_result()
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
                                Success = new ClusterBackupPackage();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("BackupCurrentClusterJobs_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("BackupCurrentClusterJobs_result(");
                __sb.Append("Success: ");
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class ClusterDeviceReplacement_args : global::Thrift.Protocol.TBase
        {

            private byte[] _ClusterBackupPackage;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool ClusterBackupPackage;
            }

            public byte[] ClusterBackupPackage
            {
                get
                {
                    return _ClusterBackupPackage;
                }
                set
                {
                    __isset.ClusterBackupPackage = true;
                    this._ClusterBackupPackage = value;
                }
            }

            public ClusterDeviceReplacement_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                ClusterBackupPackage = iprot.ReadBinary();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ClusterDeviceReplacement_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (ClusterBackupPackage != null && __isset.ClusterBackupPackage) {
                    field.Name = "ClusterBackupPackage";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBinary(ClusterBackupPackage);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ClusterDeviceReplacement_args(");
                __sb.Append("ClusterBackupPackage: ");
                __sb.Append(ClusterBackupPackage);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class ClusterDeviceReplacement_result : global::Thrift.Protocol.TBase
        {

            private bool _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public bool Success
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

            public ClusterDeviceReplacement_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.Bool) {
                                Success = iprot.ReadBool();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ClusterDeviceReplacement_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.Bool;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBool(Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ClusterDeviceReplacement_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class BackupToExternalStorageDevice_args : global::Thrift.Protocol.TBase
        {
            public BackupToExternalStorageDevice_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("BackupToExternalStorageDevice_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("BackupToExternalStorageDevice_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class BackupToExternalStorageDevice_result : global::Thrift.Protocol.TBase
        {

            private StorageDeviceResult _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public StorageDeviceResult Success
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

            public BackupToExternalStorageDevice_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (StorageDeviceResult)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("BackupToExternalStorageDevice_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("BackupToExternalStorageDevice_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class RestoreFromExternalStorageDevice_args : global::Thrift.Protocol.TBase
        {
            public RestoreFromExternalStorageDevice_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("RestoreFromExternalStorageDevice_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("RestoreFromExternalStorageDevice_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class RestoreFromExternalStorageDevice_result : global::Thrift.Protocol.TBase
        {

            private StorageDeviceResult _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public StorageDeviceResult Success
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

            public RestoreFromExternalStorageDevice_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (StorageDeviceResult)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("RestoreFromExternalStorageDevice_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("RestoreFromExternalStorageDevice_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetLastError_args : global::Thrift.Protocol.TBase
        {
            public GetLastError_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetLastError_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetLastError_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetLastError_result : global::Thrift.Protocol.TBase
        {

            private ErrorCode _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ErrorCode Success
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

            public GetLastError_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ErrorCode)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetLastError_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetLastError_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetStatistics_args : global::Thrift.Protocol.TBase
        {
            public GetStatistics_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetStatistics_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetStatistics_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetStatistics_result : global::Thrift.Protocol.TBase
        {

            private byte[] _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public byte[] Success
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

            public GetStatistics_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                Success = iprot.ReadBinary();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetStatistics_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.String;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        oprot.WriteBinary(Success);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetStatistics_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetDiagnostics_args : global::Thrift.Protocol.TBase
        {
            public GetDiagnostics_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetDiagnostics_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetDiagnostics_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetDiagnostics_result : global::Thrift.Protocol.TBase
        {

            private byte[] _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public byte[] Success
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

            public GetDiagnostics_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                Success = iprot.ReadBinary();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetDiagnostics_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.String;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        oprot.WriteBinary(Success);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetDiagnostics_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class ResetStatistics_args : global::Thrift.Protocol.TBase
        {

            private ResetStatisticsType _type;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool type;
            }

            public ResetStatisticsType Type
            {
                get
                {
                    return _type;
                }
                set
                {
                    __isset.type = true;
                    this._type = value;
                }
            }

            public ResetStatistics_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Type = (ResetStatisticsType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ResetStatistics_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (__isset.type) {
                    field.Name = "type";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Type);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ResetStatistics_args(");
                __sb.Append("Type: ");
                __sb.Append(Type);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class ResetStatistics_result : global::Thrift.Protocol.TBase
        {

            private bool _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public bool Success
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

            public ResetStatistics_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.Bool) {
                                Success = iprot.ReadBool();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ResetStatistics_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.Bool;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBool(Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ResetStatistics_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class ResetDiagnosticsCounters_args : global::Thrift.Protocol.TBase
        {
            public ResetDiagnosticsCounters_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ResetDiagnosticsCounters_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ResetDiagnosticsCounters_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class ResetDiagnosticsCounters_result : global::Thrift.Protocol.TBase
        {

            private bool _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public bool Success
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

            public ResetDiagnosticsCounters_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.Bool) {
                                Success = iprot.ReadBool();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ResetDiagnosticsCounters_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.Bool;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBool(Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ResetDiagnosticsCounters_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class CloneCurrentConfigurationOnSlave_args : global::Thrift.Protocol.TBase
        {

            private string _netAddress;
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

            public CloneCurrentConfigurationOnSlave_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("CloneCurrentConfigurationOnSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("CloneCurrentConfigurationOnSlave_args(");
                __sb.Append("NetAddress: ");
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class CloneCurrentConfigurationOnSlave_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public CloneCurrentConfigurationOnSlave_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("CloneCurrentConfigurationOnSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("CloneCurrentConfigurationOnSlave_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class EnhancedRestore_args : global::Thrift.Protocol.TBase
        {

            private byte[] _BackupPackage;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool BackupPackage;
            }

            public byte[] BackupPackage
            {
                get
                {
                    return _BackupPackage;
                }
                set
                {
                    __isset.BackupPackage = true;
                    this._BackupPackage = value;
                }
            }

            public EnhancedRestore_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                BackupPackage = iprot.ReadBinary();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("EnhancedRestore_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (BackupPackage != null && __isset.BackupPackage) {
                    field.Name = "BackupPackage";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBinary(BackupPackage);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("EnhancedRestore_args(");
                __sb.Append("BackupPackage: ");
                __sb.Append(BackupPackage);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class EnhancedRestore_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public EnhancedRestore_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("EnhancedRestore_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("EnhancedRestore_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class ResetSlave_args : global::Thrift.Protocol.TBase
        {

            private string _netAddress;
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

            public ResetSlave_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ResetSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ResetSlave_args(");
                __sb.Append("NetAddress: ");
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class ResetSlave_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public ResetSlave_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ResetSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ResetSlave_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetVersionIDL_args : global::Thrift.Protocol.TBase
        {
            public GetVersionIDL_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetVersionIDL_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetVersionIDL_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetVersionIDL_result : global::Thrift.Protocol.TBase
        {

            private string _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public string Success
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

            public GetVersionIDL_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                Success = iprot.ReadString();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetVersionIDL_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.String;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        oprot.WriteString(Success);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetVersionIDL_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class IsFunctionalityImplemented_args : global::Thrift.Protocol.TBase
        {

            private string _functionality;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool functionality;
            }

            public string Functionality
            {
                get
                {
                    return _functionality;
                }
                set
                {
                    __isset.functionality = true;
                    this._functionality = value;
                }
            }

            public IsFunctionalityImplemented_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                Functionality = iprot.ReadString();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("IsFunctionalityImplemented_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (Functionality != null && __isset.functionality) {
                    field.Name = "functionality";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(Functionality);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsFunctionalityImplemented_args(");
                __sb.Append("Functionality: ");
                __sb.Append(Functionality);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class IsFunctionalityImplemented_result : global::Thrift.Protocol.TBase
        {

            private bool _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public bool Success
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

            public IsFunctionalityImplemented_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.Bool) {
                                Success = iprot.ReadBool();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("IsFunctionalityImplemented_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.Bool;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBool(Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsFunctionalityImplemented_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class StartService_args : global::Thrift.Protocol.TBase
        {

            private bool _startConfigurationSession;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool startConfigurationSession;
            }

            public bool StartConfigurationSession
            {
                get
                {
                    return _startConfigurationSession;
                }
                set
                {
                    __isset.startConfigurationSession = true;
                    this._startConfigurationSession = value;
                }
            }

            public StartService_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.Bool) {
                                StartConfigurationSession = iprot.ReadBool();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartService_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (__isset.startConfigurationSession) {
                    field.Name = "startConfigurationSession";
                    field.Type = global::Thrift.Protocol.TType.Bool;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBool(StartConfigurationSession);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartService_args(");
                __sb.Append("StartConfigurationSession: ");
                __sb.Append(StartConfigurationSession);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class StartService_result : global::Thrift.Protocol.TBase
        {

            private StartServiceResult _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public StartServiceResult Success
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

            public StartService_result()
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
                                Success = new StartServiceResult();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartService_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartService_result(");
                __sb.Append("Success: ");
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class EndService_args : global::Thrift.Protocol.TBase
        {
            public EndService_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("EndService_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("EndService_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class EndService_result : global::Thrift.Protocol.TBase
        {
            public EndService_result()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("EndService_result");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("EndService_result(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetKeepAliveMs_args : global::Thrift.Protocol.TBase
        {
            public GetKeepAliveMs_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetKeepAliveMs_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetKeepAliveMs_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetKeepAliveMs_result : global::Thrift.Protocol.TBase
        {

            private int _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public int Success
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

            public GetKeepAliveMs_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetKeepAliveMs_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32(Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetKeepAliveMs_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class KeepAlive_args : global::Thrift.Protocol.TBase
        {
            public KeepAlive_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("KeepAlive_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("KeepAlive_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class KeepAlive_result : global::Thrift.Protocol.TBase
        {

            private KeepAliveInfo _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public KeepAliveInfo Success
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

            public KeepAlive_result()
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
                                Success = new KeepAliveInfo();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("KeepAlive_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("KeepAlive_result(");
                __sb.Append("Success: ");
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetGenericDeviceInfo_args : global::Thrift.Protocol.TBase
        {
            public GetGenericDeviceInfo_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetGenericDeviceInfo_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetGenericDeviceInfo_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetGenericDeviceInfo_result : global::Thrift.Protocol.TBase
        {

            private GenericDeviceInfo _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public GenericDeviceInfo Success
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

            public GetGenericDeviceInfo_result()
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
                                Success = new GenericDeviceInfo();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetGenericDeviceInfo_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetGenericDeviceInfo_result(");
                __sb.Append("Success: ");
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetGenericDeviceInfoSlave_args : global::Thrift.Protocol.TBase
        {

            private string _netAddress;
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

            public GetGenericDeviceInfoSlave_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetGenericDeviceInfoSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetGenericDeviceInfoSlave_args(");
                __sb.Append("NetAddress: ");
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetGenericDeviceInfoSlave_result : global::Thrift.Protocol.TBase
        {

            private GenericDeviceInfo _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public GenericDeviceInfo Success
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

            public GetGenericDeviceInfoSlave_result()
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
                                Success = new GenericDeviceInfo();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetGenericDeviceInfoSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetGenericDeviceInfoSlave_result(");
                __sb.Append("Success: ");
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetParameter_args : global::Thrift.Protocol.TBase
        {

            private string _parameterShortcut;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool parameterShortcut;
            }

            public string ParameterShortcut
            {
                get
                {
                    return _parameterShortcut;
                }
                set
                {
                    __isset.parameterShortcut = true;
                    this._parameterShortcut = value;
                }
            }

            public GetParameter_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                ParameterShortcut = iprot.ReadString();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetParameter_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (ParameterShortcut != null && __isset.parameterShortcut) {
                    field.Name = "parameterShortcut";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(ParameterShortcut);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetParameter_args(");
                __sb.Append("ParameterShortcut: ");
                __sb.Append(ParameterShortcut);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetParameter_result : global::Thrift.Protocol.TBase
        {

            private string _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public string Success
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

            public GetParameter_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                Success = iprot.ReadString();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetParameter_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.String;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        oprot.WriteString(Success);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetParameter_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SetParameter_args : global::Thrift.Protocol.TBase
        {

            private string _parameterShortcut;
            private string _parameterValue;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool parameterShortcut;
                public bool parameterValue;
            }

            public string ParameterShortcut
            {
                get
                {
                    return _parameterShortcut;
                }
                set
                {
                    __isset.parameterShortcut = true;
                    this._parameterShortcut = value;
                }
            }

            public string ParameterValue
            {
                get
                {
                    return _parameterValue;
                }
                set
                {
                    __isset.parameterValue = true;
                    this._parameterValue = value;
                }
            }

            public SetParameter_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                ParameterShortcut = iprot.ReadString();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                ParameterValue = iprot.ReadString();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetParameter_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (ParameterShortcut != null && __isset.parameterShortcut) {
                    field.Name = "parameterShortcut";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(ParameterShortcut);
                    oprot.WriteFieldEnd();
                }
                if (ParameterValue != null && __isset.parameterValue) {
                    field.Name = "parameterValue";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(ParameterValue);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetParameter_args(");
                __sb.Append("ParameterShortcut: ");
                __sb.Append(ParameterShortcut);
                __sb.Append(",ParameterValue: ");
                __sb.Append(ParameterValue);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SetParameter_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public SetParameter_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetParameter_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetParameter_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetParameterByXPath_args : global::Thrift.Protocol.TBase
        {

            private string _xPath;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool xPath;
            }

            public string XPath
            {
                get
                {
                    return _xPath;
                }
                set
                {
                    __isset.xPath = true;
                    this._xPath = value;
                }
            }

            public GetParameterByXPath_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                XPath = iprot.ReadString();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetParameterByXPath_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (XPath != null && __isset.xPath) {
                    field.Name = "xPath";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(XPath);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetParameterByXPath_args(");
                __sb.Append("XPath: ");
                __sb.Append(XPath);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetParameterByXPath_result : global::Thrift.Protocol.TBase
        {

            private string _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public string Success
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

            public GetParameterByXPath_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                Success = iprot.ReadString();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetParameterByXPath_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.String;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        oprot.WriteString(Success);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetParameterByXPath_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SetParameterByXPath_args : global::Thrift.Protocol.TBase
        {

            private string _xPath;
            private string _parameterValue;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool xPath;
                public bool parameterValue;
            }

            public string XPath
            {
                get
                {
                    return _xPath;
                }
                set
                {
                    __isset.xPath = true;
                    this._xPath = value;
                }
            }

            public string ParameterValue
            {
                get
                {
                    return _parameterValue;
                }
                set
                {
                    __isset.parameterValue = true;
                    this._parameterValue = value;
                }
            }

            public SetParameterByXPath_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                XPath = iprot.ReadString();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                ParameterValue = iprot.ReadString();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetParameterByXPath_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (XPath != null && __isset.xPath) {
                    field.Name = "xPath";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(XPath);
                    oprot.WriteFieldEnd();
                }
                if (ParameterValue != null && __isset.parameterValue) {
                    field.Name = "parameterValue";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(ParameterValue);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetParameterByXPath_args(");
                __sb.Append("XPath: ");
                __sb.Append(XPath);
                __sb.Append(",ParameterValue: ");
                __sb.Append(ParameterValue);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class SetParameterByXPath_result : global::Thrift.Protocol.TBase
        {

            private ReturnType _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ReturnType Success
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

            public SetParameterByXPath_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Success = (ReturnType)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetParameterByXPath_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetParameterByXPath_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetCompiledTemplate_args : global::Thrift.Protocol.TBase
        {

            private string _templateName;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool templateName;
            }

            public string TemplateName
            {
                get
                {
                    return _templateName;
                }
                set
                {
                    __isset.templateName = true;
                    this._templateName = value;
                }
            }

            public GetCompiledTemplate_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                TemplateName = iprot.ReadString();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetCompiledTemplate_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (TemplateName != null && __isset.templateName) {
                    field.Name = "templateName";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(TemplateName);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetCompiledTemplate_args(");
                __sb.Append("TemplateName: ");
                __sb.Append(TemplateName);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetCompiledTemplate_result : global::Thrift.Protocol.TBase
        {

            private byte[] _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public byte[] Success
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

            public GetCompiledTemplate_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                Success = iprot.ReadBinary();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetCompiledTemplate_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.String;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        oprot.WriteBinary(Success);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetCompiledTemplate_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetEnvironment_args : global::Thrift.Protocol.TBase
        {
            public GetEnvironment_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetEnvironment_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetEnvironment_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetEnvironment_result : global::Thrift.Protocol.TBase
        {

            private byte[] _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public byte[] Success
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

            public GetEnvironment_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                Success = iprot.ReadBinary();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetEnvironment_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.String;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        oprot.WriteBinary(Success);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetEnvironment_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetEnvironmentSlave_args : global::Thrift.Protocol.TBase
        {

            private string _netAddress;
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

            public GetEnvironmentSlave_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetEnvironmentSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetEnvironmentSlave_args(");
                __sb.Append("NetAddress: ");
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetEnvironmentSlave_result : global::Thrift.Protocol.TBase
        {

            private byte[] _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public byte[] Success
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

            public GetEnvironmentSlave_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                Success = iprot.ReadBinary();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetEnvironmentSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.String;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        oprot.WriteBinary(Success);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetEnvironmentSlave_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetCurrentJob_args : global::Thrift.Protocol.TBase
        {
            public GetCurrentJob_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetCurrentJob_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetCurrentJob_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetCurrentJob_result : global::Thrift.Protocol.TBase
        {

            private byte[] _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public byte[] Success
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

            public GetCurrentJob_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                Success = iprot.ReadBinary();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetCurrentJob_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.String;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        oprot.WriteBinary(Success);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetCurrentJob_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class DownloadJob_args : global::Thrift.Protocol.TBase
        {

            private string _jobName;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool jobName;
            }

            public string JobName
            {
                get
                {
                    return _jobName;
                }
                set
                {
                    __isset.jobName = true;
                    this._jobName = value;
                }
            }

            public DownloadJob_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                JobName = iprot.ReadString();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("DownloadJob_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (JobName != null && __isset.jobName) {
                    field.Name = "jobName";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(JobName);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("DownloadJob_args(");
                __sb.Append("JobName: ");
                __sb.Append(JobName);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class DownloadJob_result : global::Thrift.Protocol.TBase
        {

            private byte[] _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public byte[] Success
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

            public DownloadJob_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                Success = iprot.ReadBinary();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("DownloadJob_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.String;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        oprot.WriteBinary(Success);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("DownloadJob_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetJobList_args : global::Thrift.Protocol.TBase
        {
            public GetJobList_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetJobList_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetJobList_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetJobList_result : global::Thrift.Protocol.TBase
        {

            private List<JobDescriptor> _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public List<JobDescriptor> Success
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

            public GetJobList_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.List) {
                                {
                                    Success = new List<JobDescriptor>();
                                    global::Thrift.Protocol.TList _list7 = iprot.ReadListBegin();
                                    for( int _i7 = 0; _i7 < _list7.Count; ++_i7)
                                    {
                                        JobDescriptor _elem7 = new JobDescriptor();
                                        _elem7.Read(iprot);
                                        Success.Add(_elem7);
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetJobList_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.List;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        oprot.WriteListBegin(new global::Thrift.Protocol.TList(global::Thrift.Protocol.TType.Struct, Success.Count));
                        foreach (JobDescriptor _iter8 in Success)
                        {
                            _iter8.Write(oprot);
                        }
                        oprot.WriteListEnd();
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetJobList_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetJobListSlave_args : global::Thrift.Protocol.TBase
        {

            private string _netAddress;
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

            public GetJobListSlave_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetJobListSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetJobListSlave_args(");
                __sb.Append("NetAddress: ");
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetJobListSlave_result : global::Thrift.Protocol.TBase
        {

            private List<JobDescriptor> _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public List<JobDescriptor> Success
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

            public GetJobListSlave_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.List) {
                                {
                                    Success = new List<JobDescriptor>();
                                    global::Thrift.Protocol.TList _list9 = iprot.ReadListBegin();
                                    for( int _i9 = 0; _i9 < _list9.Count; ++_i9)
                                    {
                                        JobDescriptor _elem9 = new JobDescriptor();
                                        _elem9.Read(iprot);
                                        Success.Add(_elem9);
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetJobListSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.List;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        oprot.WriteListBegin(new global::Thrift.Protocol.TList(global::Thrift.Protocol.TType.Struct, Success.Count));
                        foreach (JobDescriptor _iter10 in Success)
                        {
                            _iter10.Write(oprot);
                        }
                        oprot.WriteListEnd();
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetJobListSlave_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetCurrentJobName_args : global::Thrift.Protocol.TBase
        {
            public GetCurrentJobName_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetCurrentJobName_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetCurrentJobName_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetCurrentJobName_result : global::Thrift.Protocol.TBase
        {

            private string _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public string Success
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

            public GetCurrentJobName_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                Success = iprot.ReadString();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetCurrentJobName_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.String;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        oprot.WriteString(Success);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetCurrentJobName_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetCurrentJobNameSlave_args : global::Thrift.Protocol.TBase
        {

            private string _netAddress;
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

            public GetCurrentJobNameSlave_args()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetCurrentJobNameSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetCurrentJobNameSlave_args(");
                __sb.Append("NetAddress: ");
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetCurrentJobNameSlave_result : global::Thrift.Protocol.TBase
        {

            private string _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public string Success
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

            public GetCurrentJobNameSlave_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                Success = iprot.ReadString();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetCurrentJobNameSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.String;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        oprot.WriteString(Success);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetCurrentJobNameSlave_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class DownloadPlugin_args : global::Thrift.Protocol.TBase
        {
            public DownloadPlugin_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("DownloadPlugin_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("DownloadPlugin_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class DownloadPlugin_result : global::Thrift.Protocol.TBase
        {

            private byte[] _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public byte[] Success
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

            public DownloadPlugin_result()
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
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                Success = iprot.ReadBinary();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("DownloadPlugin_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.String;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        oprot.WriteBinary(Success);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("DownloadPlugin_result(");
                __sb.Append("Success: ");
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetPluginInfo_args : global::Thrift.Protocol.TBase
        {
            public GetPluginInfo_args()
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetPluginInfo_args");
                oprot.WriteStructBegin(struc);
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetPluginInfo_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        [System.Serializable]
        public class GetPluginInfo_result : global::Thrift.Protocol.TBase
        {

            private PluginInfo _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public PluginInfo Success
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

            public GetPluginInfo_result()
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
                                Success = new PluginInfo();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetPluginInfo_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetPluginInfo_result(");
                __sb.Append("Success: ");
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }
    }
}
