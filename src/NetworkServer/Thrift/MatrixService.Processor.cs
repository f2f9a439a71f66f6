/*
 * Turns incoming Thrift requests for Matrix device calls into calls on the handler held in iface_,
 * and writes the replies. Each X_Process method follows the same order: read X_args from iprot,
 * end the request message, call the matching handler method with the decoded fields, store its
 * return value in X_result.Success, then write a Reply message tagged with the caller's seqid and
 * flush oprot. The class extends BaseDeviceService.Processor, which covers the base device calls.
 * None of these methods catches exceptions, so a failure while reading or inside the handler
 * leaves the method before any reply is written.
 */
namespace NetworkServer.Thrift
{
  public partial class MatrixService {
    public partial class Processor : BaseDeviceService.Processor, global::Thrift.TProcessor {
      /// <summary>
      /// Handles ApplyPackTrackCalibration, which has no inputs. The args struct is still read so
      /// that its empty field list and Thrift stop marker are consumed from iprot before the reply
      /// is built.
      /// </summary>
      public void ApplyPackTrackCalibration_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        ApplyPackTrackCalibration_args args = new ApplyPackTrackCalibration_args();
        args.Read(iprot);
        // Ending the request message before the handler runs means the input side of this call is
        // fully consumed, whatever the handler does next.
        iprot.ReadMessageEnd();
        ApplyPackTrackCalibration_result result = new ApplyPackTrackCalibration_result();
        // The handler's bool is the whole reply payload; no other result field is set here.
        result.Success = iface_.ApplyPackTrackCalibration();
        // The name must match the one the client sent, and seqid is echoed unchanged. For example,
        // a request with seqid 12 gets a Reply tagged 12, which is how the client pairs the answer
        // with its pending call.
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("ApplyPackTrackCalibration", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        // Without the flush, the reply could stay in a buffered transport and the client would
        // keep waiting.
        oprot.Transport.Flush();
      }

