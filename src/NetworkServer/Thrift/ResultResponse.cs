/*
 * Carries one decoding cycle's output over Thrift in ten optional fields: status and index
 * numbers, a list of Image structs, two binary blobs, a scaling factor, a resolution, a nested
 * FovInfo and a processing time. Read walks the incoming fields and hands the list elements and
 * the FovInfo to their own Read. Write follows the same steps in ID order, calling each nested
 * Write. Presence is tracked per field in __isset, and reference fields must also be non-null to
 * be written. ToString shows every field, set or not.
 */
using System;
using System.Collections.Generic;

namespace NetworkServer.Thrift
{
  /// <summary>
  /// One decoding cycle: images, results and image information.
  /// </summary>
  [System.Serializable]
  public class ResultResponse : global::Thrift.Protocol.TBase
  {
    /// <summary>
    /// ReturnType starts at Success, its 0 member, so an unset return type looks like success
    /// unless __isset.returnType is checked.
    /// </summary>
    private ReturnType _returnType;
    private int _attIndex;
    private int _phaseId;
    /// <summary>
    /// The list, both arrays and the FovInfo are held by reference. The setters store what the
    /// caller passes and the getters return it, so edits made after assignment reach the next
    /// Write.
    /// </summary>
    private List<Image> _imagesResult;
    private byte[] _result;
    private byte[] _imageFocusLine;
    /// <summary>
    /// This has the same 16-bit type as ResultRequest.ScalingFactor and is written as I16 under ID
    /// 7.
    /// </summary>
    private short _scalingFactor;
    private int _imagePpi;
    private FovInfo _fov;
    private int _processingTimeMs;
    /// <summary>
    /// This field is public and mutable. Setting a flag to false here drops that field from the
    /// next Write while the value stays in place.
    /// </summary>
    public Isset __isset;
    [System.Serializable]
    public struct Isset {
      public bool returnType;
      public bool attIndex;
      public bool phaseId;
      public bool imagesResult;
      public bool result;
      public bool imageFocusLine;
      public bool scalingFactor;
      public bool imagePpi;
      public bool fov;
      public bool processingTimeMs;
    }

