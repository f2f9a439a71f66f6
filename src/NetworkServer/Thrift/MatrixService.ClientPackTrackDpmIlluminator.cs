/*
 * Blocking client calls for a remote MatrixService peer, built on the Apache Thrift protocol
 * classes; the operations cover pack-track calibration, DPM autolearn, a RAM image buffer,
 * illuminator selection and LQL recalibration. Each plain-named method runs its send_ method,
 * which writes a Call message named after the operation, fills an _args struct, writes it to
 * oprot_ and flushes, and then its recv_ method, which reads the reply from iprot_. Every recv_
 * rethrows a server Exception message as TApplicationException, returns the Success field of the
 * matching _result struct, or throws MissingResult when that field was not set. Because recv_
 * reads whatever message arrives next on iprot_, each send_ must be followed by its own recv_
 * before another call starts.
 */
namespace NetworkServer.Thrift {
  public partial class MatrixService {
    public partial class Client : BaseDeviceService.Client, MatrixService.Iface, BaseDeviceService.Iface {
      /// <summary>
      /// Copies all five arguments into a CalibratePackTrack_args struct and writes it as one
      /// request. The three offsets go out as plain ints with no range check here, so a value such
      /// as offsetZ = -15 reaches the peer unchanged. The reply is read separately by
      /// recv_CalibratePackTrack.
      /// </summary>
      public void send_CalibratePackTrack(Image image, PackTrackPlane plane, int offsetX, int offsetY, int offsetZ) {
        // The header is written before the argument struct so the peer can read the operation name
        // and seqid_ before any fields. The name string must match the server's operation name
        // exactly, or the call cannot be routed.
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("CalibratePackTrack", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.CalibratePackTrack_args args = new MatrixService.CalibratePackTrack_args();
        args.Image = image;
        args.Plane = plane;
        args.OffsetX = offsetX;
        args.OffsetY = offsetY;
        args.OffsetZ = offsetZ;
        // Only fields assigned before this line are serialized; assigning another property of args
        // after Write would not reach the peer.
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        // Flushing pushes any buffered request bytes out to the peer. Without it the request could
        // stay in the buffer while the matching recv_ blocks waiting for a reply that was never
        // asked for.
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads one reply message and turns it into either a PackTrackCalibrationResult or an
      /// exception. It does not send anything, so it must run only after send_CalibratePackTrack,
      /// and only once per request.
      /// </summary>
      public PackTrackCalibrationResult recv_CalibratePackTrack() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        // A failure raised on the server side arrives as a message of type Exception instead of a
        // result struct, so it has to be detected before the result struct is parsed.
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          // The message end is consumed before throwing so that iprot_ stays on a message
          // boundary; skipping it would leave unread bytes that the next recv_ would misparse.
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.CalibratePackTrack_result result = new MatrixService.CalibratePackTrack_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // The isset flag records whether the reply actually carried a success field. Checking it
        // keeps a missing value from being returned as an ordinary null result.
        if (result.__isset.success) {
          return result.Success;
        }
        // Reached when the reply was read without error but held no success field; the caller gets
        // an exception instead of a default value.
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "CalibratePackTrack failed: unknown result");
      }

      /// <summary>
      /// Takes no arguments and returns the peer's bool answer. A false return is a real reply,
      /// while transport or server failures surface as exceptions thrown from
      /// recv_ApplyPackTrackCalibration.
      /// </summary>
      public bool ApplyPackTrackCalibration() {
        send_ApplyPackTrackCalibration();
        return recv_ApplyPackTrackCalibration();
      }

      public void send_ApplyPackTrackCalibration() {
        // Even with no arguments, an empty args struct is written, because the message body is
        // expected to contain a struct after the header.
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("ApplyPackTrackCalibration", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.ApplyPackTrackCalibration_args args = new MatrixService.ApplyPackTrackCalibration_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads the bool reply for ApplyPackTrackCalibration; it must be the next read on iprot_
      /// after the matching send_.
      /// </summary>
      public bool recv_ApplyPackTrackCalibration() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.ApplyPackTrackCalibration_result result = new MatrixService.ApplyPackTrackCalibration_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // Without this flag a reply lacking the field would read as the bool default false,
        // indistinguishable from a genuine false; with it, the missing case throws at the line
        // below instead.
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "ApplyPackTrackCalibration failed: unknown result");
      }