      /// <summary>
      /// A query with no arguments; the PackTrackCalibrationInfo object the handler returns is
      /// serialized as it is into the Success field.
      /// </summary>
      public void GetLastPackTrackCalibrationInfo_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetLastPackTrackCalibrationInfo_args args = new GetLastPackTrackCalibrationInfo_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetLastPackTrackCalibrationInfo_result result = new GetLastPackTrackCalibrationInfo_result();
        result.Success = iface_.GetLastPackTrackCalibrationInfo();
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetLastPackTrackCalibrationInfo", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Slave variant whose only decoded input is NetAddress, passed straight through; what the
      /// address designates is up to the handler.
      /// </summary>
      public void GetLastPackTrackCalibrationInfoSlave_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetLastPackTrackCalibrationInfoSlave_args args = new GetLastPackTrackCalibrationInfoSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetLastPackTrackCalibrationInfoSlave_result result = new GetLastPackTrackCalibrationInfoSlave_result();
        result.Success = iface_.GetLastPackTrackCalibrationInfoSlave(args.NetAddress);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetLastPackTrackCalibrationInfoSlave", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Three inputs are decoded from one args struct and passed by position: Plane first, then X
      /// and Y. Swapping X and Y here would still compile but would transpose the pixel.
      /// </summary>
      public void PixelToPlaneCoordinates_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        PixelToPlaneCoordinates_args args = new PixelToPlaneCoordinates_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        PixelToPlaneCoordinates_result result = new PixelToPlaneCoordinates_result();
        result.Success = iface_.PixelToPlaneCoordinates(args.Plane, args.X, args.Y);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("PixelToPlaneCoordinates", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Calls RunPpiAutolearn synchronously within this request, so the reply is sent only after
      /// the handler returns its PpiAutolearnReturn.
      /// </summary>
      public void RunPpiAutolearn_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        RunPpiAutolearn_args args = new RunPpiAutolearn_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        RunPpiAutolearn_result result = new RunPpiAutolearn_result();
        result.Success = iface_.RunPpiAutolearn();
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("RunPpiAutolearn", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Starts a DPM autolearn with the decoded Parameters struct. Progress, result, stop and end
      /// each arrive as separate requests, handled by the methods below.
      /// </summary>
      public void StartDPMAutolearn_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        StartDPMAutolearn_args args = new StartDPMAutolearn_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        StartDPMAutolearn_result result = new StartDPMAutolearn_result();
        result.Success = iface_.StartDPMAutolearn(args.Parameters);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StartDPMAutolearn", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// A polled call: each request builds a fresh args and result pair, so this class carries
      /// nothing over from one poll to the next.
      /// </summary>
      public void GetDPMAutolearnProgress_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetDPMAutolearnProgress_args args = new GetDPMAutolearnProgress_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetDPMAutolearnProgress_result result = new GetDPMAutolearnProgress_result();
        result.Success = iface_.GetDPMAutolearnProgress();
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetDPMAutolearnProgress", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns whatever DPMAutolearnResult the handler holds when the request arrives; this
      /// method adds no waiting and no state check.
      /// </summary>
      public void GetDPMAutolearnResult_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetDPMAutolearnResult_args args = new GetDPMAutolearnResult_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetDPMAutolearnResult_result result = new GetDPMAutolearnResult_result();
        result.Success = iface_.GetDPMAutolearnResult();
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetDPMAutolearnResult", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// The bool from StopDPMAutolearn goes back unchanged, and how to read false is left to the
      /// client.
      /// </summary>
      public void StopDPMAutolearn_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        StopDPMAutolearn_args args = new StopDPMAutolearn_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        StopDPMAutolearn_result result = new StopDPMAutolearn_result();
        result.Success = iface_.StopDPMAutolearn();
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StopDPMAutolearn", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Like StartDPMAutolearn, this passes args.Parameters through, here typed as
      /// EndDPMAutolearnParameters.
      /// </summary>
      public void EndDPMAutolearn_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        EndDPMAutolearn_args args = new EndDPMAutolearn_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        EndDPMAutolearn_result result = new EndDPMAutolearn_result();
        result.Success = iface_.EndDPMAutolearn(args.Parameters);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("EndDPMAutolearn", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's int count. This call and GetRamImageBufferNextFile are independent
      /// requests, so any link between the count and the files handed out is kept by the handler.
      /// </summary>
      public void GetRamImageBufferFilesCount_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetRamImageBufferFilesCount_args args = new GetRamImageBufferFilesCount_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetRamImageBufferFilesCount_result result = new GetRamImageBufferFilesCount_result();
        result.Success = iface_.GetRamImageBufferFilesCount();
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetRamImageBufferFilesCount", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Each request yields one RamImageBufferFile from the handler. There is no loop here, so
      /// reading several files takes several requests.
      /// </summary>
      public void GetRamImageBufferNextFile_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetRamImageBufferNextFile_args args = new GetRamImageBufferNextFile_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetRamImageBufferNextFile_result result = new GetRamImageBufferNextFile_result();
        result.Success = iface_.GetRamImageBufferNextFile();
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetRamImageBufferNextFile", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Local illuminator query with no inputs. GetIlluminatorInfoSlave differs only by forwarding
      /// NetAddress.
      /// </summary>
      public void GetIlluminatorInfo_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetIlluminatorInfo_args args = new GetIlluminatorInfo_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetIlluminatorInfo_result result = new GetIlluminatorInfo_result();
        result.Success = iface_.GetIlluminatorInfo();
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetIlluminatorInfo", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes the decoded NetAddress string to the handler unchanged; the address is not parsed
      /// or checked here.
      /// </summary>
      public void GetIlluminatorInfoSlave_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetIlluminatorInfoSlave_args args = new GetIlluminatorInfoSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetIlluminatorInfoSlave_result result = new GetIlluminatorInfoSlave_result();
        result.Success = iface_.GetIlluminatorInfoSlave(args.NetAddress);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetIlluminatorInfoSlave", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// The part number arrives as a string field and is handed over without conversion; the
      /// handler's bool becomes the reply.
      /// </summary>
      public void SetUserIlluminator_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        SetUserIlluminator_args args = new SetUserIlluminator_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetUserIlluminator_result result = new SetUserIlluminator_result();
        result.Success = iface_.SetUserIlluminator(args.IlluminatorPartNumberString);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetUserIlluminator", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Two strings are passed in the Iface order, part number first and NetAddress second.
      /// Because both are strings, a swapped order would still compile.
      /// </summary>
      public void SetUserIlluminatorSlave_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        SetUserIlluminatorSlave_args args = new SetUserIlluminatorSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetUserIlluminatorSlave_result result = new SetUserIlluminatorSlave_result();
        result.Success = iface_.SetUserIlluminatorSlave(args.IlluminatorPartNumberString, args.NetAddress);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetUserIlluminatorSlave", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// args.Read decodes the whole Image struct from iprot before the handler sees it, so a large
      /// image is read in full before any reply work starts.
      /// </summary>
      public void SetNextImageToBeAcquired_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        SetNextImageToBeAcquired_args args = new SetNextImageToBeAcquired_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetNextImageToBeAcquired_result result = new SetNextImageToBeAcquired_result();
        result.Success = iface_.SetNextImageToBeAcquired(args.NextImage);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetNextImageToBeAcquired", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the handler's Roi; it opens the group of LQL recalibration calls handled by the
      /// methods that follow.
      /// </summary>
      public void GetLqlRecalibrationRoi_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetLqlRecalibrationRoi_args args = new GetLqlRecalibrationRoi_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetLqlRecalibrationRoi_result result = new GetLqlRecalibrationRoi_result();
        result.Success = iface_.GetLqlRecalibrationRoi();
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetLqlRecalibrationRoi", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// No inputs; the MinMaxLqlCorrection object is returned to the client exactly as the handler
      /// builds it.
      /// </summary>
      public void GetMinMaxLqlCorrection_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetMinMaxLqlCorrection_args args = new GetMinMaxLqlCorrection_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetMinMaxLqlCorrection_result result = new GetMinMaxLqlCorrection_result();
        result.Success = iface_.GetMinMaxLqlCorrection();
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetMinMaxLqlCorrection", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// IarId is the single int input, forwarded as decoded; the handler's bool is the only thing
      /// written back.
      /// </summary>
      public void StartLqlRecalibration_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        StartLqlRecalibration_args args = new StartLqlRecalibration_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        StartLqlRecalibration_result result = new StartLqlRecalibration_result();
        result.Success = iface_.StartLqlRecalibration(args.IarId);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StartLqlRecalibration", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// ScalingFactor is read as a short, so the client's value must fit in 16 bits. For example,
      /// 2 passes through, while 40000 cannot be sent at all.
      /// </summary>
      public void GetLqlRecalibrationResult_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetLqlRecalibrationResult_args args = new GetLqlRecalibrationResult_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetLqlRecalibrationResult_result result = new GetLqlRecalibrationResult_result();
        result.Success = iface_.GetLqlRecalibrationResult(args.ScalingFactor);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetLqlRecalibrationResult", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Takes no inputs; the stop request and its bool reply use the same read-call-reply shape as
      /// the start call above.
      /// </summary>
      public void StopLqlRecalibration_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        StopLqlRecalibration_args args = new StopLqlRecalibration_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        StopLqlRecalibration_result result = new StopLqlRecalibration_result();
        result.Success = iface_.StopLqlRecalibration();
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StopLqlRecalibration", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// MilliVolt is an int decoded from the request and forwarded unchanged. This method applies
      /// no range check, so a value such as -500 reaches the handler exactly as sent.
      /// </summary>
      public void SetTemporaryLqlCorrection_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        SetTemporaryLqlCorrection_args args = new SetTemporaryLqlCorrection_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetTemporaryLqlCorrection_result result = new SetTemporaryLqlCorrection_result();
        result.Success = iface_.SetTemporaryLqlCorrection(args.MilliVolt);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetTemporaryLqlCorrection", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// A query about the permanent LQL correction table; apart from the handler call, this method
      /// changes nothing.
      /// </summary>
      public void IsPermanentLqlCorrectionTablePresent_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        IsPermanentLqlCorrectionTablePresent_args args = new IsPermanentLqlCorrectionTablePresent_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        IsPermanentLqlCorrectionTablePresent_result result = new IsPermanentLqlCorrectionTablePresent_result();
        result.Success = iface_.IsPermanentLqlCorrectionTablePresent();
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("IsPermanentLqlCorrectionTablePresent", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Clear, save and cancel below share this exact shape, with no inputs and a bool reply. They
      /// differ only in the handler method they call and the reply name they write.
      /// </summary>
      public void ClearPermanentLqlCorrectionTable_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        ClearPermanentLqlCorrectionTable_args args = new ClearPermanentLqlCorrectionTable_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        ClearPermanentLqlCorrectionTable_result result = new ClearPermanentLqlCorrectionTable_result();
        result.Success = iface_.ClearPermanentLqlCorrectionTable();
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("ClearPermanentLqlCorrectionTable", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SaveTemporaryLqlCorrectionTable_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        SaveTemporaryLqlCorrectionTable_args args = new SaveTemporaryLqlCorrectionTable_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SaveTemporaryLqlCorrectionTable_result result = new SaveTemporaryLqlCorrectionTable_result();
        result.Success = iface_.SaveTemporaryLqlCorrectionTable();
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SaveTemporaryLqlCorrectionTable", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void CancelTemporaryLqlCorrectionTable_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        CancelTemporaryLqlCorrectionTable_args args = new CancelTemporaryLqlCorrectionTable_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        CancelTemporaryLqlCorrectionTable_result result = new CancelTemporaryLqlCorrectionTable_result();
        result.Success = iface_.CancelTemporaryLqlCorrectionTable();
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("CancelTemporaryLqlCorrectionTable", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// The ReturnType value the handler gives back is stored in Success and written like every
      /// other reply.
      /// </summary>
      public void StopCodeAutolearn_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        StopCodeAutolearn_args args = new StopCodeAutolearn_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        StopCodeAutolearn_result result = new StopCodeAutolearn_result();
        result.Success = iface_.StopCodeAutolearn();
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StopCodeAutolearn", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes EndCodeAutolearnParameters and returns EndCodeAutolearnResult, mirroring
      /// EndDPMAutolearn above.
      /// </summary>
      public void EndCodeAutolearn_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        EndCodeAutolearn_args args = new EndCodeAutolearn_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        EndCodeAutolearn_result result = new EndCodeAutolearn_result();
        result.Success = iface_.EndCodeAutolearn(args.Parameters);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("EndCodeAutolearn", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// JobName and NetAddress are both strings, passed in that order. The reply carries the
      /// handler's byte array as it is, with no framing added here.
      /// </summary>
      public void GetResultSlave_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        GetResultSlave_args args = new GetResultSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetResultSlave_result result = new GetResultSlave_result();
        result.Success = iface_.GetResultSlave(args.JobName, args.NetAddress);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetResultSlave", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Position, a DevicePosition, and IsMirrored, a bool, are handed to the handler together in
      /// one call, so both settings travel in a single request.
      /// </summary>
      public void SetPackTrackDevicePosition_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        SetPackTrackDevicePosition_args args = new SetPackTrackDevicePosition_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetPackTrackDevicePosition_result result = new SetPackTrackDevicePosition_result();
        result.Success = iface_.SetPackTrackDevicePosition(args.Position, args.IsMirrored);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetPackTrackDevicePosition", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Has the longest argument list here. Image, Plane, OffsetX, OffsetY and OffsetZ are passed
      /// in that order, so offsets 10, 0 and -5 arrive as offsetX=10, offsetY=0 and offsetZ=-5.
      /// </summary>
      public void CalibratePackTrack_Process(int seqid, global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) 
      {
        CalibratePackTrack_args args = new CalibratePackTrack_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        CalibratePackTrack_result result = new CalibratePackTrack_result();
        // The three offsets are adjacent ints, so a reordering here would compile silently; keep
        // them aligned with the Iface signature.
        result.Success = iface_.CalibratePackTrack(args.Image, args.Plane, args.OffsetX, args.OffsetY, args.OffsetZ);
        oprot.WriteMessageBegin(new global::Thrift.Protocol.TMessage("CalibratePackTrack", global::Thrift.Protocol.TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }
    }
  }
}
