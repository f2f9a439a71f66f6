/*
 * Carries an IarId and a list of Image structs for starting a DPM autolearn over Thrift. The
 * setters mark fields in __isset, and Write sends only marked fields; the list must also be
 * non-null. Each Image reads and writes itself, so this struct only frames the list with its
 * header and loops over the elements.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// The images a DPM autolearn learns from.
  /// </summary>
  [System.Serializable]
  public class StartDPMAutolearnParameters : global::Thrift.Protocol.TBase
  {
    private int _iarId;
    private List<Image> _images;
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool iarId;
      public bool images;
    }

    public int IarId
    {
      get
      {
        return _iarId;
      }
      set
      {
        __isset.iarId = true;
        this._iarId = value;
      }
    }

    public List<Image> Images
    {
      get
      {
        return _images;
      }
      set
      {
        __isset.images = true;
        this._images = value;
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
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              IarId = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.List) {
              {
                // A fresh list replaces any earlier one, so a repeated field 2 keeps only its last
                // occurrence. A count of zero still leaves an empty list that is marked as set.
                Images = new List<Image>();
                global::Thrift.Protocol.TList _list3 = iprot.ReadListBegin();
                // The element count comes from the list header, and each element is read in order
                // by Image's own Read.
                for( int _i3 = 0; _i3 < _list3.Count; ++_i3)
                {
                  Image _elem3 = new Image();
                  _elem3.Read(iprot);
                  Images.Add(_elem3);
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
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("StartDPMAutolearnParameters");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      if (__isset.iarId) {
        field.Name = "iarId";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(IarId);
        oprot.WriteFieldEnd();
      }
      if (Images != null && __isset.images) {
        field.Name = "images";
        field.Type = global::Thrift.Protocol.TType.List;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        // The header declares Struct elements and the current count, so the list must not change
        // while it is being written or the count and the elements will disagree.
        oprot.WriteListBegin(new global::Thrift.Protocol.TList(global::Thrift.Protocol.TType.Struct, Images.Count));
        foreach (Image _iter4 in Images)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("StartDPMAutolearnParameters(");
      __sb.Append("IarId: ");
      __sb.Append(IarId);
      __sb.Append(",Images: ");
      // Shows the list's type name rather than the images it holds.
      __sb.Append(Images);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