      /// <summary>
      /// Fetches the peer's last pack-track calibration info in a single round trip. The client
      /// keeps no copy, so every call asks the peer again.
      /// </summary>
      public PackTrackCalibrationInfo GetLastPackTrackCalibrationInfo() {
        send_GetLastPackTrackCalibrationInfo();
        return recv_GetLastPackTrackCalibrationInfo();
      }

      /// <summary>
      /// The request carries only the operation name and seqid_, because the args struct has no
      /// fields to set.
      /// </summary>
      public void send_GetLastPackTrackCalibrationInfo() {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetLastPackTrackCalibrationInfo", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.GetLastPackTrackCalibrationInfo_args args = new MatrixService.GetLastPackTrackCalibrationInfo_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// A reply without a success field, or an Exception message, never yields a
      /// PackTrackCalibrationInfo here; both paths throw.
      /// </summary>
      public PackTrackCalibrationInfo recv_GetLastPackTrackCalibrationInfo() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.GetLastPackTrackCalibrationInfo_result result = new MatrixService.GetLastPackTrackCalibrationInfo_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetLastPackTrackCalibrationInfo failed: unknown result");
      }

      /// <summary>
      /// Same reply type as GetLastPackTrackCalibrationInfo, but the request also carries
      /// netAddress. The client neither checks nor parses the address string; it is sent exactly as
      /// given.
      /// </summary>
      public PackTrackCalibrationInfo GetLastPackTrackCalibrationInfoSlave(string netAddress) {
        send_GetLastPackTrackCalibrationInfoSlave(netAddress);
        return recv_GetLastPackTrackCalibrationInfoSlave();
      }

      public void send_GetLastPackTrackCalibrationInfoSlave(string netAddress) {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetLastPackTrackCalibrationInfoSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.GetLastPackTrackCalibrationInfoSlave_args args = new MatrixService.GetLastPackTrackCalibrationInfoSlave_args();
        // netAddress is the only argument field; a null or empty string is passed to Write
        // unchanged.
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads the reply to send_GetLastPackTrackCalibrationInfoSlave; reading it after a different
      /// request would misinterpret that request's reply.
      /// </summary>
      public PackTrackCalibrationInfo recv_GetLastPackTrackCalibrationInfoSlave() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.GetLastPackTrackCalibrationInfoSlave_result result = new MatrixService.GetLastPackTrackCalibrationInfoSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetLastPackTrackCalibrationInfoSlave failed: unknown result");
      }

      /// <summary>
      /// Sends a plane and a pixel position and returns the peer's conversion result. For example
      /// (plane, 640, 480) goes out as three fields; no coordinate arithmetic happens on this side.
      /// </summary>
      public PixelToPlaneCoordinatesResult PixelToPlaneCoordinates(PackTrackPlane plane, int x, int y) {
        send_PixelToPlaneCoordinates(plane, x, y);
        return recv_PixelToPlaneCoordinates();
      }

      /// <summary>
      /// x and y are copied into the args without bounds checks, so negative or out-of-image pixels
      /// are left for the peer to handle.
      /// </summary>
      public void send_PixelToPlaneCoordinates(PackTrackPlane plane, int x, int y) {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("PixelToPlaneCoordinates", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.PixelToPlaneCoordinates_args args = new MatrixService.PixelToPlaneCoordinates_args();
        args.Plane = plane;
        args.X = x;
        args.Y = y;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns the PixelToPlaneCoordinatesResult exactly as read from the reply struct.
      /// </summary>
      public PixelToPlaneCoordinatesResult recv_PixelToPlaneCoordinates() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.PixelToPlaneCoordinates_result result = new MatrixService.PixelToPlaneCoordinates_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "PixelToPlaneCoordinates failed: unknown result");
      }

      /// <summary>
      /// The calling thread waits inside recv_RunPpiAutolearn until the whole reply has been read,
      /// so this call blocks for as long as the peer takes to answer.
      /// </summary>
      public PpiAutolearnReturn RunPpiAutolearn() {
        send_RunPpiAutolearn();
        return recv_RunPpiAutolearn();
      }

