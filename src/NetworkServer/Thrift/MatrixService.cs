/*
 * Client stubs that turn each matrix device operation into a blocking request and reply exchange
 * over Thrift protocols. Each public operation calls its send_ method, then its recv_ method. The
 * send_ method writes a Call message carrying the operation name and seqid_, fills the matching
 * _args struct, serializes it and flushes the transport. The recv_ method reads the reply,
 * rethrows an Exception reply as a TApplicationException, and otherwise reads the matching _result
 * struct and returns its Success value, throwing MissingResult when none was sent. Input and
 * output protocols and seqid_ come from the BaseDeviceService.Client base, which this class
 * extends. Replies are read in order off one input stream, so each send_ must be followed by its
 * own recv_ before another call starts.
 */
namespace NetworkServer.Thrift
{

  /// <summary>
  /// Matrix device services
  /// </summary>
  public partial class MatrixService {
    public partial class Client : BaseDeviceService.Client, MatrixService.Iface, BaseDeviceService.Iface {
      /// <summary>
      /// Uses one protocol for both directions, so requests and replies share the same protocol
      /// object and transport. Writing and reading then alternate on it, which is why every
      /// operation reads its whole reply before the next request is written.
      /// </summary>
      public Client(global::Thrift.Protocol.TProtocol prot) : this(prot, prot)
      {
      }

      /// <summary>
      /// Passes separate input and output protocols to the base client, which keeps them as iprot_
      /// and oprot_. Every send_ method here writes only to oprot_, and every recv_ method reads
      /// only from iprot_.
      /// </summary>
      public Client(global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot) : base(iprot, oprot)
      {
      }

      /// <summary>
      /// Get the decoding result
      /// </summary>
      public ResultResponse GetResult(ResultRequest resultRequest)
      {
        // The request is written and flushed completely before any reading starts. The thread then
        // blocks on the input protocol until the reply arrives or the transport itself gives up.
        send_GetResult(resultRequest);
        return recv_GetResult();
      }

      /// <summary>
      /// Writes the request only and returns at once. It can be called on its own, but
      /// recv_GetResult must then consume the reply before any other reply is read from the same
      /// stream.
      /// </summary>
      public void send_GetResult(ResultRequest resultRequest)
      {
        // The header names the remote operation with the literal "GetResult", and a Thrift server
        // dispatches on this name, so it must match the service method exactly. The sequence id is
        // taken from seqid_ as it stands and is not changed here.
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetResult", global::Thrift.Protocol.TMessageType.Call, seqid_));
        // Arguments travel inside a struct rather than as loose values. Here that struct has one
        // field, ResultRequest, which must be assigned before Write or it is not part of the
        // request.
        GetResult_args args = new GetResult_args();
        args.ResultRequest = resultRequest;
        // The args struct serializes itself onto the output protocol. Its Write, not the order of
        // the assignments above, decides how the fields are laid out on the wire.
        args.Write(oprot_);
        // Closes the message envelope opened by WriteMessageBegin. Begin and end calls must stay
        // paired, or the next request would be framed wrongly.
        oprot_.WriteMessageEnd();
        // Flush pushes any buffered bytes out to the transport. Without it a buffered transport
        // could hold the request back while recv_GetResult waits for a reply that never comes.
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads exactly one reply message from iprot_, so it must follow a matching send_GetResult.
      /// Reading a reply meant for another operation would parse the wrong result struct.
      /// </summary>
      public ResultResponse recv_GetResult()
      {
        // The reply header comes first. Its Type tells whether the body that follows is a normal
        // result struct or an application exception.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        // An Exception reply carries a TApplicationException body instead of a GetResult_result.
        // Reading the result struct at this point would misparse the stream.
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          // The message end is consumed before throwing, so the input stream stays aligned on the
          // next message for later calls on this client.
          iprot_.ReadMessageEnd();
          throw x;
        }
        // A fresh result struct is filled by Read. Its __isset flags record which fields were
        // actually present in the reply.
        GetResult_result result = new GetResult_result();
        result.Read(iprot_);
        // Ends the reply message before the success check, so the stream is aligned whether the
        // method then returns or throws.
        iprot_.ReadMessageEnd();
        // Success is returned only when the reply set it. A normal reply whose struct held no
        // success field falls through to the exception below.
        if (result.__isset.success) {
          return result.Success;
        }
        // Reached when the reply was a normal message but carried no success value. It is reported
        // as MissingResult, with the operation name in the message text.
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetResult failed: unknown result");
      }

