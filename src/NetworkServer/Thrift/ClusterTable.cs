/*
 * Carries one master device record and a list of slave device records across a Thrift protocol.
 * Each property setter raises its flag in __isset, and Write emits a field only when that flag is
 * raised and the value is not null, so a table built by hand must go through the setters to be
 * sent. Read consumes fields until the Stop marker and hands nested structs to
 * ClusterMasterDevice.Read and ClusterSlaveDevice.Read on the same protocol. It skips unknown IDs
 * or wrong wire types instead of failing.
 */
using System.Collections.Generic;
using NetworkServer.Thrift;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// The cluster table needs to be matched internally with the array sizes inside the cluster software
  /// </summary>
  [System.Serializable]
  public class ClusterTable : global::Thrift.Protocol.TBase
  {
    private ClusterMasterDevice _master;
    private List<ClusterSlaveDevice> _clusterDevices;

    /// <summary>
    /// Information about the master instrument
    /// </summary>
    /// <remarks>
    /// From hardware specification, PLMaster version V4429.4
    /// </remarks>
    public ClusterMasterDevice Master
    {
      get
      {
        return _master;
      }
      set
      {
        __isset.master = true;
        this._master = value;
      }
    }


    /// <summary>
    /// An array of the slave devices, excluding the master
    /// </summary>
    /// <remarks>
    /// From hardware specification, PLMaster version V4429.4
    /// </remarks>
    public List<ClusterSlaveDevice> ClusterDevices
    {
      get
      {
        return _clusterDevices;
      }
      set
      {
        __isset.clusterDevices = true;
        this._clusterDevices = value;
      }
    }

    /// <summary>
    /// Public flags record which fields were assigned. Writing them directly bypasses the setters,
    /// and assigning null through a setter still raises the flag.
    /// </summary>
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool master;
      public bool clusterDevices;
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
            // A master arriving with any wire type other than Struct is skipped, which leaves
            // Master and its flag unchanged.
            if (field.Type == global::Thrift.Protocol.TType.Struct) {
              Master = new ClusterMasterDevice();
              Master.Read(iprot);
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.List) {
              {
                // A repeated field 2 replaces the earlier list rather than appending to it. A
                // count of zero still leaves an empty list that is flagged and written back.
                ClusterDevices = new List<ClusterSlaveDevice>();
                global::Thrift.Protocol.TList _list30 = iprot.ReadListBegin();
                // Each element read consumes its own nested struct up to its Stop marker, so the
                // loop advances exactly one slave record per iteration.
                for( int _i31 = 0; _i31 < _list30.Count; ++_i31)
                {
                  ClusterSlaveDevice _elem32 = new ClusterSlaveDevice();
                  _elem32 = new ClusterSlaveDevice();
                  _elem32.Read(iprot);
                  ClusterDevices.Add(_elem32);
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ClusterTable");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      if (Master != null && __isset.master) {
        field.Name = "master";
        field.Type = global::Thrift.Protocol.TType.Struct;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        Master.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (ClusterDevices != null && __isset.clusterDevices) {
        field.Name = "clusterDevices";
        field.Type = global::Thrift.Protocol.TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        // The header takes the count before iterating, so the list must not change during Write. A
        // null element would throw when its Write is called.
        oprot.WriteListBegin(new global::Thrift.Protocol.TList(global::Thrift.Protocol.TType.Struct, ClusterDevices.Count));
        foreach (ClusterSlaveDevice _iter33 in ClusterDevices)
        {
          _iter33.Write(oprot);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("ClusterTable(");
      __sb.Append("Master: ");
      // ClusterDevices is appended as an object, which prints the list's type name rather than its
      // elements.
      __sb.Append(Master== null ? "<null>" : Master.ToString());
      __sb.Append(",ClusterDevices: ");
      __sb.Append(ClusterDevices);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