      /// <summary>
      /// No arguments are sent; any settings that affect the autolearn run are not part of this
      /// request.
      /// </summary>
      public void send_RunPpiAutolearn() {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("RunPpiAutolearn", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.RunPpiAutolearn_args args = new MatrixService.RunPpiAutolearn_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns the PpiAutolearnReturn from the reply, or throws on an Exception message or a
      /// missing result.
      /// </summary>
      public PpiAutolearnReturn recv_RunPpiAutolearn() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.RunPpiAutolearn_result result = new MatrixService.RunPpiAutolearn_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "RunPpiAutolearn failed: unknown result");
      }

      /// <summary>
      /// First of the DPM autolearn calls. The client holds no state between StartDPMAutolearn,
      /// GetDPMAutolearnProgress, GetDPMAutolearnResult, StopDPMAutolearn and EndDPMAutolearn, so
      /// their order is not enforced here.
      /// </summary>
      public StartDPMAutolearnResult StartDPMAutolearn(StartDPMAutolearnParameters parameters) {
        send_StartDPMAutolearn(parameters);
        return recv_StartDPMAutolearn();
      }

      public void send_StartDPMAutolearn(StartDPMAutolearnParameters parameters) {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StartDPMAutolearn", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.StartDPMAutolearn_args args = new MatrixService.StartDPMAutolearn_args();
        // The parameters object is assigned by reference and serialized only when args.Write runs
        // on the next line.
        args.Parameters = parameters;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads the StartDPMAutolearnResult reply; its content, not an exception, is what reports
      /// how the start request went.
      /// </summary>
      public StartDPMAutolearnResult recv_StartDPMAutolearn() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.StartDPMAutolearn_result result = new MatrixService.StartDPMAutolearn_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "StartDPMAutolearn failed: unknown result");
      }

      /// <summary>
      /// Suitable for polling because each call is an independent round trip with no arguments;
      /// every poll costs one request and one reply on the shared connection.
      /// </summary>
      public DPMAutolearnProgress GetDPMAutolearnProgress() {
        send_GetDPMAutolearnProgress();
        return recv_GetDPMAutolearnProgress();
      }

      /// <summary>
      /// Writes an empty args struct after the header, as with every no-argument operation in this
      /// class.
      /// </summary>
      public void send_GetDPMAutolearnProgress() {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetDPMAutolearnProgress", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.GetDPMAutolearnProgress_args args = new MatrixService.GetDPMAutolearnProgress_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns a fresh DPMAutolearnProgress read from this reply; nothing from earlier polls is
      /// reused.
      /// </summary>
      public DPMAutolearnProgress recv_GetDPMAutolearnProgress() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.GetDPMAutolearnProgress_result result = new MatrixService.GetDPMAutolearnProgress_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetDPMAutolearnProgress failed: unknown result");
      }

      /// <summary>
      /// Asks the peer for the DPM autolearn result in one round trip; the client does not check
      /// whether a run was started first.
      /// </summary>
      public DPMAutolearnResult GetDPMAutolearnResult() {
        send_GetDPMAutolearnResult();
        return recv_GetDPMAutolearnResult();
      }

      /// <summary>
      /// The request is identical on every call, so repeated calls may receive different replies
      /// only because of state held by the peer.
      /// </summary>
      public void send_GetDPMAutolearnResult() {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetDPMAutolearnResult", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.GetDPMAutolearnResult_args args = new MatrixService.GetDPMAutolearnResult_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads the DPMAutolearnResult reply belonging to the most recent
      /// send_GetDPMAutolearnResult.
      /// </summary>
      public DPMAutolearnResult recv_GetDPMAutolearnResult() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.GetDPMAutolearnResult_result result = new MatrixService.GetDPMAutolearnResult_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetDPMAutolearnResult failed: unknown result");
      }

      /// <summary>
      /// Returns the peer's bool answer to the stop request; false is a valid reply and does not
      /// throw.
      /// </summary>
      public bool StopDPMAutolearn() {
        send_StopDPMAutolearn();
        return recv_StopDPMAutolearn();
      }

