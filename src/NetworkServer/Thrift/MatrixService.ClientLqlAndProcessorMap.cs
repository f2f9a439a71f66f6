/*
 * Carries MatrixService calls both ways over Thrift protocols: the Client stubs write a named Call
 * message for the LQL recalibration and correction operations, then block reading the matching
 * reply, while the Processor maps incoming method names to handler methods that run the operation
 * on an Iface implementation. On the client, each public method calls its send_ half and then its
 * recv_ half on the same connection. The recv_ half either rethrows a server-side
 * TApplicationException or returns the decoded success field. On the server, Process reads the
 * message header, looks the name up in processMap_, and hands the same protocols to the handler.
 * The handler finishes reading the arguments, invokes iface_, and writes a Reply tagged with the
 * caller's sequence id.
 */
namespace NetworkServer.Thrift {
  public partial class MatrixService {
    public partial class Client : BaseDeviceService.Client, MatrixService.Iface, BaseDeviceService.Iface {
      /// <summary>
      /// Decodes the reply to a GetLqlRecalibrationResult call from iprot_. The reply's name and
      /// sequence id are not compared with the request, so it relies on replies arriving in the
      /// order their calls were sent on this connection.
      /// </summary>
      public LqlRecalibrationResult recv_GetLqlRecalibrationResult() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        // The server sends an Exception-type message instead of a Reply when its processor fails,
        // for example on an unknown method name; the body is then a TApplicationException, not a
        // result struct.
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          // The message end is consumed before throwing so the next ReadMessageBegin on iprot_
          // starts at a fresh message boundary.
          iprot_.ReadMessageEnd();
          throw x;
        }
        // Reading the result struct fills whichever fields the server wrote and records their
        // presence in __isset.
        GetLqlRecalibrationResult_result result = new GetLqlRecalibrationResult_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // A present success field is the normal outcome. A reply whose struct carries no success
        // field falls through to the MissingResult exception below instead of returning a default
        // value.
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetLqlRecalibrationResult failed: unknown result");
      }