      /// <summary>
      /// Get the matrix image from decoding
      /// </summary>
      public AcquireImageResult AcquireImage(int attIndex, short scalingFactor, short focusLine)
      {
        // scalingFactor and focusLine are 16-bit shorts, so a caller holding ints must cast them.
        // For example, 40000 under an unchecked cast becomes 40000 − 65536 = −25536 before it is
        // sent.
        send_AcquireImage(attIndex, scalingFactor, focusLine);
        return recv_AcquireImage();
      }

      public void send_AcquireImage(int attIndex, short scalingFactor, short focusLine)
      {
        // The envelope is built exactly as for GetResult. Only the operation name, the args type
        // and the fields filled in below differ between these request writers.
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("AcquireImage", global::Thrift.Protocol.TMessageType.Call, seqid_));
        AcquireImage_args args = new AcquireImage_args();
        // Each of the three arguments is copied into its field of AcquireImage_args. These
        // assignments must come before Write, or the values are not part of the serialized
        // request.
        args.AttIndex = attIndex;
        args.ScalingFactor = scalingFactor;
        args.FocusLine = focusLine;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Follows the same reply handling as recv_GetResult, but reads an AcquireImage_result and
      /// returns its AcquireImageResult.
      /// </summary>
      public AcquireImageResult recv_AcquireImage()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        AcquireImage_result result = new AcquireImage_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          // Whatever AcquireImageResult object the reply held is handed back as read. Its contents
          // are not checked here.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "AcquireImage failed: unknown result");
      }

      /// <summary>
      /// Set the extra image given by the network client
      /// </summary>
      public bool SetExtraImage(Image image)
      {
        // The image travels in full inside SetExtraImage_args, so the size of one request message
        // grows with the image. The returned bool comes from the reply, not from any local check.
        send_SetExtraImage(image);
        return recv_SetExtraImage();
      }

      public void send_SetExtraImage(Image image)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetExtraImage", global::Thrift.Protocol.TMessageType.Call, seqid_));
        SetExtraImage_args args = new SetExtraImage_args();
        args.Image = image;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads the bool answer to a SetExtraImage request, with the same exception and
      /// missing-result handling as the other recv_ methods.
      /// </summary>
      public bool recv_SetExtraImage()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetExtraImage_result result = new SetExtraImage_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          // False is returned only when the reply explicitly carried false. A reply with no
          // success field throws MissingResult instead of returning false.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "SetExtraImage failed: unknown result");
      }

      /// <summary>
      /// Get scaled and/or transformed extra image
      /// </summary>
      public GetExtraImageResult GetExtraImage(short scalingFactor)
      {
        // Only scalingFactor is sent. No image data travels in this request, and the scaled image
        // comes back inside the GetExtraImageResult reply.
        send_GetExtraImage(scalingFactor);
        return recv_GetExtraImage();
      }