      /// <summary>
      /// No parameters are sent with the stop request.
      /// </summary>
      public void send_StopDPMAutolearn() {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StopDPMAutolearn", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.StopDPMAutolearn_args args = new MatrixService.StopDPMAutolearn_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// The isset check separates a real false from a reply whose success field is absent.
      /// </summary>
      public bool recv_StopDPMAutolearn() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.StopDPMAutolearn_result result = new MatrixService.StopDPMAutolearn_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "StopDPMAutolearn failed: unknown result");
      }

      /// <summary>
      /// Unlike StopDPMAutolearn, this call carries an EndDPMAutolearnParameters object and returns
      /// a structured result instead of a bool.
      /// </summary>
      public EndDPMAutolearnResult EndDPMAutolearn(EndDPMAutolearnParameters parameters) {
        send_EndDPMAutolearn(parameters);
        return recv_EndDPMAutolearn();
      }

      /// <summary>
      /// The parameters are written as a single field of EndDPMAutolearn_args.
      /// </summary>
      public void send_EndDPMAutolearn(EndDPMAutolearnParameters parameters) {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("EndDPMAutolearn", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.EndDPMAutolearn_args args = new MatrixService.EndDPMAutolearn_args();
        args.Parameters = parameters;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads the EndDPMAutolearnResult reply; on an Exception message the protocol is advanced
      /// past the message end before the throw.
      /// </summary>
      public EndDPMAutolearnResult recv_EndDPMAutolearn() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.EndDPMAutolearn_result result = new MatrixService.EndDPMAutolearn_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "EndDPMAutolearn failed: unknown result");
      }

      /// <summary>
      /// Returns the count reported by the peer. A count of 0 is a valid reply; a reply with no
      /// success field throws instead of returning 0.
      /// </summary>
      public int GetRamImageBufferFilesCount() {
        send_GetRamImageBufferFilesCount();
        return recv_GetRamImageBufferFilesCount();
      }

      /// <summary>
      /// The count request has no arguments, so the reply depends only on the peer's current state.
      /// </summary>
      public void send_GetRamImageBufferFilesCount() {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetRamImageBufferFilesCount", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.GetRamImageBufferFilesCount_args args = new MatrixService.GetRamImageBufferFilesCount_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Without the isset check an absent field would read as the int default 0, looking like an
      /// empty buffer; the flag keeps the two cases apart.
      /// </summary>
      public int recv_GetRamImageBufferFilesCount() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.GetRamImageBufferFilesCount_result result = new MatrixService.GetRamImageBufferFilesCount_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetRamImageBufferFilesCount failed: unknown result");
      }

      /// <summary>
      /// Takes no arguments, so the client does not tell the peer which file it wants; successive
      /// calls send identical requests and rely on the peer to decide which file comes next.
      /// </summary>
      public RamImageBufferFile GetRamImageBufferNextFile() {
        send_GetRamImageBufferNextFile();
        return recv_GetRamImageBufferNextFile();
      }

      /// <summary>
      /// The header and empty args are written exactly as for the count request; only the operation
      /// name differs.
      /// </summary>
      public void send_GetRamImageBufferNextFile() {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetRamImageBufferNextFile", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.GetRamImageBufferNextFile_args args = new MatrixService.GetRamImageBufferNextFile_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns the RamImageBufferFile from this reply as read; the client does no caching or
      /// ordering of files.
      /// </summary>
      public RamImageBufferFile recv_GetRamImageBufferNextFile() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.GetRamImageBufferNextFile_result result = new MatrixService.GetRamImageBufferNextFile_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetRamImageBufferNextFile failed: unknown result");
      }

      /// <summary>
      /// Reads illuminator info for the peer this client is connected to; the Slave variant below
      /// addresses another unit by netAddress.
      /// </summary>
      public IlluminatorInfo GetIlluminatorInfo() {
        send_GetIlluminatorInfo();
        return recv_GetIlluminatorInfo();
      }