      /// <summary>
      /// Synchronous round trip: the request is written and flushed, then the thread blocks until a
      /// reply is read. Another call must not be started on this client between the two halves,
      /// because recv_ reads whatever message comes next.
      /// </summary>
      public bool StopLqlRecalibration() {
        send_StopLqlRecalibration();
        return recv_StopLqlRecalibration();
      }
      public void send_StopLqlRecalibration() {
        // The name string is the key the server's Processor looks up in processMap_. The current
        // seqid_ travels in the header, and the Processor's reply copies it back.
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StopLqlRecalibration", global::Thrift.Protocol.TMessageType.Call, seqid_));
        StopLqlRecalibration_args args = new StopLqlRecalibration_args();
        // The args struct has no fields set here, so only an empty struct is serialized, but the
        // server still reads it to stay aligned.
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        // Flushing pushes any buffered request bytes onto the wire; otherwise a buffering
        // transport could hold the call while recv_ waits for a reply that never comes.
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Same decoding as recv_GetLqlRecalibrationResult. A false value sent by the server is a
      /// valid result and is returned as is, which is different from the MissingResult thrown when
      /// the success field is absent altogether.
      /// </summary>
      public bool recv_StopLqlRecalibration() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        StopLqlRecalibration_result result = new StopLqlRecalibration_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "StopLqlRecalibration failed: unknown result");
      }

      /// <summary>
      /// The millivolt value is passed through with no range check in this stub, so zero, negative
      /// or very large values reach the server unchanged. Whether they are accepted is decided by
      /// the server's handler, and the bool it returns comes back here.
      /// </summary>
      public bool SetTemporaryLqlCorrection(int milliVolt) {
        send_SetTemporaryLqlCorrection(milliVolt);
        return recv_SetTemporaryLqlCorrection();
      }
      public void send_SetTemporaryLqlCorrection(int milliVolt) {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetTemporaryLqlCorrection", global::Thrift.Protocol.TMessageType.Call, seqid_));
        SetTemporaryLqlCorrection_args args = new SetTemporaryLqlCorrection_args();
        // The value travels as a field of the args struct, which the Processor side reads back
        // before invoking the handler.
        args.MilliVolt = milliVolt;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Rethrows a server exception message, or returns the server's bool. If the success field is
      /// missing, it throws MissingResult naming SetTemporaryLqlCorrection.
      /// </summary>
      public bool recv_SetTemporaryLqlCorrection() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetTemporaryLqlCorrection_result result = new SetTemporaryLqlCorrection_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "SetTemporaryLqlCorrection failed: unknown result");
      }

      /// <summary>
      /// The bool returned is the server handler's answer, passed through without interpretation;
      /// transport or protocol failures surface as exceptions rather than as false.
      /// </summary>
      public bool IsPermanentLqlCorrectionTablePresent() {
        send_IsPermanentLqlCorrectionTablePresent();
        return recv_IsPermanentLqlCorrectionTablePresent();
      }
      public void send_IsPermanentLqlCorrectionTablePresent() {
        // Like the other parameterless calls, only the method name and an empty args struct
        // identify the request.
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("IsPermanentLqlCorrectionTablePresent", global::Thrift.Protocol.TMessageType.Call, seqid_));
        IsPermanentLqlCorrectionTablePresent_args args = new IsPermanentLqlCorrectionTablePresent_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_IsPermanentLqlCorrectionTablePresent() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        IsPermanentLqlCorrectionTablePresent_result result = new IsPermanentLqlCorrectionTablePresent_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "IsPermanentLqlCorrectionTablePresent failed: unknown result");
      }

      /// <summary>
      /// Same send-then-receive pair as the other LQL calls. The stub itself imposes no
      /// precondition, so any ordering rules between clearing, saving and cancelling tables are
      /// left to the caller and the server.
      /// </summary>
      public bool ClearPermanentLqlCorrectionTable() {
        send_ClearPermanentLqlCorrectionTable();
        return recv_ClearPermanentLqlCorrectionTable();
      }
      public void send_ClearPermanentLqlCorrectionTable() {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("ClearPermanentLqlCorrectionTable", global::Thrift.Protocol.TMessageType.Call, seqid_));
        ClearPermanentLqlCorrectionTable_args args = new ClearPermanentLqlCorrectionTable_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Decodes the bool reply for ClearPermanentLqlCorrectionTable with the same exception and
      /// MissingResult handling as the other recv_ methods.
      /// </summary>
      public bool recv_ClearPermanentLqlCorrectionTable() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        ClearPermanentLqlCorrectionTable_result result = new ClearPermanentLqlCorrectionTable_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "ClearPermanentLqlCorrectionTable failed: unknown result");
      }

      /// <summary>
      /// Save and Cancel are independent round trips; nothing in the client ties them to an earlier
      /// SetTemporaryLqlCorrection call.
      /// </summary>
      public bool SaveTemporaryLqlCorrectionTable() {
        send_SaveTemporaryLqlCorrectionTable();
        return recv_SaveTemporaryLqlCorrectionTable();
      }
      public void send_SaveTemporaryLqlCorrectionTable() {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SaveTemporaryLqlCorrectionTable", global::Thrift.Protocol.TMessageType.Call, seqid_));
        SaveTemporaryLqlCorrectionTable_args args = new SaveTemporaryLqlCorrectionTable_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads the SaveTemporaryLqlCorrectionTable reply; a false from the server is returned, not
      /// thrown.
      /// </summary>
      public bool recv_SaveTemporaryLqlCorrectionTable() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SaveTemporaryLqlCorrectionTable_result result = new SaveTemporaryLqlCorrectionTable_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "SaveTemporaryLqlCorrectionTable failed: unknown result");
      }

      /// <summary>
      /// Issues CancelTemporaryLqlCorrectionTable and waits for its bool reply in one blocking
      /// step.
      /// </summary>
      public bool CancelTemporaryLqlCorrectionTable() {
        send_CancelTemporaryLqlCorrectionTable();
        return recv_CancelTemporaryLqlCorrectionTable();
      }
      public void send_CancelTemporaryLqlCorrectionTable() {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("CancelTemporaryLqlCorrectionTable", global::Thrift.Protocol.TMessageType.Call, seqid_));
        CancelTemporaryLqlCorrectionTable_args args = new CancelTemporaryLqlCorrectionTable_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Last of the recv_ decoders in this client part. The exception branch, result read and
      /// MissingResult fallback are identical to the others.
      /// </summary>
      public bool recv_CancelTemporaryLqlCorrectionTable() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        CancelTemporaryLqlCorrectionTable_result result = new CancelTemporaryLqlCorrectionTable_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "CancelTemporaryLqlCorrectionTable failed: unknown result");
      }

    }
    public partial class Processor : BaseDeviceService.Processor, global::Thrift.TProcessor {
      /// <summary>
      /// The implementation every handler below dispatches to. The same instance is also handed to
      /// the base processor through base(iface).
      /// </summary>
      private Iface iface_;
      /// <summary>
      /// The base constructor runs before these assignments, and keyed assignment replaces any
      /// entry already stored under the same name rather than adding a second one.
      /// </summary>
      public Processor(Iface iface) : 
              base(iface) {
        iface_ = iface;
        // Keys must match exactly the name strings clients put in their message headers; a
        // mismatch in spelling or case makes Process answer with UnknownMethod.
        processMap_["GetResult"] = GetResult_Process;
        processMap_["AcquireImage"] = AcquireImage_Process;
        processMap_["SetExtraImage"] = SetExtraImage_Process;
        processMap_["GetExtraImage"] = GetExtraImage_Process;
        processMap_["GetResultOnExtraImage"] = GetResultOnExtraImage_Process;
        processMap_["GetExtraImageLine"] = GetExtraImageLine_Process;
        processMap_["StartPhotometryAutolearn"] = StartPhotometryAutolearn_Process;
        processMap_["GetNextPhotometryAutolearnPartialResult"] = GetNextPhotometryAutolearnPartialResult_Process;
        processMap_["StopPhotometryAutolearn"] = StopPhotometryAutolearn_Process;
        processMap_["GetPhotometryAutolearnResult"] = GetPhotometryAutolearnResult_Process;
        processMap_["StartFocusAutolearn"] = StartFocusAutolearn_Process;
        processMap_["GetNextFocusAutolearnPartialResult"] = GetNextFocusAutolearnPartialResult_Process;
        processMap_["StopFocusAutolearn"] = StopFocusAutolearn_Process;
        processMap_["GetFocusAutolearnResult"] = GetFocusAutolearnResult_Process;
        processMap_["StartCodeAutolearn"] = StartCodeAutolearn_Process;
        processMap_["StartCodeAutolearnWithImage"] = StartCodeAutolearnWithImage_Process;
        processMap_["NextCodeAutolearnResult"] = NextCodeAutolearnResult_Process;
        processMap_["StopCodeAutolearn"] = StopCodeAutolearn_Process;
        processMap_["EndCodeAutolearn"] = EndCodeAutolearn_Process;
        processMap_["GetResultSlave"] = GetResultSlave_Process;
        processMap_["SetPackTrackDevicePosition"] = SetPackTrackDevicePosition_Process;
        processMap_["CalibratePackTrack"] = CalibratePackTrack_Process;
        processMap_["ApplyPackTrackCalibration"] = ApplyPackTrackCalibration_Process;
        processMap_["GetLastPackTrackCalibrationInfo"] = GetLastPackTrackCalibrationInfo_Process;
        processMap_["GetLastPackTrackCalibrationInfoSlave"] = GetLastPackTrackCalibrationInfoSlave_Process;
        processMap_["PixelToPlaneCoordinates"] = PixelToPlaneCoordinates_Process;
        processMap_["RunPpiAutolearn"] = RunPpiAutolearn_Process;
        processMap_["StartDPMAutolearn"] = StartDPMAutolearn_Process;
        processMap_["GetDPMAutolearnProgress"] = GetDPMAutolearnProgress_Process;
        processMap_["GetDPMAutolearnResult"] = GetDPMAutolearnResult_Process;
        processMap_["StopDPMAutolearn"] = StopDPMAutolearn_Process;
        processMap_["EndDPMAutolearn"] = EndDPMAutolearn_Process;
        processMap_["GetRamImageBufferFilesCount"] = GetRamImageBufferFilesCount_Process;
        processMap_["GetRamImageBufferNextFile"] = GetRamImageBufferNextFile_Process;
        processMap_["GetIlluminatorInfo"] = GetIlluminatorInfo_Process;
        processMap_["GetIlluminatorInfoSlave"] = GetIlluminatorInfoSlave_Process;
        processMap_["SetUserIlluminator"] = SetUserIlluminator_Process;
        processMap_["SetUserIlluminatorSlave"] = SetUserIlluminatorSlave_Process;
        processMap_["SetNextImageToBeAcquired"] = SetNextImageToBeAcquired_Process;
        processMap_["GetLqlRecalibrationRoi"] = GetLqlRecalibrationRoi_Process;
        processMap_["GetMinMaxLqlCorrection"] = GetMinMaxLqlCorrection_Process;
        processMap_["StartLqlRecalibration"] = StartLqlRecalibration_Process;
        processMap_["GetLqlRecalibrationResult"] = GetLqlRecalibrationResult_Process;
        // Example: send_StopLqlRecalibration writes a header named "StopLqlRecalibration", Process
        // finds this entry and runs StopLqlRecalibration_Process with the header's sequence id.
        processMap_["StopLqlRecalibration"] = StopLqlRecalibration_Process;
        processMap_["SetTemporaryLqlCorrection"] = SetTemporaryLqlCorrection_Process;
        processMap_["IsPermanentLqlCorrectionTablePresent"] = IsPermanentLqlCorrectionTablePresent_Process;
        processMap_["ClearPermanentLqlCorrectionTable"] = ClearPermanentLqlCorrectionTable_Process;
        processMap_["SaveTemporaryLqlCorrectionTable"] = SaveTemporaryLqlCorrectionTable_Process;
        processMap_["CancelTemporaryLqlCorrectionTable"] = CancelTemporaryLqlCorrectionTable_Process;
      }
      /// <summary>
      /// Because the class lists TProcessor in its base list again, calls made through that
      /// interface bind to this method, while calls through a reference typed as the base processor
      /// reach the base version. Returning true means the connection can take another message;
      /// false signals a transport failure.
      /// </summary>
      new public bool Process(global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot)
      {
        try
        {
          global::Thrift.Protocol.TMessage msg = iprot.ReadMessageBegin();
          ProcessFunction fn;
          // When the name is not registered, TryGetValue leaves fn null, which selects the
          // unknown-method branch.
          processMap_.TryGetValue(msg.Name, out fn);
          if (fn == null) {
            // The unread argument struct is skipped so the input stream ends up exactly at the
            // message end; without this the next message would be parsed from the middle of these
            // arguments.
            global::Thrift.Protocol.TProtocolUtil.Skip(iprot, global::Thrift.Protocol.TType.Struct);
            iprot.ReadMessageEnd();
            // Example: a header named "Foo" with SeqID 7 yields an Exception-type reply named
            // "Foo" with SeqID 7, which the client's recv_ reads and rethrows as UnknownMethod.
            global::Thrift.TApplicationException x = new global::Thrift.TApplicationException (global::Thrift.TApplicationException.ExceptionType.UnknownMethod, "Invalid method name: '"+msg.Name+"'");
            oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage(msg.Name, global::Thrift.Protocol.TMessageType.Exception, msg.SeqID));
            x.Write(oprot);
            oprot.WriteMessageEnd();
            oprot.Transport.Flush();
            // An unknown method is answered, not treated as fatal, so the connection stays in use.
            return true;
          }
          // The handler owns the rest of the exchange: it reads the arguments, ends the input
          // message and writes and flushes the reply itself.
          fn(msg.SeqID, iprot, oprot);
        }
        catch (System.IO.IOException)
        {
          // Only IOException is turned into false. Any other exception, including one thrown by
          // the iface_ call inside a handler, leaves Process without a reply being written.
          return false;
        }
        return true;
      }

      /// <summary>
      /// Handler pattern shared by every _Process method here: read args, close the input message,
      /// call iface_, then write a Reply carrying the seqid passed in by Process.
      /// </summary>
      public void GetResult_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetResult_args args = new GetResult_args();
        args.Read(iprot);
        // Ending the input message before replying keeps the input stream positioned for the next
        // request on the same connection.
        iprot.ReadMessageEnd();
        GetResult_result result = new GetResult_result();
        // The client stub returns this value only when the success field arrives marked as set;
        // otherwise it throws MissingResult.
        result.Success = iface_.GetResult(args.ResultRequest);
        // The reply name is a literal and the seqid is the one from the request header, so the
        // client sees the same name and id it sent.
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetResult", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void AcquireImage_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        AcquireImage_args args = new AcquireImage_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        AcquireImage_result result = new AcquireImage_result();
        // Arguments are forwarded positionally as AttIndex, ScalingFactor, FocusLine; swapping
        // their order here would silently pass values to the wrong parameters.
        result.Success = iface_.AcquireImage(args.AttIndex, args.ScalingFactor, args.FocusLine);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("AcquireImage", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetExtraImage_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        SetExtraImage_args args = new SetExtraImage_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetExtraImage_result result = new SetExtraImage_result();
        // The image read from the args struct is passed straight to the implementation.
        result.Success = iface_.SetExtraImage(args.Image);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetExtraImage", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void GetExtraImage_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetExtraImage_args args = new GetExtraImage_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetExtraImage_result result = new GetExtraImage_result();
        // Only the scaling factor crosses the wire for this request.
        result.Success = iface_.GetExtraImage(args.ScalingFactor);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetExtraImage", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void GetResultOnExtraImage_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetResultOnExtraImage_args args = new GetResultOnExtraImage_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetResultOnExtraImage_result result = new GetResultOnExtraImage_result();
        // Three values are forwarded in order: the result request, the index and the decoding
        // timeout.
        result.Success = iface_.GetResultOnExtraImage(args.ResultRequest, args.AttIndex, args.DecodingTimeout);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetResultOnExtraImage", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void GetExtraImageLine_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetExtraImageLine_args args = new GetExtraImageLine_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetExtraImageLine_result result = new GetExtraImageLine_result();
        // Forwards the single FocusLine argument and replies with whatever the implementation
        // returns.
        result.Success = iface_.GetExtraImageLine(args.FocusLine);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetExtraImageLine", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void StartPhotometryAutolearn_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        StartPhotometryAutolearn_args args = new StartPhotometryAutolearn_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        StartPhotometryAutolearn_result result = new StartPhotometryAutolearn_result();
        // Starts photometry learning with an identifier and a maximum exposure time taken from the
        // request.
        result.Success = iface_.StartPhotometryAutolearn(args.IarId, args.MaxExposureTime);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StartPhotometryAutolearn", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void GetNextPhotometryAutolearnPartialResult_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetNextPhotometryAutolearnPartialResult_args args = new GetNextPhotometryAutolearnPartialResult_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetNextPhotometryAutolearnPartialResult_result result = new GetNextPhotometryAutolearnPartialResult_result();
        // Partial results are fetched one request at a time; this handler keeps no state between
        // calls, so any progress tracking lives in iface_.
        result.Success = iface_.GetNextPhotometryAutolearnPartialResult(args.ScalingFactor, args.FocusLine);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetNextPhotometryAutolearnPartialResult", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void StopPhotometryAutolearn_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        StopPhotometryAutolearn_args args = new StopPhotometryAutolearn_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        StopPhotometryAutolearn_result result = new StopPhotometryAutolearn_result();
        // There are no arguments, but the empty args struct is still read so the stream stays
        // aligned.
        result.Success = iface_.StopPhotometryAutolearn();
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StopPhotometryAutolearn", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void GetPhotometryAutolearnResult_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetPhotometryAutolearnResult_args args = new GetPhotometryAutolearnResult_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetPhotometryAutolearnResult_result result = new GetPhotometryAutolearnResult_result();
        // Takes the same two arguments as the partial-result handler above.
        result.Success = iface_.GetPhotometryAutolearnResult(args.ScalingFactor, args.FocusLine);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetPhotometryAutolearnResult", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void StartFocusAutolearn_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        StartFocusAutolearn_args args = new StartFocusAutolearn_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        StartFocusAutolearn_result result = new StartFocusAutolearn_result();
        // Focus learning starts with only the identifier, unlike photometry, which also passes an
        // exposure limit.
        result.Success = iface_.StartFocusAutolearn(args.IarId);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StartFocusAutolearn", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void GetNextFocusAutolearnPartialResult_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetNextFocusAutolearnPartialResult_args args = new GetNextFocusAutolearnPartialResult_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetNextFocusAutolearnPartialResult_result result = new GetNextFocusAutolearnPartialResult_result();
        // Each call returns the next partial focus result from the implementation.
        result.Success = iface_.GetNextFocusAutolearnPartialResult(args.ScalingFactor);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetNextFocusAutolearnPartialResult", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void StopFocusAutolearn_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        StopFocusAutolearn_args args = new StopFocusAutolearn_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        StopFocusAutolearn_result result = new StopFocusAutolearn_result();
        // Parameterless stop; the bool or value returned comes from iface_ unchanged.
        result.Success = iface_.StopFocusAutolearn();
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StopFocusAutolearn", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void GetFocusAutolearnResult_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetFocusAutolearnResult_args args = new GetFocusAutolearnResult_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetFocusAutolearnResult_result result = new GetFocusAutolearnResult_result();
        // Final focus result request, scaled by the given factor.
        result.Success = iface_.GetFocusAutolearnResult(args.ScalingFactor);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetFocusAutolearnResult", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void StartCodeAutolearn_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        StartCodeAutolearn_args args = new StartCodeAutolearn_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        StartCodeAutolearn_result result = new StartCodeAutolearn_result();
        // The parameters struct is forwarded as read, without validation in the processor.
        result.Success = iface_.StartCodeAutolearn(args.Parameters);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StartCodeAutolearn", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void StartCodeAutolearnWithImage_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        StartCodeAutolearnWithImage_args args = new StartCodeAutolearnWithImage_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        StartCodeAutolearnWithImage_result result = new StartCodeAutolearnWithImage_result();
        // Same as StartCodeAutolearn but also hands over an image from the request.
        result.Success = iface_.StartCodeAutolearnWithImage(args.Parameters, args.Image);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StartCodeAutolearnWithImage", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void NextCodeAutolearnResult_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        NextCodeAutolearnResult_args args = new NextCodeAutolearnResult_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        NextCodeAutolearnResult_result result = new NextCodeAutolearnResult_result();
        // No arguments; each call asks the implementation for its next code learning result and
        // sends it back under the caller's seqid.
        result.Success = iface_.NextCodeAutolearnResult();
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("NextCodeAutolearnResult", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }
    }
  }
}