      public void send_GetExtraImage(short scalingFactor)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetExtraImage", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetExtraImage_args args = new GetExtraImage_args();
        args.ScalingFactor = scalingFactor;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public GetExtraImageResult recv_GetExtraImage()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetExtraImage_result result = new GetExtraImage_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetExtraImage failed: unknown result");
      }

      /// <summary>
      /// Get the decoding result on the extra image
      /// </summary>
      public ResultResponse GetResultOnExtraImage(ResultRequest resultRequest, int attIndex, int decodingTimeout)
      {
        // Sends the ResultRequest struct together with attIndex and decodingTimeout as ints. The
        // client still blocks until the reply arrives, however long the remote side takes.
        send_GetResultOnExtraImage(resultRequest, attIndex, decodingTimeout);
        return recv_GetResultOnExtraImage();
      }

      public void send_GetResultOnExtraImage(ResultRequest resultRequest, int attIndex, int decodingTimeout)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetResultOnExtraImage", global::Thrift.Protocol.TMessageType.Call, seqid_));
        // All three values share one args struct, so they are written as a single message and
        // cannot be sent separately.
        GetResultOnExtraImage_args args = new GetResultOnExtraImage_args();
        args.ResultRequest = resultRequest;
        args.AttIndex = attIndex;
        args.DecodingTimeout = decodingTimeout;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ResultResponse recv_GetResultOnExtraImage()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetResultOnExtraImage_result result = new GetResultOnExtraImage_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetResultOnExtraImage failed: unknown result");
      }

      /// <summary>
      /// Get one line of the extra image
      /// </summary>
      public byte[] GetExtraImageLine(short focusLine)
      {
        // Sends one short, focusLine, and returns the byte array from the reply as it was read,
        // with no length or format check on this side.
        send_GetExtraImageLine(focusLine);
        return recv_GetExtraImageLine();
      }

      public void send_GetExtraImageLine(short focusLine)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetExtraImageLine", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetExtraImageLine_args args = new GetExtraImageLine_args();
        args.FocusLine = focusLine;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// The success value here is a byte array rather than a struct. The same rule applies: only a
      /// reply that set it returns, and any other normal reply throws MissingResult.
      /// </summary>
      public byte[] recv_GetExtraImageLine()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetExtraImageLine_result result = new GetExtraImageLine_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetExtraImageLine failed: unknown result");
      }

      /// <summary>
      /// Start photometry autolearn
      /// </summary>
      public ReturnType StartPhotometryAutolearn(int iarId, int maxExposureTime)
      {
        // Starts an autolearn session on the remote side. Nothing in this client enforces an order
        // between starting, polling partial results, stopping and fetching the final result: each
        // is an independent request and reply.
        send_StartPhotometryAutolearn(iarId, maxExposureTime);
        return recv_StartPhotometryAutolearn();
      }

      public void send_StartPhotometryAutolearn(int iarId, int maxExposureTime)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StartPhotometryAutolearn", global::Thrift.Protocol.TMessageType.Call, seqid_));
        StartPhotometryAutolearn_args args = new StartPhotometryAutolearn_args();
        // iarId and maxExposureTime are both ints in StartPhotometryAutolearn_args. The reply is a
        // ReturnType value rather than a bool.
        args.IarId = iarId;
        args.MaxExposureTime = maxExposureTime;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_StartPhotometryAutolearn()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        StartPhotometryAutolearn_result result = new StartPhotometryAutolearn_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "StartPhotometryAutolearn failed: unknown result");
      }

      /// <summary>
      /// Get the next photometry autolearn result
      /// </summary>
      public IARAutolearnPartialResult GetNextPhotometryAutolearnPartialResult(short scalingFactor, short focusLine)
      {
        // Each call fetches one partial result in one full round trip. Polling N times costs N
        // request and reply exchanges on this client.
        send_GetNextPhotometryAutolearnPartialResult(scalingFactor, focusLine);
        return recv_GetNextPhotometryAutolearnPartialResult();
      }

      public void send_GetNextPhotometryAutolearnPartialResult(short scalingFactor, short focusLine)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetNextPhotometryAutolearnPartialResult", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetNextPhotometryAutolearnPartialResult_args args = new GetNextPhotometryAutolearnPartialResult_args();
        args.ScalingFactor = scalingFactor;
        args.FocusLine = focusLine;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns one IARAutolearnPartialResult per call. The focus variant further down shares this
      /// return type but sends fewer arguments.
      /// </summary>
      public IARAutolearnPartialResult recv_GetNextPhotometryAutolearnPartialResult()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetNextPhotometryAutolearnPartialResult_result result = new GetNextPhotometryAutolearnPartialResult_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetNextPhotometryAutolearnPartialResult failed: unknown result");
      }

      /// <summary>
      /// Stop the photometry autolearn
      /// </summary>
      public ReturnType StopPhotometryAutolearn()
      {
        // Takes no arguments, but still performs a full round trip and returns the ReturnType
        // reported in the reply.
        send_StopPhotometryAutolearn();
        return recv_StopPhotometryAutolearn();
      }

      public void send_StopPhotometryAutolearn()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StopPhotometryAutolearn", global::Thrift.Protocol.TMessageType.Call, seqid_));
        // An empty args struct is still written, because a Thrift server reads a struct body for
        // every call, even when it has no fields.
        StopPhotometryAutolearn_args args = new StopPhotometryAutolearn_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_StopPhotometryAutolearn()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        StopPhotometryAutolearn_result result = new StopPhotometryAutolearn_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "StopPhotometryAutolearn failed: unknown result");
      }

      /// <summary>
      /// Get the final photometry autolearn result after end of process
      /// </summary>
      public PhotometryAutolearnResult GetPhotometryAutolearnResult(short scalingFactor, short focusLine)
      {
        // Sends the same scalingFactor and focusLine pair as the partial-result call, as two
        // shorts, and returns a PhotometryAutolearnResult.
        send_GetPhotometryAutolearnResult(scalingFactor, focusLine);
        return recv_GetPhotometryAutolearnResult();
      }

      public void send_GetPhotometryAutolearnResult(short scalingFactor, short focusLine)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetPhotometryAutolearnResult", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetPhotometryAutolearnResult_args args = new GetPhotometryAutolearnResult_args();
        args.ScalingFactor = scalingFactor;
        args.FocusLine = focusLine;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public PhotometryAutolearnResult recv_GetPhotometryAutolearnResult()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetPhotometryAutolearnResult_result result = new GetPhotometryAutolearnResult_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetPhotometryAutolearnResult failed: unknown result");
      }

      /// <summary>
      /// Start focus autolearn
      /// </summary>
      public ReturnType StartFocusAutolearn(int iarId)
      {
        // Unlike the photometry start, only iarId is sent. There is no exposure-time argument in
        // StartFocusAutolearn_args.
        send_StartFocusAutolearn(iarId);
        return recv_StartFocusAutolearn();
      }

      public void send_StartFocusAutolearn(int iarId)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StartFocusAutolearn", global::Thrift.Protocol.TMessageType.Call, seqid_));
        StartFocusAutolearn_args args = new StartFocusAutolearn_args();
        args.IarId = iarId;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_StartFocusAutolearn()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        StartFocusAutolearn_result result = new StartFocusAutolearn_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "StartFocusAutolearn failed: unknown result");
      }

      /// <summary>
      /// Get the next focus autolearn result
      /// </summary>
      public IARAutolearnPartialResult GetNextFocusAutolearnPartialResult(short scalingFactor)
      {
        // Focus partial results take only scalingFactor, with no focusLine field in the args.
        send_GetNextFocusAutolearnPartialResult(scalingFactor);
        return recv_GetNextFocusAutolearnPartialResult();
      }

      public void send_GetNextFocusAutolearnPartialResult(short scalingFactor)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetNextFocusAutolearnPartialResult", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetNextFocusAutolearnPartialResult_args args = new GetNextFocusAutolearnPartialResult_args();
        args.ScalingFactor = scalingFactor;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public IARAutolearnPartialResult recv_GetNextFocusAutolearnPartialResult()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetNextFocusAutolearnPartialResult_result result = new GetNextFocusAutolearnPartialResult_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetNextFocusAutolearnPartialResult failed: unknown result");
      }

      /// <summary>
      /// Stop the focus autolearn
      /// </summary>
      public ReturnType StopFocusAutolearn()
      {
        // Like the photometry stop, it sends an empty args struct and returns the ReturnType from
        // the reply.
        send_StopFocusAutolearn();
        return recv_StopFocusAutolearn();
      }

      public void send_StopFocusAutolearn()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StopFocusAutolearn", global::Thrift.Protocol.TMessageType.Call, seqid_));
        StopFocusAutolearn_args args = new StopFocusAutolearn_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_StopFocusAutolearn()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        StopFocusAutolearn_result result = new StopFocusAutolearn_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "StopFocusAutolearn failed: unknown result");
      }

      /// <summary>
      /// Get the final focus autolearn result after end of process
      /// </summary>
      public FocusAutolearnResult GetFocusAutolearnResult(short scalingFactor)
      {
        // Returns a FocusAutolearnResult, a different type from the photometry final result,
        // though both requests carry scalingFactor.
        send_GetFocusAutolearnResult(scalingFactor);
        return recv_GetFocusAutolearnResult();
      }

      public void send_GetFocusAutolearnResult(short scalingFactor)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetFocusAutolearnResult", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetFocusAutolearnResult_args args = new GetFocusAutolearnResult_args();
        args.ScalingFactor = scalingFactor;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public FocusAutolearnResult recv_GetFocusAutolearnResult()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetFocusAutolearnResult_result result = new GetFocusAutolearnResult_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetFocusAutolearnResult failed: unknown result");
      }

      /// <summary>
      /// Start code autolearn
      /// </summary>
      public StartCodeAutolearnResult StartCodeAutolearn(StartCodeAutolearnParameters parameters)
      {
        // StartCodeAutolearn returns a StartCodeAutolearnResult struct, while
        // StartCodeAutolearnWithImage below returns only a ReturnType.
        send_StartCodeAutolearn(parameters);
        return recv_StartCodeAutolearn();
      }

      public void send_StartCodeAutolearn(StartCodeAutolearnParameters parameters)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StartCodeAutolearn", global::Thrift.Protocol.TMessageType.Call, seqid_));
        StartCodeAutolearn_args args = new StartCodeAutolearn_args();
        // The whole StartCodeAutolearnParameters struct is nested inside the args struct and
        // serialized with it.
        args.Parameters = parameters;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public StartCodeAutolearnResult recv_StartCodeAutolearn()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        StartCodeAutolearn_result result = new StartCodeAutolearn_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "StartCodeAutolearn failed: unknown result");
      }

      /// <summary>
      /// Start code autolearn on one image
      /// </summary>
      public ReturnType StartCodeAutolearnWithImage(StartCodeAutolearnParameters parameters, Image image)
      {
        // Sends the same parameter type as StartCodeAutolearn plus one full image. Both are
        // serialized into a single request message.
        send_StartCodeAutolearnWithImage(parameters, image);
        return recv_StartCodeAutolearnWithImage();
      }

      public void send_StartCodeAutolearnWithImage(StartCodeAutolearnParameters parameters, Image image)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StartCodeAutolearnWithImage", global::Thrift.Protocol.TMessageType.Call, seqid_));
        StartCodeAutolearnWithImage_args args = new StartCodeAutolearnWithImage_args();
        // Both fields are set before Write, so the parameters and the image always travel together
        // in one request.
        args.Parameters = parameters;
        args.Image = image;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_StartCodeAutolearnWithImage()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        StartCodeAutolearnWithImage_result result = new StartCodeAutolearnWithImage_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "StartCodeAutolearnWithImage failed: unknown result");
      }

      /// <summary>
      /// Get next code autolearn result
      /// </summary>
      public NextCodeAutolearnResult NextCodeAutolearnResult()
      {
        // Takes no arguments. Each call sends a new NextCodeAutolearnResult request and returns
        // the one result struct carried in its reply.
        send_NextCodeAutolearnResult();
        return recv_NextCodeAutolearnResult();
      }

      public void send_NextCodeAutolearnResult()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("NextCodeAutolearnResult", global::Thrift.Protocol.TMessageType.Call, seqid_));
        // The args struct has no fields here, yet it is still written so the request body has the
        // struct the protocol expects.
        NextCodeAutolearnResult_args args = new NextCodeAutolearnResult_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public NextCodeAutolearnResult recv_NextCodeAutolearnResult()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        NextCodeAutolearnResult_result result = new NextCodeAutolearnResult_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "NextCodeAutolearnResult failed: unknown result");
      }

      /// <summary>
      /// Stop code autolearn
      /// </summary>
      public ReturnType StopCodeAutolearn()
      {
        // Sends an empty request and returns the ReturnType reply, following the same stop pattern
        // as the photometry and focus sessions.
        send_StopCodeAutolearn();
        return recv_StopCodeAutolearn();
      }

      public void send_StopCodeAutolearn()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StopCodeAutolearn", global::Thrift.Protocol.TMessageType.Call, seqid_));
        StopCodeAutolearn_args args = new StopCodeAutolearn_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_StopCodeAutolearn()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        StopCodeAutolearn_result result = new StopCodeAutolearn_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "StopCodeAutolearn failed: unknown result");
      }

      /// <summary>
      /// Get final code autolearn result
      /// </summary>
      public EndCodeAutolearnResult EndCodeAutolearn(EndCodeAutolearnParameters parameters)
      {
        // Sends its own EndCodeAutolearnParameters struct, a different type from the start
        // parameters, and returns an EndCodeAutolearnResult.
        send_EndCodeAutolearn(parameters);
        return recv_EndCodeAutolearn();
      }

      public void send_EndCodeAutolearn(EndCodeAutolearnParameters parameters)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("EndCodeAutolearn", global::Thrift.Protocol.TMessageType.Call, seqid_));
        EndCodeAutolearn_args args = new EndCodeAutolearn_args();
        args.Parameters = parameters;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public EndCodeAutolearnResult recv_EndCodeAutolearn()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        EndCodeAutolearn_result result = new EndCodeAutolearn_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "EndCodeAutolearn failed: unknown result");
      }

      /// <summary>
      /// Get results from slave
      /// </summary>
      public byte[] GetResultSlave(string jobName, string netAddress)
      {
        // jobName and netAddress go out as two string fields. The reply is returned as a raw byte
        // array, with no decoding done in this client.
        send_GetResultSlave(jobName, netAddress);
        return recv_GetResultSlave();
      }

      public void send_GetResultSlave(string jobName, string netAddress)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetResultSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetResultSlave_args args = new GetResultSlave_args();
        args.JobName = jobName;
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Uses the same missing-result rule as the other recv_ methods: an empty or unset byte array
      /// field in a normal reply throws rather than returning null.
      /// </summary>
      public byte[] recv_GetResultSlave()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetResultSlave_result result = new GetResultSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetResultSlave failed: unknown result");
      }

      /// <summary>
      /// Set the packtrack position
      /// </summary>
      public bool SetPackTrackDevicePosition(DevicePosition position, bool isMirrored)
      {
        // position and isMirrored are sent together in one args struct. The bool returned is the
        // value carried in the reply, and a reply without it throws.
        send_SetPackTrackDevicePosition(position, isMirrored);
        return recv_SetPackTrackDevicePosition();
      }

      public void send_SetPackTrackDevicePosition(DevicePosition position, bool isMirrored)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetPackTrackDevicePosition", global::Thrift.Protocol.TMessageType.Call, seqid_));
        SetPackTrackDevicePosition_args args = new SetPackTrackDevicePosition_args();
        args.Position = position;
        args.IsMirrored = isMirrored;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads the bool reply for SetPackTrackDevicePosition. As with SetExtraImage, false is
      /// returned only when the reply explicitly carried false.
      /// </summary>
      public bool recv_SetPackTrackDevicePosition()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetPackTrackDevicePosition_result result = new SetPackTrackDevicePosition_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "SetPackTrackDevicePosition failed: unknown result");
      }

      /// <summary>
      /// Lets the user calibrate manually the device against packtrack
      /// </summary>
      public PackTrackCalibrationResult CalibratePackTrack(Image image, PackTrackPlane plane, int offsetX, int offsetY, int offsetZ)
      {
        // Sends the image, the plane and three int offsets in one request, then reads the
        // PackTrackCalibrationResult reply through a matching send and receive pair, like every
        // other operation.
        send_CalibratePackTrack(image, plane, offsetX, offsetY, offsetZ);
        return recv_CalibratePackTrack();
      }
    }
  }
}