      /// <summary>
      /// No arguments; the reply type is shared with GetIlluminatorInfoSlave.
      /// </summary>
      public void send_GetIlluminatorInfo() {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetIlluminatorInfo", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.GetIlluminatorInfo_args args = new MatrixService.GetIlluminatorInfo_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns the IlluminatorInfo from the reply or throws; it never returns a value built on
      /// the client side.
      /// </summary>
      public IlluminatorInfo recv_GetIlluminatorInfo() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.GetIlluminatorInfo_result result = new MatrixService.GetIlluminatorInfo_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetIlluminatorInfo failed: unknown result");
      }

      /// <summary>
      /// Same request as GetIlluminatorInfo plus a netAddress string, which is sent unchanged and
      /// never parsed here.
      /// </summary>
      public IlluminatorInfo GetIlluminatorInfoSlave(string netAddress) {
        send_GetIlluminatorInfoSlave(netAddress);
        return recv_GetIlluminatorInfoSlave();
      }

      public void send_GetIlluminatorInfoSlave(string netAddress) {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetIlluminatorInfoSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.GetIlluminatorInfoSlave_args args = new MatrixService.GetIlluminatorInfoSlave_args();
        // The address is the only field set; an empty string is not rejected on this side.
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads the reply to send_GetIlluminatorInfoSlave; the message is parsed as
      /// GetIlluminatorInfoSlave_result.
      /// </summary>
      public IlluminatorInfo recv_GetIlluminatorInfoSlave() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.GetIlluminatorInfoSlave_result result = new MatrixService.GetIlluminatorInfoSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetIlluminatorInfoSlave failed: unknown result");
      }

      /// <summary>
      /// Sends the illuminator part number as a string and returns the peer's bool answer. The
      /// client does not validate the string's format.
      /// </summary>
      public bool SetUserIlluminator(string illuminatorPartNumberString) {
        send_SetUserIlluminator(illuminatorPartNumberString);
        return recv_SetUserIlluminator();
      }

