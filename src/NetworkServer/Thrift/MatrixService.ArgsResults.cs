using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
    /// <summary>
    /// Argument and result structs of the MatrixService calls: the arguments travel as fields 1..n in
    /// the order of the call, the return value as field 0.
    /// </summary>
    public partial class MatrixService
    {
        /// <summary>
        /// Argument struct for ApplyPackTrackCalibration, a call with no parameters. It declares no
        /// fields, so Write emits an empty field list closed by the stop marker, and Read keeps
        /// nothing of what arrives.
        /// </summary>
        [System.Serializable]
        public class ApplyPackTrackCalibration_args : global::Thrift.Protocol.TBase
        {
            public ApplyPackTrackCalibration_args()
            {
            }

            /// <summary>
            /// There are no case labels, so every incoming field falls to the default branch. A
            /// sender that includes parameters this struct does not know about is still read
            /// without error, and the extra values are dropped.
            /// </summary>
            public void Read (global::Thrift.Protocol.TProtocol iprot)
            {
                iprot.ReadStructBegin();
                // The stop marker is the loop's only exit. That is why every Write in this file
                // closes its field list with WriteFieldStop, even when no field comes before it.
                while (true)
                {
                    global::Thrift.Protocol.TField field = iprot.ReadFieldBegin();
                    if (field.Type == global::Thrift.Protocol.TType.Stop) { 
                        break;
                    }
                    switch (field.ID)
                    {
                        default: 
                            // Skip consumes the whole value of the announced type, nested structs
                            // and lists included, so the next ReadFieldBegin starts on a field
                            // header rather than inside unread data.
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    // Runs for skipped fields as well, so every ReadFieldBegin is matched by
                    // exactly one ReadFieldEnd whatever the switch did.
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ApplyPackTrackCalibration_args");
                oprot.WriteStructBegin(struc);
                // This is the struct's entire content; without it the reader's loop would have
                // nothing to stop on.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                // Prints an empty pair of parentheses, since there are no fields to list.
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ApplyPackTrackCalibration_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of ApplyPackTrackCalibration: a bool in field 0. A bool cannot be null, so a
        /// result with no field 0 and a result carrying false both leave Success false;
        /// __isset.success is the only way to tell the two apart.
        /// </summary>
        [System.Serializable]
        public class ApplyPackTrackCalibration_result : global::Thrift.Protocol.TBase
        {

            private bool _success;
            /// <summary>
            /// Public and writable. Clearing a flag keeps its field off the wire even when a value
            /// is stored; raising one by hand without assigning a value sends the type's default.
            /// </summary>
            public Isset __isset;
            /// <summary>
            /// The nested struct carries Serializable too, because runtime serialization of this
            /// class also serializes the __isset field and rejects a field whose type lacks the
            /// attribute.
            /// </summary>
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
                    // The flag goes up on every assignment, including an assignment of false.
                    // Writing _success directly would bypass it, and Write would then leave the
                    // value out.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public ApplyPackTrackCalibration_result()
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
                            // Field 0 is taken only when its type is Bool. A field 0 of any other
                            // type is skipped, not converted, and Success stays false with its
                            // flag clear.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ApplyPackTrackCalibration_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // For a value type the flag alone decides: an explicit false is written, while a
                // result that was never assigned produces no field 0 at all.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ApplyPackTrackCalibration_result(");
                __sb.Append("Success: ");
                // Prints False both for a received false and for a result that never arrived,
                // because the flag is not part of the text.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Argument struct for GetLastPackTrackCalibrationInfo. It has no parameters, yet it still
        /// frames the call's arguments with a struct begin, a stop marker and a struct end.
        /// </summary>
        [System.Serializable]
        public class GetLastPackTrackCalibrationInfo_args : global::Thrift.Protocol.TBase
        {
            public GetLastPackTrackCalibrationInfo_args()
            {
            }

            /// <summary>
            /// Nothing is recognised here; every field is skipped by its type and discarded,
            /// whatever ID it carries.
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
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetLastPackTrackCalibrationInfo_args");
                oprot.WriteStructBegin(struc);
                // Written even with no fields so the receiving loop ends after its first
                // ReadFieldBegin.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetLastPackTrackCalibrationInfo_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetLastPackTrackCalibrationInfo: a PackTrackCalibrationInfo struct as field 0,
        /// or no field 0 at all when Success was never assigned or holds null.
        /// </summary>
        [System.Serializable]
        public class GetLastPackTrackCalibrationInfo_result : global::Thrift.Protocol.TBase
        {

            private PackTrackCalibrationInfo _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public PackTrackCalibrationInfo Success
            {
                get
                {
                    return _success;
                }
                set
                {
                    // Assigning null still raises the flag; that is why Write tests Success for
                    // null on its own instead of trusting the flag.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public GetLastPackTrackCalibrationInfo_result()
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
                            // Only a Struct-typed field 0 is decoded. A field 0 of any other type
                            // is skipped, and Success stays null with its flag clear.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A new instance for each occurrence: if field 0 appears twice,
                                // the second object replaces the first rather than being merged
                                // into it.
                                Success = new PackTrackCalibrationInfo();
                                // The setter has already raised the flag, so if this nested Read
                                // throws, Success holds a partly filled object that still counts
                                // as set.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetLastPackTrackCalibrationInfo_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Field 0 is written only when two conditions hold: the flag is set and the
                // reference is non-null.
                if (this.__isset.success) {
                    // A flagged null writes nothing for field 0, so the receiver sees exactly what
                    // it would see for a result that was never assigned.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetLastPackTrackCalibrationInfo_result(");
                __sb.Append("Success: ");
                // A missing struct prints as "<null>" instead of failing on the ToString call.
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for GetLastPackTrackCalibrationInfoSlave: one string, NetAddress, sent as
        /// field 1.
        /// </summary>
        [System.Serializable]
        public class GetLastPackTrackCalibrationInfoSlave_args : global::Thrift.Protocol.TBase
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
                    // Raised even when the assigned value is null; Write makes up for that by also
                    // requiring a non-null string.
                    __isset.netAddress = true;
                    this._netAddress = value;
                }
            }

            public GetLastPackTrackCalibrationInfoSlave_args()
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
                            // A field 1 whose type is not String is skipped, leaving NetAddress
                            // null and its flag clear.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetLastPackTrackCalibrationInfoSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Strings need both tests: the flag records that an assignment happened, and the
                // null test keeps WriteString from being handed null after an explicit null
                // assignment.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetLastPackTrackCalibrationInfoSlave_args(");
                __sb.Append("NetAddress: ");
                // A null NetAddress appends nothing, so the text comes out as "NetAddress: )".
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetLastPackTrackCalibrationInfoSlave. It carries the same
        /// PackTrackCalibrationInfo type under the same field 0 rules as the result without the
        /// Slave suffix; only the name passed to TStruct differs.
        /// </summary>
        [System.Serializable]
        public class GetLastPackTrackCalibrationInfoSlave_result : global::Thrift.Protocol.TBase
        {

            private PackTrackCalibrationInfo _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public PackTrackCalibrationInfo Success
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

            public GetLastPackTrackCalibrationInfoSlave_result()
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
                            // A field 0 of any type but Struct goes to Skip, and Success remains
                            // null.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // Each occurrence builds a fresh object, so a repeated field 0
                                // overwrites the earlier one.
                                Success = new PackTrackCalibrationInfo();
                                // If this nested Read fails, Success is already assigned and
                                // flagged, holding whatever was read so far.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetLastPackTrackCalibrationInfoSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null produces a result struct that holds only the stop marker.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetLastPackTrackCalibrationInfoSlave_result(");
                __sb.Append("Success: ");
                // Prints "<null>" when nothing was received or a null was assigned.
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for PixelToPlaneCoordinates: Plane as an enum coded in an I32 (field 1), then
        /// X and Y as I32 values (fields 2 and 3).
        /// </summary>
        [System.Serializable]
        public class PixelToPlaneCoordinates_args : global::Thrift.Protocol.TBase
        {

            private PackTrackPlane _plane;
            private int _x;
            private int _y;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool plane;
                public bool x;
                public bool y;
            }

            public PackTrackPlane Plane
            {
                get
                {
                    return _plane;
                }
                set
                {
                    // Plane is a value type and cannot be null, so this flag is the only record of
                    // whether a plane was chosen or Plane simply holds the enum's zero.
                    __isset.plane = true;
                    this._plane = value;
                }
            }

            public int X
            {
                get
                {
                    return _x;
                }
                set
                {
                    __isset.x = true;
                    this._x = value;
                }
            }

            public int Y
            {
                get
                {
                    return _y;
                }
                set
                {
                    __isset.y = true;
                    this._y = value;
                }
            }

            public PixelToPlaneCoordinates_args()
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
                            // Enums travel as I32 and must arrive with that type; any other type
                            // for field 1 is skipped.
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                // The cast validates nothing: a number that matches no declared
                                // PackTrackPlane member is stored as that number and passed on.
                                Plane = (PackTrackPlane)iprot.ReadI32();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                // X and Y arrive independently. A stream that carries only field 2
                                // leaves Y at 0 with its flag clear, so an omitted Y and Y = 0
                                // look the same unless the flag is checked.
                                X = iprot.ReadI32();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 3:
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                Y = iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("PixelToPlaneCoordinates_args");
                oprot.WriteStructBegin(struc);
                // One TField instance serves all three fields. Each block overwrites Name, Type
                // and ID before WriteFieldBegin; dropping any of those assignments would send the
                // previous field's header values.
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Value types have no null to test, so only the flag decides: an explicitly set 0
                // is written, an unassigned one is left out.
                if (__isset.plane) {
                    field.Name = "plane";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    // Sent as the enum's underlying int, the counterpart of the cast in Read.
                    oprot.WriteI32((int)Plane);
                    oprot.WriteFieldEnd();
                }
                // Fields go out in ascending ID order; Read does not rely on that order, because
                // it dispatches on each ID as it arrives.
                if (__isset.x) {
                    field.Name = "x";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32(X);
                    oprot.WriteFieldEnd();
                }
                if (__isset.y) {
                    field.Name = "y";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 3;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32(Y);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("PixelToPlaneCoordinates_args(");
                __sb.Append("Plane: ");
                // Appending the enum prints its member name, or the plain number when the value
                // matches no member.
                __sb.Append(Plane);
                __sb.Append(",X: ");
                // X and Y print as 0 when never set, so this text does not show which fields were
                // actually received.
                __sb.Append(X);
                __sb.Append(",Y: ");
                __sb.Append(Y);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of PixelToPlaneCoordinates: a PixelToPlaneCoordinatesResult struct as field 0.
        /// </summary>
        [System.Serializable]
        public class PixelToPlaneCoordinates_result : global::Thrift.Protocol.TBase
        {

            private PixelToPlaneCoordinatesResult _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public PixelToPlaneCoordinatesResult Success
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

            public PixelToPlaneCoordinates_result()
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
                            // A field 0 of the wrong type is skipped; Success then stays null and
                            // unflagged.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A fresh object per occurrence, so a duplicate field 0 replaces
                                // the earlier value.
                                Success = new PixelToPlaneCoordinatesResult();
                                // The flag is already set here, so an exception from the nested
                                // Read leaves a flagged, partly read result.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("PixelToPlaneCoordinates_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null is left out rather than passed to Write, giving an empty
                    // result struct.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("PixelToPlaneCoordinates_result(");
                __sb.Append("Success: ");
                // Prints "<null>" for a missing struct.
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for RunPpiAutolearn: no parameters, only the struct framing and the stop
        /// marker.
        /// </summary>
        [System.Serializable]
        public class RunPpiAutolearn_args : global::Thrift.Protocol.TBase
        {
            public RunPpiAutolearn_args()
            {
            }

            /// <summary>
            /// Accepts any field list and keeps none of it, so a sender that includes fields is not
            /// rejected.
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
                        default: 
                            // Every field ends up here and is skipped by its declared type.
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("RunPpiAutolearn_args");
                oprot.WriteStructBegin(struc);
                // The only element written between struct begin and end.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("RunPpiAutolearn_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of RunPpiAutolearn: a PpiAutolearnReturn struct as field 0.
        /// </summary>
        [System.Serializable]
        public class RunPpiAutolearn_result : global::Thrift.Protocol.TBase
        {

            private PpiAutolearnReturn _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public PpiAutolearnReturn Success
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

            public RunPpiAutolearn_result()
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
                            // Only the Struct type is accepted for field 0; any other type is
                            // skipped and leaves Success null.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // Replaces any earlier Success instead of reading into it.
                                Success = new PpiAutolearnReturn();
                                // The setter ran first, so a failure inside this Read leaves
                                // Success flagged and partly filled.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("RunPpiAutolearn_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // Keeps a flagged null away from Success.Write; in that case field 0 is simply
                    // not written.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("RunPpiAutolearn_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for StartDPMAutolearn: one StartDPMAutolearnParameters struct in field 1.
        /// </summary>
        [System.Serializable]
        public class StartDPMAutolearn_args : global::Thrift.Protocol.TBase
        {

            private StartDPMAutolearnParameters _parameters;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool parameters;
            }

            public StartDPMAutolearnParameters Parameters
            {
                get
                {
                    return _parameters;
                }
                set
                {
                    // Raised for null assignments too; the null test in Write is what keeps a null
                    // Parameters off the wire.
                    __isset.parameters = true;
                    this._parameters = value;
                }
            }

            public StartDPMAutolearn_args()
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
                            // A field 1 of a non-struct type is skipped and Parameters remains
                            // unset.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // Each field 1 creates a new object, so a repeated field 1
                                // discards the earlier parameters.
                                Parameters = new StartDPMAutolearnParameters();
                                // The flag is already up; if this Read throws, Parameters is a
                                // partly read object that Write would still send.
                                Parameters.Read(iprot);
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartDPMAutolearn_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Sent only when assigned and non-null; otherwise the argument struct carries just
                // the stop marker.
                if (Parameters != null && __isset.parameters) {
                    field.Name = "parameters";
                    field.Type = global::Thrift.Protocol.TType.Struct;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    Parameters.Write(oprot);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartDPMAutolearn_args(");
                __sb.Append("Parameters: ");
                // Prints "<null>" when no parameters are held.
                __sb.Append(Parameters== null ? "<null>" : Parameters.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of StartDPMAutolearn: a StartDPMAutolearnResult struct as field 0.
        /// </summary>
        [System.Serializable]
        public class StartDPMAutolearn_result : global::Thrift.Protocol.TBase
        {

            private StartDPMAutolearnResult _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public StartDPMAutolearnResult Success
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

            public StartDPMAutolearn_result()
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
                            // A field 0 of another type is skipped, leaving Success null.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // One fresh object per field 0; a duplicate overwrites the earlier
                                // one.
                                Success = new StartDPMAutolearnResult();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartDPMAutolearn_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // Needs both the flag and a non-null value before anything is written for
                    // field 0.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartDPMAutolearn_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for GetDPMAutolearnProgress: no parameters.
        /// </summary>
        [System.Serializable]
        public class GetDPMAutolearnProgress_args : global::Thrift.Protocol.TBase
        {
            public GetDPMAutolearnProgress_args()
            {
            }

            /// <summary>
            /// Every field received is skipped and dropped.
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
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetDPMAutolearnProgress_args");
                oprot.WriteStructBegin(struc);
                // Written even though no field precedes it, so the reader's loop can end.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetDPMAutolearnProgress_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetDPMAutolearnProgress: a DPMAutolearnProgress struct as field 0.
        /// </summary>
        [System.Serializable]
        public class GetDPMAutolearnProgress_result : global::Thrift.Protocol.TBase
        {

            private DPMAutolearnProgress _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public DPMAutolearnProgress Success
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

            public GetDPMAutolearnProgress_result()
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
                            // Any type other than Struct for field 0 is skipped.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                Success = new DPMAutolearnProgress();
                                // Success is assigned and flagged before this Read; a failure
                                // leaves a partly filled progress object in place.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetDPMAutolearnProgress_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null is left out rather than written.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetDPMAutolearnProgress_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for GetDPMAutolearnResult: no parameters.
        /// </summary>
        [System.Serializable]
        public class GetDPMAutolearnResult_args : global::Thrift.Protocol.TBase
        {
            public GetDPMAutolearnResult_args()
            {
            }

            /// <summary>
            /// Every field is skipped, so the struct reads cleanly whatever the sender includes.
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
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetDPMAutolearnResult_args");
                oprot.WriteStructBegin(struc);
                // The stop marker alone makes up the field list.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetDPMAutolearnResult_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetDPMAutolearnResult: a DPMAutolearnResult struct as field 0.
        /// </summary>
        [System.Serializable]
        public class GetDPMAutolearnResult_result : global::Thrift.Protocol.TBase
        {

            private DPMAutolearnResult _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public DPMAutolearnResult Success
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

            public GetDPMAutolearnResult_result()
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
                            // Only a Struct-typed field 0 is decoded.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A repeated field 0 yields a new object that replaces the first.
                                Success = new DPMAutolearnResult();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetDPMAutolearnResult_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // Flag and non-null are both required before Success.Write is called.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetDPMAutolearnResult_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for StopDPMAutolearn: no parameters.
        /// </summary>
        [System.Serializable]
        public class StopDPMAutolearn_args : global::Thrift.Protocol.TBase
        {
            public StopDPMAutolearn_args()
            {
            }

            /// <summary>
            /// Every incoming field is skipped.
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
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StopDPMAutolearn_args");
                oprot.WriteStructBegin(struc);
                // Only the stop marker is written.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StopDPMAutolearn_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of StopDPMAutolearn: a bool in field 0. A false and a missing field 0 look the
        /// same through Success; __isset.success separates them.
        /// </summary>
        [System.Serializable]
        public class StopDPMAutolearn_result : global::Thrift.Protocol.TBase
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
                    // Assigning false still raises the flag, so an explicit false is sent.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public StopDPMAutolearn_result()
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
                            // A field 0 of any type but Bool is skipped, and Success stays false
                            // and unflagged.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StopDPMAutolearn_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Gated by the flag only, since a bool has no null.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StopDPMAutolearn_result(");
                __sb.Append("Success: ");
                // Shows False for an unset result too.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for EndDPMAutolearn: one EndDPMAutolearnParameters struct in field 1.
        /// </summary>
        [System.Serializable]
        public class EndDPMAutolearn_args : global::Thrift.Protocol.TBase
        {

            private EndDPMAutolearnParameters _parameters;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool parameters;
            }

            public EndDPMAutolearnParameters Parameters
            {
                get
                {
                    return _parameters;
                }
                set
                {
                    // Raised on a null assignment too; Write also tests for null.
                    __isset.parameters = true;
                    this._parameters = value;
                }
            }

            public EndDPMAutolearn_args()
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
                            // A non-struct field 1 is skipped, leaving Parameters null.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // Each field 1 builds a new object; a duplicate discards the
                                // previous one.
                                Parameters = new EndDPMAutolearnParameters();
                                // If this Read throws, Parameters is already flagged and holds
                                // what was read so far.
                                Parameters.Read(iprot);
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("EndDPMAutolearn_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Without a non-null Parameters the struct carries only the stop marker.
                if (Parameters != null && __isset.parameters) {
                    field.Name = "parameters";
                    field.Type = global::Thrift.Protocol.TType.Struct;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    Parameters.Write(oprot);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("EndDPMAutolearn_args(");
                __sb.Append("Parameters: ");
                // Null renders as "<null>".
                __sb.Append(Parameters== null ? "<null>" : Parameters.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of EndDPMAutolearn: an EndDPMAutolearnResult struct as field 0.
        /// </summary>
        [System.Serializable]
        public class EndDPMAutolearn_result : global::Thrift.Protocol.TBase
        {

            private EndDPMAutolearnResult _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public EndDPMAutolearnResult Success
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

            public EndDPMAutolearn_result()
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
                            // Only Struct is accepted for field 0; anything else is skipped.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A fresh object per occurrence; a repeated field 0 overwrites.
                                Success = new EndDPMAutolearnResult();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("EndDPMAutolearn_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null writes nothing for field 0.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("EndDPMAutolearn_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for GetRamImageBufferFilesCount: no parameters.
        /// </summary>
        [System.Serializable]
        public class GetRamImageBufferFilesCount_args : global::Thrift.Protocol.TBase
        {
            public GetRamImageBufferFilesCount_args()
            {
            }

            /// <summary>
            /// Every field is skipped and dropped.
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
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetRamImageBufferFilesCount_args");
                oprot.WriteStructBegin(struc);
                // The field list holds only the stop marker.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetRamImageBufferFilesCount_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetRamImageBufferFilesCount: an I32 in field 0. An unset result reads as 0,
        /// the same as a real count of zero, so __isset.success is needed to tell them apart.
        /// </summary>
        [System.Serializable]
        public class GetRamImageBufferFilesCount_result : global::Thrift.Protocol.TBase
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
                    // Setting 0 raises the flag, so a true count of zero is sent rather than
                    // omitted.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public GetRamImageBufferFilesCount_result()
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
                            // Field 0 must arrive as I32; an I16 or I64 is skipped, not converted,
                            // and Success stays 0 and unflagged.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetRamImageBufferFilesCount_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // An int has no null, so the flag alone decides.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetRamImageBufferFilesCount_result(");
                __sb.Append("Success: ");
                // Prints 0 whether the count was zero or never received.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for GetRamImageBufferNextFile: no parameters.
        /// </summary>
        [System.Serializable]
        public class GetRamImageBufferNextFile_args : global::Thrift.Protocol.TBase
        {
            public GetRamImageBufferNextFile_args()
            {
            }

            /// <summary>
            /// Skips and drops every field.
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
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetRamImageBufferNextFile_args");
                oprot.WriteStructBegin(struc);
                // Only the stop marker is written.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetRamImageBufferNextFile_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetRamImageBufferNextFile: a RamImageBufferFile struct as field 0, absent when
        /// Success is unset or null.
        /// </summary>
        [System.Serializable]
        public class GetRamImageBufferNextFile_result : global::Thrift.Protocol.TBase
        {

            private RamImageBufferFile _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public RamImageBufferFile Success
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

            public GetRamImageBufferNextFile_result()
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
                            // A field 0 of another type is skipped and Success stays null.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A repeated field 0 replaces the earlier object.
                                Success = new RamImageBufferFile();
                                // Assigned and flagged before its own Read; a failure leaves the
                                // partly read object.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetRamImageBufferNextFile_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null is not written.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetRamImageBufferNextFile_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for GetIlluminatorInfo: no parameters.
        /// </summary>
        [System.Serializable]
        public class GetIlluminatorInfo_args : global::Thrift.Protocol.TBase
        {
            public GetIlluminatorInfo_args()
            {
            }

            /// <summary>
            /// Every field is skipped.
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
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetIlluminatorInfo_args");
                oprot.WriteStructBegin(struc);
                // Only the stop marker is written.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetIlluminatorInfo_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetIlluminatorInfo: an IlluminatorInfo struct as field 0.
        /// </summary>
        [System.Serializable]
        public class GetIlluminatorInfo_result : global::Thrift.Protocol.TBase
        {

            private IlluminatorInfo _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public IlluminatorInfo Success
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

            public GetIlluminatorInfo_result()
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
                            // Only a Struct-typed field 0 is decoded.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A duplicate field 0 is overwritten by a fresh object.
                                Success = new IlluminatorInfo();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetIlluminatorInfo_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // Both the flag and a non-null value are needed to write field 0.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetIlluminatorInfo_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for GetIlluminatorInfoSlave: one string, NetAddress, in field 1.
        /// </summary>
        [System.Serializable]
        public class GetIlluminatorInfoSlave_args : global::Thrift.Protocol.TBase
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
                    // Raised for null too; the null test in Write keeps such a value off the wire.
                    __isset.netAddress = true;
                    this._netAddress = value;
                }
            }

            public GetIlluminatorInfoSlave_args()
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
                            // A field 1 that is not a String is skipped, and NetAddress stays
                            // null.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetIlluminatorInfoSlave_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Written only when assigned and non-null.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetIlluminatorInfoSlave_args(");
                __sb.Append("NetAddress: ");
                // A null NetAddress appends nothing after the label.
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetIlluminatorInfoSlave: the same IlluminatorInfo payload in field 0 as the
        /// result without the Slave suffix.
        /// </summary>
        [System.Serializable]
        public class GetIlluminatorInfoSlave_result : global::Thrift.Protocol.TBase
        {

            private IlluminatorInfo _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public IlluminatorInfo Success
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

            public GetIlluminatorInfoSlave_result()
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
                            // Other types for field 0 are skipped.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // Each occurrence makes a new object; a second field 0 replaces
                                // the first.
                                Success = new IlluminatorInfo();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetIlluminatorInfoSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null leaves field 0 out.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetIlluminatorInfoSlave_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for SetUserIlluminator: one string, IlluminatorPartNumberString, in field 1.
        /// </summary>
        [System.Serializable]
        public class SetUserIlluminator_args : global::Thrift.Protocol.TBase
        {

            private string _illuminatorPartNumberString;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool illuminatorPartNumberString;
            }

            public string IlluminatorPartNumberString
            {
                get
                {
                    return _illuminatorPartNumberString;
                }
                set
                {
                    // Raised even for null; the null test in Write keeps a null string from being
                    // written.
                    __isset.illuminatorPartNumberString = true;
                    this._illuminatorPartNumberString = value;
                }
            }

            public SetUserIlluminator_args()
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
                            // A field 1 of a non-String type is skipped, leaving the property null
                            // and unflagged.
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                IlluminatorPartNumberString = iprot.ReadString();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetUserIlluminator_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // If this string is null or unassigned, the struct goes out with no fields, and
                // the receiver finds IlluminatorPartNumberString null.
                if (IlluminatorPartNumberString != null && __isset.illuminatorPartNumberString) {
                    field.Name = "illuminatorPartNumberString";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(IlluminatorPartNumberString);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetUserIlluminator_args(");
                __sb.Append("IlluminatorPartNumberString: ");
                // A null value appends nothing.
                __sb.Append(IlluminatorPartNumberString);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of SetUserIlluminator: a bool in field 0. False and absent both leave Success
        /// false; only __isset.success separates them.
        /// </summary>
        [System.Serializable]
        public class SetUserIlluminator_result : global::Thrift.Protocol.TBase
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
                    // An explicit false raises the flag and is sent.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public SetUserIlluminator_result()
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
                            // Any type but Bool for field 0 is skipped.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetUserIlluminator_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Only the flag gates a bool.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetUserIlluminator_result(");
                __sb.Append("Success: ");
                // Shows False for an unset result as well.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for SetUserIlluminatorSlave: IlluminatorPartNumberString in field 1 and
        /// NetAddress in field 2, both strings.
        /// </summary>
        [System.Serializable]
        public class SetUserIlluminatorSlave_args : global::Thrift.Protocol.TBase
        {

            private string _illuminatorPartNumberString;
            private string _netAddress;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool illuminatorPartNumberString;
                public bool netAddress;
            }

            public string IlluminatorPartNumberString
            {
                get
                {
                    return _illuminatorPartNumberString;
                }
                set
                {
                    // Each string has its own flag; setting one leaves the other unset.
                    __isset.illuminatorPartNumberString = true;
                    this._illuminatorPartNumberString = value;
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

            public SetUserIlluminatorSlave_args()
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
                            // Fields 1 and 2 are read independently; a stream carrying only one
                            // leaves the other null and unflagged.
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                IlluminatorPartNumberString = iprot.ReadString();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                // A non-String field 2 is skipped and NetAddress stays null.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetUserIlluminatorSlave_args");
                oprot.WriteStructBegin(struc);
                // The TField is reused for both strings; each block sets all three header members
                // before WriteFieldBegin.
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Each string is written only if assigned and non-null, so either can be missing
                // from the stream while the other is present.
                if (IlluminatorPartNumberString != null && __isset.illuminatorPartNumberString) {
                    field.Name = "illuminatorPartNumberString";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(IlluminatorPartNumberString);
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetUserIlluminatorSlave_args(");
                __sb.Append("IlluminatorPartNumberString: ");
                __sb.Append(IlluminatorPartNumberString);
                __sb.Append(",NetAddress: ");
                // Null strings append nothing; with both null the text is
                // "IlluminatorPartNumberString: ,NetAddress: )".
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of SetUserIlluminatorSlave: a bool in field 0, read and written under the same
        /// rules as the result of SetUserIlluminator.
        /// </summary>
        [System.Serializable]
        public class SetUserIlluminatorSlave_result : global::Thrift.Protocol.TBase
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
                    // Assigning false sets the flag, so false is sent.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public SetUserIlluminatorSlave_result()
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
                            // A non-Bool field 0 is skipped.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetUserIlluminatorSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // The flag alone gates the write.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetUserIlluminatorSlave_result(");
                __sb.Append("Success: ");
                // Prints False when unset.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for SetNextImageToBeAcquired: one Image struct, NextImage, in field 1.
        /// </summary>
        [System.Serializable]
        public class SetNextImageToBeAcquired_args : global::Thrift.Protocol.TBase
        {

            private Image _nextImage;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool nextImage;
            }

            public Image NextImage
            {
                get
                {
                    return _nextImage;
                }
                set
                {
                    // Raised on null too; Write tests for null as well.
                    __isset.nextImage = true;
                    this._nextImage = value;
                }
            }

            public SetNextImageToBeAcquired_args()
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
                            // A field 1 that is not a Struct is skipped, leaving NextImage null.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A repeated field 1 discards the earlier image and reads into a
                                // new one.
                                NextImage = new Image();
                                // NextImage is flagged before its own Read; if that throws, a
                                // partly read image remains and would still be written.
                                NextImage.Read(iprot);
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetNextImageToBeAcquired_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Without a non-null NextImage only the stop marker is sent.
                if (NextImage != null && __isset.nextImage) {
                    field.Name = "nextImage";
                    field.Type = global::Thrift.Protocol.TType.Struct;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    NextImage.Write(oprot);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetNextImageToBeAcquired_args(");
                __sb.Append("NextImage: ");
                // Null renders as "<null>".
                __sb.Append(NextImage== null ? "<null>" : NextImage.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of SetNextImageToBeAcquired: a bool in field 0; an absent field and false differ
        /// only in __isset.success.
        /// </summary>
        [System.Serializable]
        public class SetNextImageToBeAcquired_result : global::Thrift.Protocol.TBase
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
                    // Explicit false raises the flag.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public SetNextImageToBeAcquired_result()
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
                            // Only Bool is accepted for field 0.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetNextImageToBeAcquired_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // The flag alone gates the bool.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetNextImageToBeAcquired_result(");
                __sb.Append("Success: ");
                // Prints False when unset.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for GetLqlRecalibrationRoi: no parameters.
        /// </summary>
        [System.Serializable]
        public class GetLqlRecalibrationRoi_args : global::Thrift.Protocol.TBase
        {
            public GetLqlRecalibrationRoi_args()
            {
            }

            /// <summary>
            /// Every field is skipped.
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
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetLqlRecalibrationRoi_args");
                oprot.WriteStructBegin(struc);
                // Only the stop marker is written.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetLqlRecalibrationRoi_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetLqlRecalibrationRoi: a Roi struct as field 0.
        /// </summary>
        [System.Serializable]
        public class GetLqlRecalibrationRoi_result : global::Thrift.Protocol.TBase
        {

            private Roi _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public Roi Success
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

            public GetLqlRecalibrationRoi_result()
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
                            // Only a Struct-typed field 0 is decoded.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A new Roi per occurrence; duplicates overwrite.
                                Success = new Roi();
                                // Flagged before reading; a failure leaves a partly filled Roi.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetLqlRecalibrationRoi_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null is not written.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetLqlRecalibrationRoi_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for GetMinMaxLqlCorrection: no parameters.
        /// </summary>
        [System.Serializable]
        public class GetMinMaxLqlCorrection_args : global::Thrift.Protocol.TBase
        {
            public GetMinMaxLqlCorrection_args()
            {
            }

            /// <summary>
            /// Every field is skipped.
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
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetMinMaxLqlCorrection_args");
                oprot.WriteStructBegin(struc);
                // Only the stop marker is written.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetMinMaxLqlCorrection_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetMinMaxLqlCorrection: a MinMaxLqlCorrection struct as field 0.
        /// </summary>
        [System.Serializable]
        public class GetMinMaxLqlCorrection_result : global::Thrift.Protocol.TBase
        {

            private MinMaxLqlCorrection _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public MinMaxLqlCorrection Success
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

            public GetMinMaxLqlCorrection_result()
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
                            // Any other type for field 0 is skipped.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A duplicate field 0 replaces the earlier object.
                                Success = new MinMaxLqlCorrection();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetMinMaxLqlCorrection_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // Flag and non-null are both required.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetMinMaxLqlCorrection_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for StartLqlRecalibration: IarId as an I32 in field 1.
        /// </summary>
        [System.Serializable]
        public class StartLqlRecalibration_args : global::Thrift.Protocol.TBase
        {

            private int _iarId;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool iarId;
            }

            public int IarId
            {
                get
                {
                    return _iarId;
                }
                set
                {
                    // IarId is an int, so this flag is the only sign that 0 was chosen rather than
                    // left at its default.
                    __isset.iarId = true;
                    this._iarId = value;
                }
            }

            public StartLqlRecalibration_args()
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
                            // A field 1 of another integer width is skipped, not converted; IarId
                            // then stays 0 and unflagged.
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                IarId = iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartLqlRecalibration_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // An unassigned IarId is simply not written, and the receiver sees 0 with a clear
                // flag.
                if (__isset.iarId) {
                    field.Name = "iarId";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32(IarId);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartLqlRecalibration_args(");
                __sb.Append("IarId: ");
                // Prints 0 when unset.
                __sb.Append(IarId);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of StartLqlRecalibration: a bool in field 0; false and absent look alike without
        /// __isset.success.
        /// </summary>
        [System.Serializable]
        public class StartLqlRecalibration_result : global::Thrift.Protocol.TBase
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
                    // Explicit false raises the flag.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public StartLqlRecalibration_result()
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
                            // Only Bool is accepted.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartLqlRecalibration_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // The flag alone gates the write.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartLqlRecalibration_result(");
                __sb.Append("Success: ");
                // Prints False when unset.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for GetLqlRecalibrationResult: ScalingFactor as an I16 in field 1, so it holds
        /// -32768 to 32767.
        /// </summary>
        [System.Serializable]
        public class GetLqlRecalibrationResult_args : global::Thrift.Protocol.TBase
        {

            private short _scalingFactor;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool scalingFactor;
            }

            public short ScalingFactor
            {
                get
                {
                    return _scalingFactor;
                }
                set
                {
                    // ScalingFactor is a short; an int reaches it only through an explicit cast,
                    // and an int variable holding 40000 becomes -25536 in an unchecked context.
                    __isset.scalingFactor = true;
                    this._scalingFactor = value;
                }
            }

            public GetLqlRecalibrationResult_args()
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
                            // Field 1 must arrive as I16. A sender that writes the value as I32
                            // has it skipped, leaving ScalingFactor 0 and unflagged.
                            if (field.Type == global::Thrift.Protocol.TType.I16) {
                                ScalingFactor = iprot.ReadI16();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetLqlRecalibrationResult_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // An unset ScalingFactor is not written; the receiver then sees 0.
                if (__isset.scalingFactor) {
                    field.Name = "scalingFactor";
                    field.Type = global::Thrift.Protocol.TType.I16;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI16(ScalingFactor);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetLqlRecalibrationResult_args(");
                __sb.Append("ScalingFactor: ");
                // Prints 0 whether set to 0 or never set.
                __sb.Append(ScalingFactor);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetLqlRecalibrationResult: a LqlRecalibrationResult struct as field 0.
        /// </summary>
        [System.Serializable]
        public class GetLqlRecalibrationResult_result : global::Thrift.Protocol.TBase
        {

            private LqlRecalibrationResult _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public LqlRecalibrationResult Success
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

            public GetLqlRecalibrationResult_result()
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
                            // A non-struct field 0 is skipped.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A fresh object per occurrence; a second field 0 replaces the
                                // first.
                                Success = new LqlRecalibrationResult();
                                // Flagged before its own Read; a failure leaves the partly read
                                // result.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetLqlRecalibrationResult_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null is not written.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetLqlRecalibrationResult_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for StopLqlRecalibration: no parameters.
        /// </summary>
        [System.Serializable]
        public class StopLqlRecalibration_args : global::Thrift.Protocol.TBase
        {
            public StopLqlRecalibration_args()
            {
            }

            /// <summary>
            /// Every field is skipped.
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
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StopLqlRecalibration_args");
                oprot.WriteStructBegin(struc);
                // Only the stop marker is written.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StopLqlRecalibration_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of StopLqlRecalibration: a bool in field 0; false and absent differ only in
        /// __isset.success.
        /// </summary>
        [System.Serializable]
        public class StopLqlRecalibration_result : global::Thrift.Protocol.TBase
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
                    // Explicit false raises the flag.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public StopLqlRecalibration_result()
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
                            // Only Bool is accepted for field 0.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StopLqlRecalibration_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // The flag alone gates the bool.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StopLqlRecalibration_result(");
                __sb.Append("Success: ");
                // Prints False when unset.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for SetTemporaryLqlCorrection: MilliVolt as an I32 in field 1. Any int can be
        /// carried; no range is checked in this struct.
        /// </summary>
        [System.Serializable]
        public class SetTemporaryLqlCorrection_args : global::Thrift.Protocol.TBase
        {

            private int _milliVolt;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool milliVolt;
            }

            public int MilliVolt
            {
                get
                {
                    return _milliVolt;
                }
                set
                {
                    // This flag is the only way to tell an explicit 0 from an unassigned
                    // MilliVolt.
                    __isset.milliVolt = true;
                    this._milliVolt = value;
                }
            }

            public SetTemporaryLqlCorrection_args()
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
                            // Another type for field 1 is skipped; MilliVolt stays 0 and
                            // unflagged.
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                MilliVolt = iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetTemporaryLqlCorrection_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Unassigned means not written; the receiver then sees MilliVolt 0 with its flag
                // clear.
                if (__isset.milliVolt) {
                    field.Name = "milliVolt";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32(MilliVolt);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetTemporaryLqlCorrection_args(");
                __sb.Append("MilliVolt: ");
                // Prints 0 whether set or not.
                __sb.Append(MilliVolt);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of SetTemporaryLqlCorrection: a bool in field 0.
        /// </summary>
        [System.Serializable]
        public class SetTemporaryLqlCorrection_result : global::Thrift.Protocol.TBase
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
                    // Explicit false raises the flag and is sent.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public SetTemporaryLqlCorrection_result()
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
                            // Only a Bool field 0 is read.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetTemporaryLqlCorrection_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // The flag alone gates the bool.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetTemporaryLqlCorrection_result(");
                __sb.Append("Success: ");
                // Prints False when unset.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for IsPermanentLqlCorrectionTablePresent: no parameters.
        /// </summary>
        [System.Serializable]
        public class IsPermanentLqlCorrectionTablePresent_args : global::Thrift.Protocol.TBase
        {
            public IsPermanentLqlCorrectionTablePresent_args()
            {
            }

            /// <summary>
            /// Every field is skipped.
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
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("IsPermanentLqlCorrectionTablePresent_args");
                oprot.WriteStructBegin(struc);
                // Only the stop marker is written.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsPermanentLqlCorrectionTablePresent_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of IsPermanentLqlCorrectionTablePresent: a bool in field 0. Here false is itself
        /// an answer, so a receiver that must tell "not present" from "no answer" has to read
        /// __isset.success.
        /// </summary>
        [System.Serializable]
        public class IsPermanentLqlCorrectionTablePresent_result : global::Thrift.Protocol.TBase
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
                    // Assigning false raises the flag, so a "not present" answer is sent rather
                    // than dropped.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public IsPermanentLqlCorrectionTablePresent_result()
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
                            // A field 0 of another type is skipped, which leaves Success false and
                            // indistinguishable from "not present" unless the flag is checked.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("IsPermanentLqlCorrectionTablePresent_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Only the flag gates the write.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("IsPermanentLqlCorrectionTablePresent_result(");
                __sb.Append("Success: ");
                // Prints False both for "not present" and for no answer.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for ClearPermanentLqlCorrectionTable: no parameters.
        /// </summary>
        [System.Serializable]
        public class ClearPermanentLqlCorrectionTable_args : global::Thrift.Protocol.TBase
        {
            public ClearPermanentLqlCorrectionTable_args()
            {
            }

            /// <summary>
            /// Every field is skipped.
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
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ClearPermanentLqlCorrectionTable_args");
                oprot.WriteStructBegin(struc);
                // Only the stop marker is written.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ClearPermanentLqlCorrectionTable_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of ClearPermanentLqlCorrectionTable: a bool in field 0; false and absent differ
        /// only in __isset.success.
        /// </summary>
        [System.Serializable]
        public class ClearPermanentLqlCorrectionTable_result : global::Thrift.Protocol.TBase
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
                    // Explicit false raises the flag.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public ClearPermanentLqlCorrectionTable_result()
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
                            // Only Bool is accepted for field 0.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ClearPermanentLqlCorrectionTable_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // The flag alone gates the write.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("ClearPermanentLqlCorrectionTable_result(");
                __sb.Append("Success: ");
                // Prints False when unset.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for SaveTemporaryLqlCorrectionTable: no parameters.
        /// </summary>
        [System.Serializable]
        public class SaveTemporaryLqlCorrectionTable_args : global::Thrift.Protocol.TBase
        {
            public SaveTemporaryLqlCorrectionTable_args()
            {
            }

            /// <summary>
            /// Every field is skipped.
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
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SaveTemporaryLqlCorrectionTable_args");
                oprot.WriteStructBegin(struc);
                // Only the stop marker is written.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SaveTemporaryLqlCorrectionTable_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of SaveTemporaryLqlCorrectionTable: a bool in field 0; false and absent differ
        /// only in __isset.success.
        /// </summary>
        [System.Serializable]
        public class SaveTemporaryLqlCorrectionTable_result : global::Thrift.Protocol.TBase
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
                    // Explicit false raises the flag.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public SaveTemporaryLqlCorrectionTable_result()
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
                            // Only Bool is accepted.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SaveTemporaryLqlCorrectionTable_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // The flag alone gates the write.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SaveTemporaryLqlCorrectionTable_result(");
                __sb.Append("Success: ");
                // Prints False when unset.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for CancelTemporaryLqlCorrectionTable: no parameters.
        /// </summary>
        [System.Serializable]
        public class CancelTemporaryLqlCorrectionTable_args : global::Thrift.Protocol.TBase
        {
            public CancelTemporaryLqlCorrectionTable_args()
            {
            }

            /// <summary>
            /// Every field is skipped.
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
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("CancelTemporaryLqlCorrectionTable_args");
                oprot.WriteStructBegin(struc);
                // Only the stop marker is written.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("CancelTemporaryLqlCorrectionTable_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of CancelTemporaryLqlCorrectionTable: a bool in field 0; false and absent differ
        /// only in __isset.success.
        /// </summary>
        [System.Serializable]
        public class CancelTemporaryLqlCorrectionTable_result : global::Thrift.Protocol.TBase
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
                    // Explicit false raises the flag.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public CancelTemporaryLqlCorrectionTable_result()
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
                            // Only Bool is accepted.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("CancelTemporaryLqlCorrectionTable_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // The flag alone gates the write.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("CancelTemporaryLqlCorrectionTable_result(");
                __sb.Append("Success: ");
                // Prints False when unset.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for GetResult: a ResultRequest struct in field 1.
        /// </summary>
        [System.Serializable]
        public class GetResult_args : global::Thrift.Protocol.TBase
        {

            private ResultRequest _resultRequest;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool resultRequest;
            }

            public ResultRequest ResultRequest
            {
                get
                {
                    return _resultRequest;
                }
                set
                {
                    // Raised on null too; the null test in Write covers that case.
                    __isset.resultRequest = true;
                    this._resultRequest = value;
                }
            }

            public GetResult_args()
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
                            // A field 1 that is not a Struct is skipped and ResultRequest stays
                            // null.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // The property has the same name as its type; C# resolves the
                                // left-hand ResultRequest to the property and new ResultRequest()
                                // to the type.
                                ResultRequest = new ResultRequest();
                                // Flagged before reading; an exception here leaves a partly read
                                // request.
                                ResultRequest.Read(iprot);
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetResult_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Without a non-null ResultRequest the struct carries only the stop marker.
                if (ResultRequest != null && __isset.resultRequest) {
                    field.Name = "resultRequest";
                    field.Type = global::Thrift.Protocol.TType.Struct;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    ResultRequest.Write(oprot);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetResult_args(");
                __sb.Append("ResultRequest: ");
                // Null renders as "<null>".
                __sb.Append(ResultRequest== null ? "<null>" : ResultRequest.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetResult: a ResultResponse struct as field 0.
        /// </summary>
        [System.Serializable]
        public class GetResult_result : global::Thrift.Protocol.TBase
        {

            private ResultResponse _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ResultResponse Success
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

            public GetResult_result()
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
                            // Other types for field 0 are skipped.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A fresh object per occurrence; duplicates overwrite.
                                Success = new ResultResponse();
                                // Flagged before its own Read completes.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetResult_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null is not written.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetResult_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for AcquireImage: AttIndex as I32 in field 1, ScalingFactor and FocusLine as
        /// I16 in fields 2 and 3. Worked example: after AttIndex = 2 and FocusLine = 10, Write
        /// sends fields 1 and 3 only, and the receiver finds ScalingFactor 0 with its flag clear.
        /// </summary>
        [System.Serializable]
        public class AcquireImage_args : global::Thrift.Protocol.TBase
        {

            private int _attIndex;
            private short _scalingFactor;
            private short _focusLine;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool attIndex;
                public bool scalingFactor;
                public bool focusLine;
            }

            public int AttIndex
            {
                get
                {
                    return _attIndex;
                }
                set
                {
                    // Each of the three properties has its own flag, so any subset of them can be
                    // sent.
                    __isset.attIndex = true;
                    this._attIndex = value;
                }
            }

            public short ScalingFactor
            {
                get
                {
                    return _scalingFactor;
                }
                set
                {
                    // A short property; assigning an int needs an explicit cast, and in an
                    // unchecked context 40000 becomes -25536.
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

            public AcquireImage_args()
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
                            // Field widths must match exactly: an I32 arriving as field 2 or 3, or
                            // an I16 as field 1, is skipped rather than converted.
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                AttIndex = iprot.ReadI32();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            // ScalingFactor and FocusLine are read as I16, range -32768 to 32767.
                            if (field.Type == global::Thrift.Protocol.TType.I16) {
                                ScalingFactor = iprot.ReadI16();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 3:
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
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("AcquireImage_args");
                oprot.WriteStructBegin(struc);
                // One TField is reused for all three fields; each block resets Name, Type and ID,
                // including the switch from I32 to I16 between fields 1 and 2.
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Value types are gated by their flags only; an explicit 0 is written, an
                // unassigned value is not.
                if (__isset.attIndex) {
                    field.Name = "attIndex";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32(AttIndex);
                    oprot.WriteFieldEnd();
                }
                if (__isset.scalingFactor) {
                    field.Name = "scalingFactor";
                    field.Type = global::Thrift.Protocol.TType.I16;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI16(ScalingFactor);
                    oprot.WriteFieldEnd();
                }
                if (__isset.focusLine) {
                    field.Name = "focusLine";
                    field.Type = global::Thrift.Protocol.TType.I16;
                    field.ID = 3;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI16(FocusLine);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("AcquireImage_args(");
                __sb.Append("AttIndex: ");
                // All three print as 0 when unset.
                __sb.Append(AttIndex);
                __sb.Append(",ScalingFactor: ");
                __sb.Append(ScalingFactor);
                __sb.Append(",FocusLine: ");
                __sb.Append(FocusLine);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of AcquireImage: an AcquireImageResult struct as field 0.
        /// </summary>
        [System.Serializable]
        public class AcquireImage_result : global::Thrift.Protocol.TBase
        {

            private AcquireImageResult _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public AcquireImageResult Success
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

            public AcquireImage_result()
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
                            // A non-struct field 0 is skipped.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A duplicate field 0 replaces the earlier object.
                                Success = new AcquireImageResult();
                                // Flagged before this Read; a failure leaves a partly read result.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("AcquireImage_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null is not written.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("AcquireImage_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for SetExtraImage: one Image struct in field 1.
        /// </summary>
        [System.Serializable]
        public class SetExtraImage_args : global::Thrift.Protocol.TBase
        {

            private Image _image;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool image;
            }

            public Image Image
            {
                get
                {
                    return _image;
                }
                set
                {
                    // Raised on null too.
                    __isset.image = true;
                    this._image = value;
                }
            }

            public SetExtraImage_args()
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
                            // A non-struct field 1 is skipped, leaving Image null.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // The property shares its type's name; new Image() names the type,
                                // the assignment target is the property.
                                Image = new Image();
                                // Flagged before reading completes.
                                Image.Read(iprot);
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetExtraImage_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Image is sent only when assigned and non-null.
                if (Image != null && __isset.image) {
                    field.Name = "image";
                    field.Type = global::Thrift.Protocol.TType.Struct;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    Image.Write(oprot);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetExtraImage_args(");
                __sb.Append("Image: ");
                // Null renders as "<null>".
                __sb.Append(Image== null ? "<null>" : Image.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of SetExtraImage: a bool in field 0; false and absent differ only in
        /// __isset.success.
        /// </summary>
        [System.Serializable]
        public class SetExtraImage_result : global::Thrift.Protocol.TBase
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
                    // Explicit false raises the flag.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public SetExtraImage_result()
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
                            // Only Bool is accepted.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetExtraImage_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // The flag alone gates the write.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetExtraImage_result(");
                __sb.Append("Success: ");
                // Prints False when unset.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for GetExtraImage: ScalingFactor as an I16 in field 1.
        /// </summary>
        [System.Serializable]
        public class GetExtraImage_args : global::Thrift.Protocol.TBase
        {

            private short _scalingFactor;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool scalingFactor;
            }

            public short ScalingFactor
            {
                get
                {
                    return _scalingFactor;
                }
                set
                {
                    // Only this flag separates an explicit 0 from an unassigned ScalingFactor.
                    __isset.scalingFactor = true;
                    this._scalingFactor = value;
                }
            }

            public GetExtraImage_args()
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
                            // Must arrive as I16; an I32 for field 1 is skipped.
                            if (field.Type == global::Thrift.Protocol.TType.I16) {
                                ScalingFactor = iprot.ReadI16();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetExtraImage_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Unassigned means not written.
                if (__isset.scalingFactor) {
                    field.Name = "scalingFactor";
                    field.Type = global::Thrift.Protocol.TType.I16;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI16(ScalingFactor);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetExtraImage_args(");
                __sb.Append("ScalingFactor: ");
                // Prints 0 when unset.
                __sb.Append(ScalingFactor);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetExtraImage: a GetExtraImageResult struct as field 0.
        /// </summary>
        [System.Serializable]
        public class GetExtraImage_result : global::Thrift.Protocol.TBase
        {

            private GetExtraImageResult _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public GetExtraImageResult Success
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

            public GetExtraImage_result()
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
                            // Other types for field 0 are skipped.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A fresh object per occurrence.
                                Success = new GetExtraImageResult();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetExtraImage_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null is not written.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetExtraImage_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for GetResultOnExtraImage: a ResultRequest struct in field 1, AttIndex and
        /// DecodingTimeout as I32 in fields 2 and 3. The struct is tested for null before writing;
        /// the two ints only for their flags.
        /// </summary>
        [System.Serializable]
        public class GetResultOnExtraImage_args : global::Thrift.Protocol.TBase
        {

            private ResultRequest _resultRequest;
            private int _attIndex;
            private int _decodingTimeout;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool resultRequest;
                public bool attIndex;
                public bool decodingTimeout;
            }

            public ResultRequest ResultRequest
            {
                get
                {
                    return _resultRequest;
                }
                set
                {
                    // Setting null still raises the flag; Write leaves the field out anyway.
                    __isset.resultRequest = true;
                    this._resultRequest = value;
                }
            }

            public int AttIndex
            {
                get
                {
                    return _attIndex;
                }
                set
                {
                    __isset.attIndex = true;
                    this._attIndex = value;
                }
            }

            public int DecodingTimeout
            {
                get
                {
                    return _decodingTimeout;
                }
                set
                {
                    // DecodingTimeout is a plain int with no unit or range enforced here; an
                    // unassigned value is omitted and reads as 0 on the other side.
                    __isset.decodingTimeout = true;
                    this._decodingTimeout = value;
                }
            }

            public GetResultOnExtraImage_args()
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
                            // A non-struct field 1 is skipped, leaving ResultRequest null.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // Property and type share a name here as well.
                                ResultRequest = new ResultRequest();
                                ResultRequest.Read(iprot);
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            // Fields 2 and 3 must be I32; other widths are skipped.
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                AttIndex = iprot.ReadI32();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 3:
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                DecodingTimeout = iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetResultOnExtraImage_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Field 1 can be missing while fields 2 and 3 are present, when ResultRequest is
                // null but the ints were assigned.
                if (ResultRequest != null && __isset.resultRequest) {
                    field.Name = "resultRequest";
                    field.Type = global::Thrift.Protocol.TType.Struct;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    ResultRequest.Write(oprot);
                    oprot.WriteFieldEnd();
                }
                // Ints are gated by their flags alone.
                if (__isset.attIndex) {
                    field.Name = "attIndex";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32(AttIndex);
                    oprot.WriteFieldEnd();
                }
                if (__isset.decodingTimeout) {
                    field.Name = "decodingTimeout";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 3;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32(DecodingTimeout);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetResultOnExtraImage_args(");
                __sb.Append("ResultRequest: ");
                // A null request prints as "<null>"; the ints print 0 when unset.
                __sb.Append(ResultRequest== null ? "<null>" : ResultRequest.ToString());
                __sb.Append(",AttIndex: ");
                __sb.Append(AttIndex);
                __sb.Append(",DecodingTimeout: ");
                __sb.Append(DecodingTimeout);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetResultOnExtraImage: a ResultResponse struct as field 0, the same payload
        /// type as the result of GetResult.
        /// </summary>
        [System.Serializable]
        public class GetResultOnExtraImage_result : global::Thrift.Protocol.TBase
        {

            private ResultResponse _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public ResultResponse Success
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

            public GetResultOnExtraImage_result()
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
                            // A non-struct field 0 is skipped.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A duplicate field 0 replaces the earlier object.
                                Success = new ResultResponse();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetResultOnExtraImage_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null is not written.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetResultOnExtraImage_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for GetExtraImageLine: FocusLine as an I16 in field 1.
        /// </summary>
        [System.Serializable]
        public class GetExtraImageLine_args : global::Thrift.Protocol.TBase
        {

            private short _focusLine;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool focusLine;
            }

            public short FocusLine
            {
                get
                {
                    return _focusLine;
                }
                set
                {
                    // An explicit 0 and an unassigned FocusLine are told apart only by this flag.
                    __isset.focusLine = true;
                    this._focusLine = value;
                }
            }

            public GetExtraImageLine_args()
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
                            // Must arrive as I16; any other type is skipped.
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
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetExtraImageLine_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Unassigned means not written.
                if (__isset.focusLine) {
                    field.Name = "focusLine";
                    field.Type = global::Thrift.Protocol.TType.I16;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI16(FocusLine);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetExtraImageLine_args(");
                __sb.Append("FocusLine: ");
                // Prints 0 when unset.
                __sb.Append(FocusLine);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetExtraImageLine: raw bytes in field 0. Binary data uses the String type
        /// code, which is why Read checks for String and Write declares it.
        /// </summary>
        [System.Serializable]
        public class GetExtraImageLine_result : global::Thrift.Protocol.TBase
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
                    // Stores the reference to the given array.
                    this._success = value;
                }
            }

            public GetExtraImageLine_result()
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
                            // A String-typed field 0 is taken as binary; ReadBinary returns the
                            // bytes with no text decoding.
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                // A repeated field 0 replaces the array.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetExtraImageLine_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null array writes no field 0.
                    if (Success != null) {
                        field.Name = "Success";
                        field.Type = global::Thrift.Protocol.TType.String;
                        field.ID = 0;
                        oprot.WriteFieldBegin(field);
                        // WriteBinary pairs with the ReadBinary call in Read.
                        oprot.WriteBinary(Success);
                        oprot.WriteFieldEnd();
                    }
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetExtraImageLine_result(");
                __sb.Append("Success: ");
                // Append(object) on a byte array prints the array's type name, not its contents; a
                // null array appends nothing.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for StartPhotometryAutolearn: IarId and MaxExposureTime, both I32, in fields 1
        /// and 2.
        /// </summary>
        [System.Serializable]
        public class StartPhotometryAutolearn_args : global::Thrift.Protocol.TBase
        {

            private int _iarId;
            private int _maxExposureTime;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool iarId;
                public bool maxExposureTime;
            }

            public int IarId
            {
                get
                {
                    return _iarId;
                }
                set
                {
                    // Each int has its own flag; an assigned 0 is sent, an unassigned one is not.
                    __isset.iarId = true;
                    this._iarId = value;
                }
            }

            public int MaxExposureTime
            {
                get
                {
                    return _maxExposureTime;
                }
                set
                {
                    __isset.maxExposureTime = true;
                    this._maxExposureTime = value;
                }
            }

            public StartPhotometryAutolearn_args()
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
                                IarId = iprot.ReadI32();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            // Field 2 is read independently of field 1; either can be missing and
                            // then reads as 0 with a clear flag.
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                MaxExposureTime = iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartPhotometryAutolearn_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Both fields are gated only by their flags.
                if (__isset.iarId) {
                    field.Name = "iarId";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32(IarId);
                    oprot.WriteFieldEnd();
                }
                // MaxExposureTime carries no unit or bound in this struct; the value is sent as
                // given.
                if (__isset.maxExposureTime) {
                    field.Name = "maxExposureTime";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32(MaxExposureTime);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartPhotometryAutolearn_args(");
                __sb.Append("IarId: ");
                __sb.Append(IarId);
                __sb.Append(",MaxExposureTime: ");
                // Both print 0 when unset.
                __sb.Append(MaxExposureTime);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of StartPhotometryAutolearn: a ReturnType enum coded as I32 in field 0. An unset
        /// result reads as ReturnType's zero value.
        /// </summary>
        [System.Serializable]
        public class StartPhotometryAutolearn_result : global::Thrift.Protocol.TBase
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
                    // Assigning the zero value still raises the flag, so it is sent.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public StartPhotometryAutolearn_result()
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
                            // Field 0 must be I32; other types are skipped.
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                // The cast validates nothing; an int that matches no ReturnType
                                // member is kept as that number.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartPhotometryAutolearn_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Gated by the flag alone, like any value type.
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    // Sent as the enum's underlying int.
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartPhotometryAutolearn_result(");
                __sb.Append("Success: ");
                // Prints the member name, or the number when no member matches.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for GetNextPhotometryAutolearnPartialResult: ScalingFactor and FocusLine as
        /// I16 in fields 1 and 2.
        /// </summary>
        [System.Serializable]
        public class GetNextPhotometryAutolearnPartialResult_args : global::Thrift.Protocol.TBase
        {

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
                    // Each short has its own flag; setting one does not mark the other.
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

            public GetNextPhotometryAutolearnPartialResult_args()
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
                            // Both fields must arrive as I16; other widths are skipped, not
                            // narrowed.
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
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetNextPhotometryAutolearnPartialResult_args");
                oprot.WriteStructBegin(struc);
                // The TField is reused for both shorts; each block resets its header members.
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Only the flags decide what is written.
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
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetNextPhotometryAutolearnPartialResult_args(");
                __sb.Append("ScalingFactor: ");
                __sb.Append(ScalingFactor);
                __sb.Append(",FocusLine: ");
                // Both print 0 when unset.
                __sb.Append(FocusLine);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetNextPhotometryAutolearnPartialResult: an IARAutolearnPartialResult struct
        /// in field 0. The same payload type serves GetNextFocusAutolearnPartialResult.
        /// </summary>
        [System.Serializable]
        public class GetNextPhotometryAutolearnPartialResult_result : global::Thrift.Protocol.TBase
        {

            private IARAutolearnPartialResult _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public IARAutolearnPartialResult Success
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

            public GetNextPhotometryAutolearnPartialResult_result()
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
                            // A non-struct field 0 is skipped.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A fresh object per occurrence; duplicates overwrite.
                                Success = new IARAutolearnPartialResult();
                                // Flagged before reading finishes.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetNextPhotometryAutolearnPartialResult_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null is not written.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetNextPhotometryAutolearnPartialResult_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for StopPhotometryAutolearn: no parameters.
        /// </summary>
        [System.Serializable]
        public class StopPhotometryAutolearn_args : global::Thrift.Protocol.TBase
        {
            public StopPhotometryAutolearn_args()
            {
            }

            /// <summary>
            /// Every field is skipped.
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
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StopPhotometryAutolearn_args");
                oprot.WriteStructBegin(struc);
                // Only the stop marker is written.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StopPhotometryAutolearn_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of StopPhotometryAutolearn: a ReturnType coded as I32 in field 0; an unset result
        /// reads as the enum's zero value.
        /// </summary>
        [System.Serializable]
        public class StopPhotometryAutolearn_result : global::Thrift.Protocol.TBase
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
                    // The zero value still raises the flag when assigned.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public StopPhotometryAutolearn_result()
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
                            // Only I32 is accepted for field 0.
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                // Numbers outside the declared members pass through the cast
                                // unchanged.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StopPhotometryAutolearn_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Gated by the flag alone.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StopPhotometryAutolearn_result(");
                __sb.Append("Success: ");
                // Prints the member name or the bare number.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for GetPhotometryAutolearnResult: ScalingFactor and FocusLine as I16 in fields
        /// 1 and 2, the same layout as the arguments of GetNextPhotometryAutolearnPartialResult.
        /// </summary>
        [System.Serializable]
        public class GetPhotometryAutolearnResult_args : global::Thrift.Protocol.TBase
        {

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
                    // Each short has a separate flag.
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

            public GetPhotometryAutolearnResult_args()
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
                            // I16 only; other types are skipped.
                            if (field.Type == global::Thrift.Protocol.TType.I16) {
                                ScalingFactor = iprot.ReadI16();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            // Field 2 is independent of field 1; a missing FocusLine reads as 0.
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
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetPhotometryAutolearnResult_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Only the flags decide what is written.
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
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetPhotometryAutolearnResult_args(");
                __sb.Append("ScalingFactor: ");
                __sb.Append(ScalingFactor);
                __sb.Append(",FocusLine: ");
                // Both print 0 when unset.
                __sb.Append(FocusLine);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetPhotometryAutolearnResult: a PhotometryAutolearnResult struct as field 0.
        /// </summary>
        [System.Serializable]
        public class GetPhotometryAutolearnResult_result : global::Thrift.Protocol.TBase
        {

            private PhotometryAutolearnResult _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public PhotometryAutolearnResult Success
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

            public GetPhotometryAutolearnResult_result()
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
                            // A non-struct field 0 is skipped.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A duplicate field 0 replaces the earlier object.
                                Success = new PhotometryAutolearnResult();
                                // Flagged before its own Read.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetPhotometryAutolearnResult_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null is not written.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetPhotometryAutolearnResult_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for StartFocusAutolearn: IarId as an I32 in field 1.
        /// </summary>
        [System.Serializable]
        public class StartFocusAutolearn_args : global::Thrift.Protocol.TBase
        {

            private int _iarId;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool iarId;
            }

            public int IarId
            {
                get
                {
                    return _iarId;
                }
                set
                {
                    // An explicit 0 and an unassigned IarId differ only in this flag.
                    __isset.iarId = true;
                    this._iarId = value;
                }
            }

            public StartFocusAutolearn_args()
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
                            // Must arrive as I32; other types are skipped.
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                IarId = iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartFocusAutolearn_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Unassigned means not written.
                if (__isset.iarId) {
                    field.Name = "iarId";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32(IarId);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartFocusAutolearn_args(");
                __sb.Append("IarId: ");
                // Prints 0 when unset.
                __sb.Append(IarId);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of StartFocusAutolearn: a ReturnType as I32 in field 0; unset reads as the enum's
        /// zero value.
        /// </summary>
        [System.Serializable]
        public class StartFocusAutolearn_result : global::Thrift.Protocol.TBase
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
                    // Assigning the zero value raises the flag.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public StartFocusAutolearn_result()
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
                            // Only I32 is read.
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                // Numbers outside the declared members are kept as they are.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartFocusAutolearn_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Gated by the flag alone.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartFocusAutolearn_result(");
                __sb.Append("Success: ");
                // Prints the member name or the bare number.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for GetNextFocusAutolearnPartialResult: ScalingFactor as an I16 in field 1.
        /// </summary>
        [System.Serializable]
        public class GetNextFocusAutolearnPartialResult_args : global::Thrift.Protocol.TBase
        {

            private short _scalingFactor;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool scalingFactor;
            }

            public short ScalingFactor
            {
                get
                {
                    return _scalingFactor;
                }
                set
                {
                    // This flag separates an explicit 0 from an unset value.
                    __isset.scalingFactor = true;
                    this._scalingFactor = value;
                }
            }

            public GetNextFocusAutolearnPartialResult_args()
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
                            // Only I16 is accepted for field 1.
                            if (field.Type == global::Thrift.Protocol.TType.I16) {
                                ScalingFactor = iprot.ReadI16();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetNextFocusAutolearnPartialResult_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Unassigned means not written.
                if (__isset.scalingFactor) {
                    field.Name = "scalingFactor";
                    field.Type = global::Thrift.Protocol.TType.I16;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI16(ScalingFactor);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetNextFocusAutolearnPartialResult_args(");
                __sb.Append("ScalingFactor: ");
                // Prints 0 when unset.
                __sb.Append(ScalingFactor);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetNextFocusAutolearnPartialResult: an IARAutolearnPartialResult struct in
        /// field 0.
        /// </summary>
        [System.Serializable]
        public class GetNextFocusAutolearnPartialResult_result : global::Thrift.Protocol.TBase
        {

            private IARAutolearnPartialResult _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public IARAutolearnPartialResult Success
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

            public GetNextFocusAutolearnPartialResult_result()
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
                            // A non-struct field 0 is skipped.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A fresh object per occurrence.
                                Success = new IARAutolearnPartialResult();
                                // Flagged before its Read completes.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetNextFocusAutolearnPartialResult_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null is not written.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetNextFocusAutolearnPartialResult_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for StopFocusAutolearn: no parameters.
        /// </summary>
        [System.Serializable]
        public class StopFocusAutolearn_args : global::Thrift.Protocol.TBase
        {
            public StopFocusAutolearn_args()
            {
            }

            /// <summary>
            /// Every field is skipped.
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
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StopFocusAutolearn_args");
                oprot.WriteStructBegin(struc);
                // Only the stop marker is written.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StopFocusAutolearn_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of StopFocusAutolearn: a ReturnType as I32 in field 0; unset reads as the enum's
        /// zero value.
        /// </summary>
        [System.Serializable]
        public class StopFocusAutolearn_result : global::Thrift.Protocol.TBase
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
                    // The zero value raises the flag when assigned.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public StopFocusAutolearn_result()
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
                            // Only I32 is accepted.
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                // Unknown numbers pass through unchanged.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StopFocusAutolearn_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Gated by the flag alone.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StopFocusAutolearn_result(");
                __sb.Append("Success: ");
                // Prints the member name or the number.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for GetFocusAutolearnResult: ScalingFactor as an I16 in field 1.
        /// </summary>
        [System.Serializable]
        public class GetFocusAutolearnResult_args : global::Thrift.Protocol.TBase
        {

            private short _scalingFactor;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool scalingFactor;
            }

            public short ScalingFactor
            {
                get
                {
                    return _scalingFactor;
                }
                set
                {
                    // Only this flag separates an explicit 0 from an unset value.
                    __isset.scalingFactor = true;
                    this._scalingFactor = value;
                }
            }

            public GetFocusAutolearnResult_args()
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
                            // I16 only; other types are skipped.
                            if (field.Type == global::Thrift.Protocol.TType.I16) {
                                ScalingFactor = iprot.ReadI16();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetFocusAutolearnResult_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Unassigned means not written.
                if (__isset.scalingFactor) {
                    field.Name = "scalingFactor";
                    field.Type = global::Thrift.Protocol.TType.I16;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI16(ScalingFactor);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetFocusAutolearnResult_args(");
                __sb.Append("ScalingFactor: ");
                // Prints 0 when unset.
                __sb.Append(ScalingFactor);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetFocusAutolearnResult: a FocusAutolearnResult struct in field 0.
        /// </summary>
        [System.Serializable]
        public class GetFocusAutolearnResult_result : global::Thrift.Protocol.TBase
        {

            private FocusAutolearnResult _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public FocusAutolearnResult Success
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

            public GetFocusAutolearnResult_result()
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
                            // A non-struct field 0 is skipped.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // Duplicates overwrite.
                                Success = new FocusAutolearnResult();
                                // Flagged before reading finishes.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetFocusAutolearnResult_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null is not written.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetFocusAutolearnResult_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for StartCodeAutolearn: one StartCodeAutolearnParameters struct in field 1.
        /// </summary>
        [System.Serializable]
        public class StartCodeAutolearn_args : global::Thrift.Protocol.TBase
        {

            private StartCodeAutolearnParameters _parameters;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool parameters;
            }

            public StartCodeAutolearnParameters Parameters
            {
                get
                {
                    return _parameters;
                }
                set
                {
                    // Raised for null too.
                    __isset.parameters = true;
                    this._parameters = value;
                }
            }

            public StartCodeAutolearn_args()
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
                            // A non-struct field 1 is skipped.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A duplicate field 1 replaces the earlier parameters.
                                Parameters = new StartCodeAutolearnParameters();
                                // Flagged before reading completes.
                                Parameters.Read(iprot);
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartCodeAutolearn_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Sent only when assigned and non-null.
                if (Parameters != null && __isset.parameters) {
                    field.Name = "parameters";
                    field.Type = global::Thrift.Protocol.TType.Struct;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    Parameters.Write(oprot);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartCodeAutolearn_args(");
                __sb.Append("Parameters: ");
                // Null renders as "<null>".
                __sb.Append(Parameters== null ? "<null>" : Parameters.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of StartCodeAutolearn: a StartCodeAutolearnResult struct in field 0.
        /// StartCodeAutolearnWithImage takes the same parameters but returns a ReturnType instead.
        /// </summary>
        [System.Serializable]
        public class StartCodeAutolearn_result : global::Thrift.Protocol.TBase
        {

            private StartCodeAutolearnResult _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public StartCodeAutolearnResult Success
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

            public StartCodeAutolearn_result()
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
                            // A non-struct field 0 is skipped.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A fresh object per occurrence.
                                Success = new StartCodeAutolearnResult();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartCodeAutolearn_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null is not written.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartCodeAutolearn_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for StartCodeAutolearnWithImage: the same StartCodeAutolearnParameters as
        /// StartCodeAutolearn in field 1, plus an Image in field 2.
        /// </summary>
        [System.Serializable]
        public class StartCodeAutolearnWithImage_args : global::Thrift.Protocol.TBase
        {

            private StartCodeAutolearnParameters _parameters;
            private Image _image;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool parameters;
                public bool image;
            }

            public StartCodeAutolearnParameters Parameters
            {
                get
                {
                    return _parameters;
                }
                set
                {
                    __isset.parameters = true;
                    this._parameters = value;
                }
            }

            public Image Image
            {
                get
                {
                    return _image;
                }
                set
                {
                    // Parameters and Image have separate flags.
                    __isset.image = true;
                    this._image = value;
                }
            }

            public StartCodeAutolearnWithImage_args()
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
                            // Fields 1 and 2 are read independently; either can be null afterwards
                            // while the other is set.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                Parameters = new StartCodeAutolearnParameters();
                                Parameters.Read(iprot);
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // The property shares its type's name; new Image() names the type.
                                Image = new Image();
                                // Flagged before its own Read; a failure leaves a partly read
                                // image.
                                Image.Read(iprot);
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartCodeAutolearnWithImage_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Each struct is written only when flagged and non-null, so the stream can hold
                // either, both or neither.
                if (Parameters != null && __isset.parameters) {
                    field.Name = "parameters";
                    field.Type = global::Thrift.Protocol.TType.Struct;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    Parameters.Write(oprot);
                    oprot.WriteFieldEnd();
                }
                if (Image != null && __isset.image) {
                    field.Name = "image";
                    field.Type = global::Thrift.Protocol.TType.Struct;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    Image.Write(oprot);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartCodeAutolearnWithImage_args(");
                __sb.Append("Parameters: ");
                __sb.Append(Parameters== null ? "<null>" : Parameters.ToString());
                __sb.Append(",Image: ");
                // Each null struct prints as "<null>".
                __sb.Append(Image== null ? "<null>" : Image.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of StartCodeAutolearnWithImage: a ReturnType coded as I32 in field 0.
        /// </summary>
        [System.Serializable]
        public class StartCodeAutolearnWithImage_result : global::Thrift.Protocol.TBase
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
                    // Assigning the zero value raises the flag.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public StartCodeAutolearnWithImage_result()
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
                            // Only I32 is accepted.
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                // Unknown numbers are kept by the cast.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartCodeAutolearnWithImage_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Gated by the flag alone.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartCodeAutolearnWithImage_result(");
                __sb.Append("Success: ");
                // Prints the member name or the number.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for NextCodeAutolearnResult: no parameters.
        /// </summary>
        [System.Serializable]
        public class NextCodeAutolearnResult_args : global::Thrift.Protocol.TBase
        {
            public NextCodeAutolearnResult_args()
            {
            }

            /// <summary>
            /// Every field is skipped.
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
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("NextCodeAutolearnResult_args");
                oprot.WriteStructBegin(struc);
                // Only the stop marker is written.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("NextCodeAutolearnResult_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of NextCodeAutolearnResult: a struct of the same name, NextCodeAutolearnResult,
        /// in field 0; the _result suffix is what keeps this wrapper apart from the payload type.
        /// </summary>
        [System.Serializable]
        public class NextCodeAutolearnResult_result : global::Thrift.Protocol.TBase
        {

            private NextCodeAutolearnResult _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public NextCodeAutolearnResult Success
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

            public NextCodeAutolearnResult_result()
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
                            // A non-struct field 0 is skipped.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A fresh object per occurrence.
                                Success = new NextCodeAutolearnResult();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("NextCodeAutolearnResult_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null is not written.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("NextCodeAutolearnResult_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for StopCodeAutolearn: no parameters.
        /// </summary>
        [System.Serializable]
        public class StopCodeAutolearn_args : global::Thrift.Protocol.TBase
        {
            public StopCodeAutolearn_args()
            {
            }

            /// <summary>
            /// Every field is skipped.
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
                        default: 
                            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            break;
                    }
                    iprot.ReadFieldEnd();
                }
                iprot.ReadStructEnd();
            }

            public void Write(global::Thrift.Protocol.TProtocol oprot) {
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StopCodeAutolearn_args");
                oprot.WriteStructBegin(struc);
                // Only the stop marker is written.
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StopCodeAutolearn_args(");
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of StopCodeAutolearn: a ReturnType as I32 in field 0; unset reads as the enum's
        /// zero value.
        /// </summary>
        [System.Serializable]
        public class StopCodeAutolearn_result : global::Thrift.Protocol.TBase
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
                    // Assigning the zero value raises the flag.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public StopCodeAutolearn_result()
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
                            // Only I32 is accepted.
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                // Unknown numbers pass through.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StopCodeAutolearn_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Gated by the flag alone.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("StopCodeAutolearn_result(");
                __sb.Append("Success: ");
                // Prints the member name or the number.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for EndCodeAutolearn: one EndCodeAutolearnParameters struct in field 1.
        /// </summary>
        [System.Serializable]
        public class EndCodeAutolearn_args : global::Thrift.Protocol.TBase
        {

            private EndCodeAutolearnParameters _parameters;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool parameters;
            }

            public EndCodeAutolearnParameters Parameters
            {
                get
                {
                    return _parameters;
                }
                set
                {
                    // Raised on null too.
                    __isset.parameters = true;
                    this._parameters = value;
                }
            }

            public EndCodeAutolearn_args()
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
                            // A non-struct field 1 is skipped.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A duplicate field 1 replaces the earlier parameters.
                                Parameters = new EndCodeAutolearnParameters();
                                // Flagged before reading completes.
                                Parameters.Read(iprot);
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("EndCodeAutolearn_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Sent only when assigned and non-null.
                if (Parameters != null && __isset.parameters) {
                    field.Name = "parameters";
                    field.Type = global::Thrift.Protocol.TType.Struct;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    Parameters.Write(oprot);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("EndCodeAutolearn_args(");
                __sb.Append("Parameters: ");
                // Null renders as "<null>".
                __sb.Append(Parameters== null ? "<null>" : Parameters.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of EndCodeAutolearn: an EndCodeAutolearnResult struct in field 0.
        /// </summary>
        [System.Serializable]
        public class EndCodeAutolearn_result : global::Thrift.Protocol.TBase
        {

            private EndCodeAutolearnResult _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public EndCodeAutolearnResult Success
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

            public EndCodeAutolearn_result()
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
                            // A non-struct field 0 is skipped.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // A fresh object per occurrence.
                                Success = new EndCodeAutolearnResult();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("EndCodeAutolearn_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null is not written.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("EndCodeAutolearn_result(");
                __sb.Append("Success: ");
                // Null renders as "<null>".
                __sb.Append(Success== null ? "<null>" : Success.ToString());
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for GetResultSlave: JobName in field 1 and NetAddress in field 2, both
        /// strings.
        /// </summary>
        [System.Serializable]
        public class GetResultSlave_args : global::Thrift.Protocol.TBase
        {

            private string _jobName;
            private string _netAddress;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool jobName;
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
                    // Each string has its own flag.
                    __isset.jobName = true;
                    this._jobName = value;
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

            public GetResultSlave_args()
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
                            // The two fields are read independently; a missing one stays null.
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                JobName = iprot.ReadString();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                // A non-String field 2 is skipped.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetResultSlave_args");
                oprot.WriteStructBegin(struc);
                // The TField is reused for both strings.
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Each string needs its flag and a non-null value; either can be absent while the
                // other is sent.
                if (JobName != null && __isset.jobName) {
                    field.Name = "jobName";
                    field.Type = global::Thrift.Protocol.TType.String;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteString(JobName);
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetResultSlave_args(");
                __sb.Append("JobName: ");
                __sb.Append(JobName);
                __sb.Append(",NetAddress: ");
                // Null strings append nothing.
                __sb.Append(NetAddress);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of GetResultSlave: raw bytes in field 0, under the String type code as in the
        /// result of GetExtraImageLine. GetResult answers with a ResultResponse struct; this call
        /// returns bytes.
        /// </summary>
        [System.Serializable]
        public class GetResultSlave_result : global::Thrift.Protocol.TBase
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
                    // Stores the reference to the given array.
                    this._success = value;
                }
            }

            public GetResultSlave_result()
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
                            // A String-typed field 0 is read as bytes with no text decoding.
                            if (field.Type == global::Thrift.Protocol.TType.String) {
                                // A repeated field 0 replaces the array.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("GetResultSlave_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                if (this.__isset.success) {
                    // A flagged null array writes no field 0.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("GetResultSlave_result(");
                __sb.Append("Success: ");
                // Prints the array's type name rather than its contents; a null array appends
                // nothing.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for SetPackTrackDevicePosition: Position as a DevicePosition enum coded in an
        /// I32 (field 1) and IsMirrored as a bool (field 2).
        /// </summary>
        [System.Serializable]
        public class SetPackTrackDevicePosition_args : global::Thrift.Protocol.TBase
        {

            private DevicePosition _position;
            private bool _isMirrored;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool position;
                public bool isMirrored;
            }

            public DevicePosition Position
            {
                get
                {
                    return _position;
                }
                set
                {
                    // Position cannot be null; this flag alone records whether it was chosen.
                    __isset.position = true;
                    this._position = value;
                }
            }

            public bool IsMirrored
            {
                get
                {
                    return _isMirrored;
                }
                set
                {
                    // Assigning false raises the flag, so an explicit false is sent; an unassigned
                    // IsMirrored is omitted and reads as false on the other side.
                    __isset.isMirrored = true;
                    this._isMirrored = value;
                }
            }

            public SetPackTrackDevicePosition_args()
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
                            // Must arrive as I32.
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                // The cast accepts any number, declared member or not.
                                Position = (DevicePosition)iprot.ReadI32();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            if (field.Type == global::Thrift.Protocol.TType.Bool) {
                                // Only Bool is accepted for field 2.
                                IsMirrored = iprot.ReadBool();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetPackTrackDevicePosition_args");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Gated by the flag alone.
                if (__isset.position) {
                    field.Name = "position";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    // Sent as the enum's underlying int.
                    oprot.WriteI32((int)Position);
                    oprot.WriteFieldEnd();
                }
                // The bool is gated by its flag; a receiver that needs to tell false from "not
                // given" must check __isset.isMirrored.
                if (__isset.isMirrored) {
                    field.Name = "isMirrored";
                    field.Type = global::Thrift.Protocol.TType.Bool;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteBool(IsMirrored);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetPackTrackDevicePosition_args(");
                __sb.Append("Position: ");
                // Position prints as its member name or number; IsMirrored prints False when
                // unset.
                __sb.Append(Position);
                __sb.Append(",IsMirrored: ");
                __sb.Append(IsMirrored);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of SetPackTrackDevicePosition: a bool in field 0; false and absent differ only in
        /// __isset.success.
        /// </summary>
        [System.Serializable]
        public class SetPackTrackDevicePosition_result : global::Thrift.Protocol.TBase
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
                    // Explicit false raises the flag.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public SetPackTrackDevicePosition_result()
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
                            // Only Bool is accepted.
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("SetPackTrackDevicePosition_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // The flag alone gates the write.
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
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("SetPackTrackDevicePosition_result(");
                __sb.Append("Success: ");
                // Prints False when unset.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Arguments for CalibratePackTrack: an Image struct (field 1), a PackTrackPlane enum coded
        /// as I32 (field 2) and three I32 offsets (fields 3 to 5). Worked example: with Image null,
        /// Plane assigned and OffsetX = 5, the stream carries fields 2 and 3 only; field 1 is
        /// dropped by the null test and fields 4 and 5 by their clear flags.
        /// </summary>
        [System.Serializable]
        public class CalibratePackTrack_args : global::Thrift.Protocol.TBase
        {

            private Image _image;
            private PackTrackPlane _plane;
            private int _offsetX;
            private int _offsetY;
            private int _offsetZ;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool image;
                public bool plane;
                public bool offsetX;
                public bool offsetY;
                public bool offsetZ;
            }

            public Image Image
            {
                get
                {
                    return _image;
                }
                set
                {
                    // Each of the five members has its own flag; assigning one marks nothing else.
                    __isset.image = true;
                    this._image = value;
                }
            }

            public PackTrackPlane Plane
            {
                get
                {
                    return _plane;
                }
                set
                {
                    __isset.plane = true;
                    this._plane = value;
                }
            }

            public int OffsetX
            {
                get
                {
                    return _offsetX;
                }
                set
                {
                    __isset.offsetX = true;
                    // An offset of 0 is sent only if assigned; otherwise the receiver reads 0 with
                    // a clear flag.
                    this._offsetX = value;
                }
            }

            public int OffsetY
            {
                get
                {
                    return _offsetY;
                }
                set
                {
                    __isset.offsetY = true;
                    this._offsetY = value;
                }
            }

            public int OffsetZ
            {
                get
                {
                    return _offsetZ;
                }
                set
                {
                    __isset.offsetZ = true;
                    this._offsetZ = value;
                }
            }

            public CalibratePackTrack_args()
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
                            // A non-struct field 1 is skipped, leaving Image null.
                            if (field.Type == global::Thrift.Protocol.TType.Struct) {
                                // Property and type share the name Image; new Image() names the
                                // type.
                                Image = new Image();
                                // Flagged before its own Read; a failure leaves a partly read
                                // image.
                                Image.Read(iprot);
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 2:
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                // The cast does not check the number against the declared
                                // PackTrackPlane members.
                                Plane = (PackTrackPlane)iprot.ReadI32();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 3:
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                // Offsets must arrive as I32; other widths are skipped.
                                OffsetX = iprot.ReadI32();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 4:
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                OffsetY = iprot.ReadI32();
                            } else { 
                                global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
                            }
                            break;
                        case 5:
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                OffsetZ = iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("CalibratePackTrack_args");
                oprot.WriteStructBegin(struc);
                // One TField serves all five fields; every block resets Name, Type and ID before
                // WriteFieldBegin.
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // The struct field needs its flag and a non-null value; the four value-type fields
                // below need only their flags.
                if (Image != null && __isset.image) {
                    field.Name = "image";
                    field.Type = global::Thrift.Protocol.TType.Struct;
                    field.ID = 1;
                    oprot.WriteFieldBegin(field);
                    Image.Write(oprot);
                    oprot.WriteFieldEnd();
                }
                if (__isset.plane) {
                    field.Name = "plane";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 2;
                    oprot.WriteFieldBegin(field);
                    // Sent as the enum's underlying int.
                    oprot.WriteI32((int)Plane);
                    oprot.WriteFieldEnd();
                }
                if (__isset.offsetX) {
                    field.Name = "offsetX";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 3;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32(OffsetX);
                    oprot.WriteFieldEnd();
                }
                if (__isset.offsetY) {
                    field.Name = "offsetY";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 4;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32(OffsetY);
                    oprot.WriteFieldEnd();
                }
                if (__isset.offsetZ) {
                    field.Name = "offsetZ";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 5;
                    oprot.WriteFieldBegin(field);
                    oprot.WriteI32(OffsetZ);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("CalibratePackTrack_args(");
                __sb.Append("Image: ");
                // Image prints "<null>" when absent; the offsets print 0 when unset.
                __sb.Append(Image== null ? "<null>" : Image.ToString());
                __sb.Append(",Plane: ");
                __sb.Append(Plane);
                __sb.Append(",OffsetX: ");
                __sb.Append(OffsetX);
                __sb.Append(",OffsetY: ");
                __sb.Append(OffsetY);
                __sb.Append(",OffsetZ: ");
                __sb.Append(OffsetZ);
                __sb.Append(")");
                return __sb.ToString();
            }

        }


        /// <summary>
        /// Result of CalibratePackTrack: a PackTrackCalibrationResult enum coded as I32 in field 0.
        /// An unset result reads as the enum's zero value.
        /// </summary>
        [System.Serializable]
        public class CalibratePackTrack_result : global::Thrift.Protocol.TBase
        {

            private PackTrackCalibrationResult _success;
            public Isset __isset;
            [System.Serializable]
            public struct Isset {
                public bool success;
            }

            public PackTrackCalibrationResult Success
            {
                get
                {
                    return _success;
                }
                set
                {
                    // Assigning the zero value raises the flag.
                    __isset.success = true;
                    this._success = value;
                }
            }

            public CalibratePackTrack_result()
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
                            // Only I32 is accepted for field 0.
                            if (field.Type == global::Thrift.Protocol.TType.I32) {
                                // The cast keeps numbers that match no declared member.
                                Success = (PackTrackCalibrationResult)iprot.ReadI32();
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
                global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("CalibratePackTrack_result");
                oprot.WriteStructBegin(struc);
                global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
                // Gated by the flag alone.
                if (this.__isset.success) {
                    field.Name = "Success";
                    field.Type = global::Thrift.Protocol.TType.I32;
                    field.ID = 0;
                    oprot.WriteFieldBegin(field);
                    // Sent as the enum's underlying int.
                    oprot.WriteI32((int)Success);
                    oprot.WriteFieldEnd();
                }
                oprot.WriteFieldStop();
                oprot.WriteStructEnd();
            }

            public override string ToString() {
                System.Text.StringBuilder __sb = new System.Text.StringBuilder("CalibratePackTrack_result(");
                __sb.Append("Success: ");
                // Prints the member name, or the number for an undeclared value.
                __sb.Append(Success);
                __sb.Append(")");
                return __sb.ToString();
            }

        }
    }
}