    public ReturnType ReturnType
    {
      get
      {
        return _returnType;
      }
      set
      {
        __isset.returnType = true;
        this._returnType = value;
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

    public int PhaseId
    {
      get
      {
        return _phaseId;
      }
      set
      {
        __isset.phaseId = true;
        this._phaseId = value;
      }
    }

    public List<Image> ImagesResult
    {
      get
      {
        return _imagesResult;
      }
      set
      {
        // Assigning null still marks the field, but Write leaves out a null list.
        __isset.imagesResult = true;
        this._imagesResult = value;
      }
    }

    public byte[] Result
    {
      get
      {
        return _result;
      }
      set
      {
        __isset.result = true;
        this._result = value;
      }
    }

    public byte[] ImageFocusLine
    {
      get
      {
        return _imageFocusLine;
      }
      set
      {
        __isset.imageFocusLine = true;
        this._imageFocusLine = value;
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
        __isset.scalingFactor = true;
        this._scalingFactor = value;
      }
    }

    public int ImagePpi
    {
      get
      {
        return _imagePpi;
      }
      set
      {
        __isset.imagePpi = true;
        this._imagePpi = value;
      }
    }

    public FovInfo Fov
    {
      get
      {
        return _fov;
      }
      set
      {
        __isset.fov = true;
        this._fov = value;
      }
    }

    public int ProcessingTimeMs
    {
      get
      {
        return _processingTimeMs;
      }
      set
      {
        __isset.processingTimeMs = true;
        this._processingTimeMs = value;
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
              // The cast keeps any number. A value outside ReturnType's members survives the round
              // trip and shows as a number in ToString.
              ReturnType = (ReturnType)iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              AttIndex = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              PhaseId = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == global::Thrift.Protocol.TType.List) {
              {
                // A fresh list replaces any earlier one, so if field 4 appears twice only the last
                // list is kept.
                ImagesResult = new List<Image>();
                global::Thrift.Protocol.TList _list1 = iprot.ReadListBegin();
                // Reads exactly the count given in the list header. Each element is a new Image
                // that fills itself from the same protocol, in stream order.
                for( int _i1 = 0; _i1 < _list1.Count; ++_i1)
                {
                  Image _elem1 = new Image();
                  _elem1.Read(iprot);
                  ImagesResult.Add(_elem1);
                }
                iprot.ReadListEnd();
              }
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              // Result and ImageFocusLine both use the String wire type for binary data and are
              // told apart only by their IDs, 5 and 6.
              Result = iprot.ReadBinary();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == global::Thrift.Protocol.TType.String) {
              ImageFocusLine = iprot.ReadBinary();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == global::Thrift.Protocol.TType.I16) {
              ScalingFactor = iprot.ReadI16();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              ImagePpi = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == global::Thrift.Protocol.TType.Struct) {
              // A new FovInfo is built for every field 9 that is read, replacing any previous one,
              // and then reads itself from the stream.
              Fov = new FovInfo();
              Fov.Read(iprot);
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == global::Thrift.Protocol.TType.I32) {
              ProcessingTimeMs = iprot.ReadI32();
            } else { 
              global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            // Unknown IDs, such as 11, are skipped whole, so fields this class does not know do
            // not disturb the loop.
            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    public void Write(global::Thrift.Protocol.TProtocol oprot) {
      global::Thrift.Protocol.TStruct struc = new global::Thrift.Protocol.TStruct("ResultResponse");
      oprot.WriteStructBegin(struc);
      global::Thrift.Protocol.TField field = new global::Thrift.Protocol.TField();
      if (__isset.returnType) {
        field.Name = "returnType";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)ReturnType);
        oprot.WriteFieldEnd();
      }
      if (__isset.attIndex) {
        field.Name = "attIndex";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(AttIndex);
        oprot.WriteFieldEnd();
      }
      if (__isset.phaseId) {
        field.Name = "phaseId";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PhaseId);
        oprot.WriteFieldEnd();
      }
      if (ImagesResult != null && __isset.imagesResult) {
        field.Name = "imagesResult";
        field.Type = global::Thrift.Protocol.TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        // The header records Struct elements and the current count, so for a list of three images
        // the reader loops exactly three times.
        oprot.WriteListBegin(new global::Thrift.Protocol.TList(global::Thrift.Protocol.TType.Struct, ImagesResult.Count));
        foreach (Image _iter2 in ImagesResult)
        {
          _iter2.Write(oprot);
        }
        oprot.WriteListEnd();
        oprot.WriteFieldEnd();
      }
      // An empty array passes the null check and is written as a zero-length binary.
      if (Result != null && __isset.result) {
        field.Name = "result";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(Result);
        oprot.WriteFieldEnd();
      }
      if (ImageFocusLine != null && __isset.imageFocusLine) {
        field.Name = "imageFocusLine";
        field.Type = global::Thrift.Protocol.TType.String;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteBinary(ImageFocusLine);
        oprot.WriteFieldEnd();
      }
      // The scaling factor is written as I16, which matches the I16 check in Read's case 7.
      // Changing only one side makes the reader skip the field.
      if (__isset.scalingFactor) {
        field.Name = "scalingFactor";
        field.Type = global::Thrift.Protocol.TType.I16;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI16(ScalingFactor);
        oprot.WriteFieldEnd();
      }
      if (__isset.imagePpi) {
        field.Name = "imagePpi";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ImagePpi);
        oprot.WriteFieldEnd();
      }
      // Fov writes its own fields in place, between this field's begin and end calls.
      if (Fov != null && __isset.fov) {
        field.Name = "fov";
        field.Type = global::Thrift.Protocol.TType.Struct;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        Fov.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.processingTimeMs) {
        field.Name = "processingTimeMs";
        field.Type = global::Thrift.Protocol.TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ProcessingTimeMs);
        oprot.WriteFieldEnd();
      }
      // The Stop marker ends the struct after field 10, and Read relies on it to leave its loop.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      System.Text.StringBuilder __sb = new System.Text.StringBuilder("ResultResponse(");
      __sb.Append("ReturnType: ");
      __sb.Append(ReturnType);
      __sb.Append(",AttIndex: ");
      __sb.Append(AttIndex);
      __sb.Append(",PhaseId: ");
      __sb.Append(PhaseId);
      __sb.Append(",ImagesResult: ");
      // The list here, and the two byte arrays below, are appended through their ToString, which
      // gives a type name rather than the contents; a null adds nothing.
      __sb.Append(ImagesResult);
      __sb.Append(",Result: ");
      __sb.Append(Result);
      __sb.Append(",ImageFocusLine: ");
      __sb.Append(ImageFocusLine);
      __sb.Append(",ScalingFactor: ");
      __sb.Append(ScalingFactor);
      __sb.Append(",ImagePpi: ");
      __sb.Append(ImagePpi);
      __sb.Append(",Fov: ");
      // Only Fov is null-checked here, printing "<null>", because its own ToString is called
      // directly.
      __sb.Append(Fov== null ? "<null>" : Fov.ToString());
      __sb.Append(",ProcessingTimeMs: ");
      __sb.Append(ProcessingTimeMs);
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