      public void send_SetUserIlluminator(string illuminatorPartNumberString) {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetUserIlluminator", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.SetUserIlluminator_args args = new MatrixService.SetUserIlluminator_args();
        // The part number is copied as given; trimming or case changes, if any, are not done here.
        args.IlluminatorPartNumberString = illuminatorPartNumberString;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// A false reply comes back as false, while a reply missing its success field throws
      /// MissingResult.
      /// </summary>
      public bool recv_SetUserIlluminator() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.SetUserIlluminator_result result = new MatrixService.SetUserIlluminator_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "SetUserIlluminator failed: unknown result");
      }

      /// <summary>
      /// Combines the two arguments of SetUserIlluminator and the Slave address into one request.
      /// </summary>
      public bool SetUserIlluminatorSlave(string illuminatorPartNumberString, string netAddress) {
        send_SetUserIlluminatorSlave(illuminatorPartNumberString, netAddress);
        return recv_SetUserIlluminatorSlave();
      }

      public void send_SetUserIlluminatorSlave(string illuminatorPartNumberString, string netAddress) {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetUserIlluminatorSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.SetUserIlluminatorSlave_args args = new MatrixService.SetUserIlluminatorSlave_args();
        args.IlluminatorPartNumberString = illuminatorPartNumberString;
        // Both string fields are set before Write, and their assignment order does not matter
        // because fields are written as a struct, not by call order.
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns the bool reply of the Slave set call, with the same exception handling as every
      /// other recv_ here.
      /// </summary>
      public bool recv_SetUserIlluminatorSlave() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.SetUserIlluminatorSlave_result result = new MatrixService.SetUserIlluminatorSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "SetUserIlluminatorSlave failed: unknown result");
      }

      /// <summary>
      /// Sends a whole Image object and returns the peer's bool answer; the image is serialized
      /// into the request body, so large images make large requests.
      /// </summary>
      public bool SetNextImageToBeAcquired(Image nextImage) {
        send_SetNextImageToBeAcquired(nextImage);
        return recv_SetNextImageToBeAcquired();
      }

      public void send_SetNextImageToBeAcquired(Image nextImage) {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetNextImageToBeAcquired", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.SetNextImageToBeAcquired_args args = new MatrixService.SetNextImageToBeAcquired_args();
        // nextImage is assigned by reference; changing the Image after Write has no effect on the
        // request already written.
        args.NextImage = nextImage;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Only the bool answer comes back; the image itself is not returned.
      /// </summary>
      public bool recv_SetNextImageToBeAcquired() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.SetNextImageToBeAcquired_result result = new MatrixService.SetNextImageToBeAcquired_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "SetNextImageToBeAcquired failed: unknown result");
      }

      /// <summary>
      /// Asks the peer for the ROI used by LQL recalibration; no arguments are sent.
      /// </summary>
      public Roi GetLqlRecalibrationRoi() {
        send_GetLqlRecalibrationRoi();
        return recv_GetLqlRecalibrationRoi();
      }

      /// <summary>
      /// The request body is the empty GetLqlRecalibrationRoi_args struct.
      /// </summary>
      public void send_GetLqlRecalibrationRoi() {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetLqlRecalibrationRoi", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.GetLqlRecalibrationRoi_args args = new MatrixService.GetLqlRecalibrationRoi_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns the Roi from the reply, or throws if the reply is an Exception message or has no
      /// success field.
      /// </summary>
      public Roi recv_GetLqlRecalibrationRoi() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.GetLqlRecalibrationRoi_result result = new MatrixService.GetLqlRecalibrationRoi_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetLqlRecalibrationRoi failed: unknown result");
      }

      /// <summary>
      /// Fetches the minimum and maximum LQL correction values from the peer in one round trip.
      /// </summary>
      public MinMaxLqlCorrection GetMinMaxLqlCorrection() {
        send_GetMinMaxLqlCorrection();
        return recv_GetMinMaxLqlCorrection();
      }

      /// <summary>
      /// No arguments; the bounds returned depend only on the peer.
      /// </summary>
      public void send_GetMinMaxLqlCorrection() {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetMinMaxLqlCorrection", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.GetMinMaxLqlCorrection_args args = new MatrixService.GetMinMaxLqlCorrection_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns the MinMaxLqlCorrection read from the reply, without client-side checks on its
      /// values.
      /// </summary>
      public MinMaxLqlCorrection recv_GetMinMaxLqlCorrection() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.GetMinMaxLqlCorrection_result result = new MatrixService.GetMinMaxLqlCorrection_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetMinMaxLqlCorrection failed: unknown result");
      }

      /// <summary>
      /// Sends one int id and returns the peer's bool answer to the start request; the id is not
      /// range-checked here.
      /// </summary>
      public bool StartLqlRecalibration(int iarId) {
        send_StartLqlRecalibration(iarId);
        return recv_StartLqlRecalibration();
      }

      public void send_StartLqlRecalibration(int iarId) {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StartLqlRecalibration", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.StartLqlRecalibration_args args = new MatrixService.StartLqlRecalibration_args();
        // iarId is the only argument field; a value such as 0 or -1 is sent as given.
        args.IarId = iarId;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads the bool reply for StartLqlRecalibration, which must be the next message on iprot_.
      /// </summary>
      public bool recv_StartLqlRecalibration() {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        MatrixService.StartLqlRecalibration_result result = new MatrixService.StartLqlRecalibration_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "StartLqlRecalibration failed: unknown result");
      }

      /// <summary>
      /// The argument is a short, so only values from -32768 to 32767 can be passed; a caller
      /// holding an int such as 40000 must narrow it before calling.
      /// </summary>
      public LqlRecalibrationResult GetLqlRecalibrationResult(short scalingFactor) {
        send_GetLqlRecalibrationResult(scalingFactor);
        return recv_GetLqlRecalibrationResult();
      }

      public void send_GetLqlRecalibrationResult(short scalingFactor) {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetLqlRecalibrationResult", global::Thrift.Protocol.TMessageType.Call, seqid_));
        MatrixService.GetLqlRecalibrationResult_args args = new MatrixService.GetLqlRecalibrationResult_args();
        // The scaling factor is stored in the args before Write, as the only field of the request.
        args.ScalingFactor = scalingFactor;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        // The flush ends the request here; reading its reply is a separate step done by
        // recv_GetLqlRecalibrationResult.
        oprot_.Transport.Flush();
      }
    }
  }
}
