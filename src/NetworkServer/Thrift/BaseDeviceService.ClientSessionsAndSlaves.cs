/*
 * Client-side stubs for a Thrift RPC service that covers plugin info, sessions, configuration
 * status, environments, jobs and parameters, on the local device and on slaves reached by a
 * network address. Each public method writes a call message to oprot_ and then blocks while it
 * reads the reply from iprot_. A send_ method opens a message that carries the operation name, the
 * Call type and seqid_, fills and writes a per-operation args struct, closes the message and
 * flushes the transport. The matching recv_ method reads one reply. An Exception-typed reply
 * becomes a thrown TApplicationException. Otherwise the success field of a per-operation result
 * struct becomes the return value, or a MissingResult exception when that field is absent. All
 * methods share iprot_, oprot_ and seqid_, so each send_ must be followed by its own recv_ before
 * another call starts on the same client.
 */
namespace NetworkServer.Thrift
{
  /// <summary>
  /// Base device service for all devices (field cameras, cluster, single cameras, ...)
  /// </summary>
  public partial class BaseDeviceService
  {
    /// <summary>
    /// Base client
    /// </summary>
    public partial class Client
      : Iface
    {

      /// <summary>
      //  / Returns generic info about the plugin.
      /// </summary>
      public PluginInfo recv_GetPluginInfo()
      {
        // Reads the reply to a GetPluginInfo call already written on this client. Replies are
        // taken from iprot_ in stream order and only the message type is checked, not the name or
        // sequence id. Calling this without a prior send, or after another operation's send,
        // therefore parses whichever message comes next.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        // An Exception-typed reply carries a TApplicationException body instead of a result
        // struct, so it has to be read with TApplicationException.Read rather than with
        // GetPluginInfo_result.
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          // The message is closed before the throw so that iprot_ stays positioned at the start of
          // the next message. The same client can then still be used after the caller catches the
          // exception.
          iprot_.ReadMessageEnd();
          throw x;
        }
        // A new result struct is created for every reply. Its Read fills Success and sets
        // __isset.success only when the success field is actually present in the incoming struct.
        global::NetworkServer.Thrift.BaseDeviceService.GetPluginInfo_result result = new global::NetworkServer.Thrift.BaseDeviceService.GetPluginInfo_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // The decision rests on __isset.success, not on the value itself. A reply that lacks the
        // field is reported as an error even though Success would simply hold its default.
        if (result.__isset.success)
        {
          return result.Success;
        }
        // Reached when the reply is a normal message whose result struct carried no success field.
        // The operation name in the text tells the caller which call failed.
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetPluginInfo failed: unknown result");
      }

      /// <summary>
      //  / Test method for the service
      /// </summary>
      public bool ShowMe(bool active)
      {
        // This is a synchronous round trip: send_ShowMe writes and flushes the call, then
        // recv_ShowMe blocks until a reply is read. Example: ShowMe(true) writes a ShowMe call
        // whose args hold Active = true, and returns the bool from the reply's success field.
        send_ShowMe(active);
        return recv_ShowMe();
      }

      public void send_ShowMe(bool active)
      {
        // The header names the operation as a string, and the receiving side dispatches on that
        // name, so it must match the service's operation name exactly. seqid_ is used as it
        // stands; this method does not change it.
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("ShowMe", global::Thrift.Protocol.TMessageType.Call, seqid_));
        // The args struct is created per call, so no argument values carry over from one call to
        // the next.
        global::NetworkServer.Thrift.BaseDeviceService.ShowMe_args args = new global::NetworkServer.Thrift.BaseDeviceService.ShowMe_args();
        args.Active = active;
        // args.Write serialises the struct's fields to oprot_. It must run between
        // WriteMessageBegin and WriteMessageEnd so the fields form the body of this message.
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        // Flush pushes buffered bytes to the peer. Without it a buffering transport could hold the
        // call back while recv_ShowMe waits for a reply that never comes.
        oprot_.Transport.Flush();
      }

      public bool recv_ShowMe()
      {
        // Expects the reply to the ShowMe call just sent. Only the message type is inspected
        // before the body is parsed as ShowMe_result.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          // The server-side error is rebuilt from the stream and rethrown unchanged, after the
          // message end is read.
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.ShowMe_result result = new global::NetworkServer.Thrift.BaseDeviceService.ShowMe_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // A bool result shows why the flag is needed: without the __isset check, a reply missing
        // the field would be indistinguishable from a genuine false.
        if (result.__isset.success)
        {
          return result.Success;
        }
        // Thrown only for a well-formed reply that carries neither an exception message nor a
        // success value.
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "ShowMe failed: unknown result");
      }

      /// <summary>
      //  / Test function for the cluster
      /// </summary>
      public bool ShowMeSlave(bool active, string netAddress)
      {
        // netAddress is passed through unchanged; this client neither interprets nor checks it.
        // Example: ShowMeSlave(false, addr) writes a ShowMeSlave call with Active = false and
        // NetAddress = addr, and returns the reply's bool.
        send_ShowMeSlave(active, netAddress);
        return recv_ShowMeSlave();
      }

      public void send_ShowMeSlave(bool active, string netAddress)
      {
        // Uses the operation name ShowMeSlave, which is distinct from ShowMe, so the receiving
        // side routes the call to the slave variant.
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("ShowMeSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        global::NetworkServer.Thrift.BaseDeviceService.ShowMeSlave_args args = new global::NetworkServer.Thrift.BaseDeviceService.ShowMeSlave_args();
        args.Active = active;
        // NetAddress is the only field that distinguishes this call's arguments from those of
        // ShowMe.
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        // Flushed at once, because the caller blocks in recv_ShowMeSlave right after this returns.
        oprot_.Transport.Flush();
      }

      public bool recv_ShowMeSlave()
      {
        // Reads the next message on iprot_ as the ShowMeSlave reply. Calls on one client must not
        // overlap, because send and recv share the same protocol objects.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          // The input stream is already past the message end here, so a caller that catches this
          // exception can issue the next call.
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.ShowMeSlave_result result = new global::NetworkServer.Thrift.BaseDeviceService.ShowMeSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success)
        {
          // Returns the slave result bool only when the field was present in the reply.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "ShowMeSlave failed: unknown result");
      }

      /// <summary>
      //  / Get a compiled template which was transfered to the calling client
      /// </summary>
      public byte[] GetCompiledTemplateSlave(string templateName, string netAddress)
      {
        // The template name and the slave address are both sent as plain strings. The result is a
        // raw byte array, and this client does not decode it.
        send_GetCompiledTemplateSlave(templateName, netAddress);
        return recv_GetCompiledTemplateSlave();
      }

      public void send_GetCompiledTemplateSlave(string templateName, string netAddress)
      {
        // The call header for GetCompiledTemplateSlave uses the current seqid_ and the Call
        // message type.
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetCompiledTemplateSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        global::NetworkServer.Thrift.BaseDeviceService.GetCompiledTemplateSlave_args args = new global::NetworkServer.Thrift.BaseDeviceService.GetCompiledTemplateSlave_args();
        // The two string fields are stored on the args struct; the order of these assignments does
        // not affect what args.Write emits.
        args.TemplateName = templateName;
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public byte[] recv_GetCompiledTemplateSlave()
      {
        // Reads the next reply from iprot_ and assumes it belongs to the GetCompiledTemplateSlave
        // call just sent.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.GetCompiledTemplateSlave_result result = new global::NetworkServer.Thrift.BaseDeviceService.GetCompiledTemplateSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // Success is checked through the isset flag, so an empty array returned by the server
        // counts as a result, while an absent field does not.
        if (result.__isset.success)
        {
          // The bytes are returned exactly as read from the reply; interpreting the compiled
          // template is left to the caller.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetCompiledTemplateSlave failed: unknown result");
      }

      /// <summary>
      //  / Receive the current job from the calling cluster / field camera / camera
      //  /  returns the ReturnType and marshalled CameraConfigurationTypes.CameraJob
      /// </summary>
      public byte[] GetCurrentJobSlave(string netAddress)
      {
        // Returns one byte array from the reply. Any splitting of a status from the marshalled
        // job, or any unmarshalling, happens outside this client.
        send_GetCurrentJobSlave(netAddress);
        return recv_GetCurrentJobSlave();
      }

      public void send_GetCurrentJobSlave(string netAddress)
      {
        // netAddress is the only argument; the message name GetCurrentJobSlave selects the
        // operation on the receiving side.
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetCurrentJobSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        global::NetworkServer.Thrift.BaseDeviceService.GetCurrentJobSlave_args args = new global::NetworkServer.Thrift.BaseDeviceService.GetCurrentJobSlave_args();
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public byte[] recv_GetCurrentJobSlave()
      {
        // Reads the reply for GetCurrentJobSlave, rethrowing an exception reply after closing its
        // message.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.GetCurrentJobSlave_result result = new global::NetworkServer.Thrift.BaseDeviceService.GetCurrentJobSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success)
        {
          // The job bytes are handed back as read, with no check that they hold a marshalled job.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetCurrentJobSlave failed: unknown result");
      }

      /// <summary>
      //  / Sends a new job to the calling cluster / field camera / camera
      ///  jobInstance is expected to be a marshalled NetworkServer.CameraConfigurationTypes.CameraJob
      /// </summary>
      public ReturnType SetCurrentJobSlave(byte[] jobInstance, string netAddress)
      {
        // jobInstance is sent byte for byte as given. This client does not verify that it is a
        // marshalled job, so malformed bytes are only rejected, if at all, by the receiver.
        send_SetCurrentJobSlave(jobInstance, netAddress);
        return recv_SetCurrentJobSlave();
      }

      public void send_SetCurrentJobSlave(byte[] jobInstance, string netAddress)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetCurrentJobSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        global::NetworkServer.Thrift.BaseDeviceService.SetCurrentJobSlave_args args = new global::NetworkServer.Thrift.BaseDeviceService.SetCurrentJobSlave_args();
        // The job bytes and the target address travel together in one args struct, so one call
        // targets exactly one slave.
        args.JobInstance = jobInstance;
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        // Flushing completes the call before the blocking read in recv_SetCurrentJobSlave begins.
        oprot_.Transport.Flush();
      }

      public ReturnType recv_SetCurrentJobSlave()
      {
        // A transport or protocol error on this read propagates out of the method, because nothing
        // here catches it.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.SetCurrentJobSlave_result result = new global::NetworkServer.Thrift.BaseDeviceService.SetCurrentJobSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success)
        {
          // The ReturnType from the reply is the only status this method reports back; any failure
          // detail beyond it arrives as an exception.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "SetCurrentJobSlave failed: unknown result");
      }

      /// <summary>
      //  / Sets a single parameter by shortcut (used by the cluster synchronisation)
      /// </summary>
      public ReturnType SetParameterSlave(string parameterShortcut, string parameterValue, string netAddress)
      {
        // Sets one parameter on one slave in a single round trip. Example:
        // SetParameterSlave(shortcut, value, addr) writes three string fields and returns the
        // ReturnType from the reply.
        send_SetParameterSlave(parameterShortcut, parameterValue, netAddress);
        return recv_SetParameterSlave();
      }

      public void send_SetParameterSlave(string parameterShortcut, string parameterValue, string netAddress)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetParameterSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        global::NetworkServer.Thrift.BaseDeviceService.SetParameterSlave_args args = new global::NetworkServer.Thrift.BaseDeviceService.SetParameterSlave_args();
        // All three values are strings; the parameter value is not converted or validated on this
        // side.
        args.ParameterShortcut = parameterShortcut;
        args.ParameterValue = parameterValue;
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_SetParameterSlave()
      {
        // Reads the SetParameterSlave reply and applies the usual exception and missing-result
        // checks.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.SetParameterSlave_result result = new global::NetworkServer.Thrift.BaseDeviceService.SetParameterSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success)
        {
          // Returned only when the reply's result struct carried its success field.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "SetParameterSlave failed: unknown result");
      }

      /// <summary>
      //  / Sets a single parameter (using a XPath expression)
      /// </summary>
      public ReturnType SetParameterByXPathSlave(string xPath, string parameterValue, string netAddress)
      {
        // The XPath expression is sent as an opaque string; no XPath parsing or validation happens
        // in this client.
        send_SetParameterByXPathSlave(xPath, parameterValue, netAddress);
        return recv_SetParameterByXPathSlave();
      }

      public void send_SetParameterByXPathSlave(string xPath, string parameterValue, string netAddress)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetParameterByXPathSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        global::NetworkServer.Thrift.BaseDeviceService.SetParameterByXPathSlave_args args = new global::NetworkServer.Thrift.BaseDeviceService.SetParameterByXPathSlave_args();
        // XPath, value and slave address are placed in one args struct and written as one message
        // body.
        args.XPath = xPath;
        args.ParameterValue = parameterValue;
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_SetParameterByXPathSlave()
      {
        // The reply to SetParameterByXPathSlave is read next from iprot_. Issuing another call
        // before this read would let that call's reply be taken here instead.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.SetParameterByXPathSlave_result result = new global::NetworkServer.Thrift.BaseDeviceService.SetParameterByXPathSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success)
        {
          // The ReturnType comes from the server; the client adds no interpretation of it.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "SetParameterByXPathSlave failed: unknown result");
      }

      /// <summary>
      //  / Saves the calling cluster / field camera / camera job
      /// </summary>
      public ReturnType SaveCurrentJobSlave(string jobName, bool setAsStartupJob, string netAddress)
      {
        // jobName and setAsStartupJob are sent together, so saving and marking the job as the
        // startup job happen in one request.
        send_SaveCurrentJobSlave(jobName, setAsStartupJob, netAddress);
        return recv_SaveCurrentJobSlave();
      }

      public void send_SaveCurrentJobSlave(string jobName, bool setAsStartupJob, string netAddress)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SaveCurrentJobSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        global::NetworkServer.Thrift.BaseDeviceService.SaveCurrentJobSlave_args args = new global::NetworkServer.Thrift.BaseDeviceService.SaveCurrentJobSlave_args();
        args.JobName = jobName;
        // The bool flag is sent as its own field; a false value is still written and is not
        // omitted.
        args.SetAsStartupJob = setAsStartupJob;
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_SaveCurrentJobSlave()
      {
        // Waits for the SaveCurrentJobSlave reply on iprot_.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.SaveCurrentJobSlave_result result = new global::NetworkServer.Thrift.BaseDeviceService.SaveCurrentJobSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success)
        {
          // The save status is the reply's success value, returned only when the isset flag
          // confirms the field was read.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "SaveCurrentJobSlave failed: unknown result");
      }

      /// <summary>
      //  / Gets the current cluster table
      /// </summary>
      public ClusterTable GetClusterTable()
      {
        // Takes no arguments but still makes a full round trip: an empty call goes out, and the
        // ClusterTable is read from the reply.
        send_GetClusterTable();
        return recv_GetClusterTable();
      }

      public void send_GetClusterTable()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetClusterTable", global::Thrift.Protocol.TMessageType.Call, seqid_));
        // Even with no parameters, an empty args struct is written, because a Thrift call message
        // body is always a struct.
        global::NetworkServer.Thrift.BaseDeviceService.GetClusterTable_args args = new global::NetworkServer.Thrift.BaseDeviceService.GetClusterTable_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ClusterTable recv_GetClusterTable()
      {
        // Reads the reply to GetClusterTable; an exception reply is rethrown after its message is
        // closed.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.GetClusterTable_result result = new global::NetworkServer.Thrift.BaseDeviceService.GetClusterTable_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success)
        {
          // The ClusterTable object comes from the result struct's Read, so it is whatever the
          // server sent.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetClusterTable failed: unknown result");
      }

      /// <summary>
      //  / Starts a session and locks the configurator
      /// </summary>
      public ReturnType StartSession()
      {
        // This client keeps no record of an open session, so pairing StartSession with EndSession
        // is up to the caller.
        send_StartSession();
        return recv_StartSession();
      }

      public void send_StartSession()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StartSession", global::Thrift.Protocol.TMessageType.Call, seqid_));
        // The args struct has no fields, so only the message header and an empty struct are
        // written.
        global::NetworkServer.Thrift.BaseDeviceService.StartSession_args args = new global::NetworkServer.Thrift.BaseDeviceService.StartSession_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_StartSession()
      {
        // Reads the StartSession reply, which holds the ReturnType for the session request.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.StartSession_result result = new global::NetworkServer.Thrift.BaseDeviceService.StartSession_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success)
        {
          // Any ReturnType the server sent is returned as is; this method does not throw on a
          // non-success status value.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "StartSession failed: unknown result");
      }

      /// <summary>
      //  / Ends a session and unlocks the configurator
      /// </summary>
      public ReturnType EndSession()
      {
        // Sends EndSession with no arguments and returns the server's ReturnType. Nothing on the
        // client side is reset by this call.
        send_EndSession();
        return recv_EndSession();
      }

      public void send_EndSession()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("EndSession", global::Thrift.Protocol.TMessageType.Call, seqid_));
        // An empty args struct is written for this argument-free call.
        global::NetworkServer.Thrift.BaseDeviceService.EndSession_args args = new global::NetworkServer.Thrift.BaseDeviceService.EndSession_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_EndSession()
      {
        // Reads the EndSession reply from iprot_ and expects it to follow the EndSession call sent
        // just before.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.EndSession_result result = new global::NetworkServer.Thrift.BaseDeviceService.EndSession_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success)
        {
          // Returned only if the success field was present in the reply.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "EndSession failed: unknown result");
      }

      /// <summary>
      //  / Starts a session on the for a slave
      /// </summary>
      public ReturnType StartSessionSlave(string netAddress)
      {
        // The slave counterpart of StartSession, with the slave selected by netAddress. Example:
        // StartSessionSlave(addr) writes one string field and returns the reply's ReturnType.
        send_StartSessionSlave(netAddress);
        return recv_StartSessionSlave();
      }

      public void send_StartSessionSlave(string netAddress)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StartSessionSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        global::NetworkServer.Thrift.BaseDeviceService.StartSessionSlave_args args = new global::NetworkServer.Thrift.BaseDeviceService.StartSessionSlave_args();
        // The address is the only argument sent.
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_StartSessionSlave()
      {
        // Reads the StartSessionSlave reply; an exception-typed message is converted and rethrown.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.StartSessionSlave_result result = new global::NetworkServer.Thrift.BaseDeviceService.StartSessionSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success)
        {
          // The slave session status is returned as the server reported it.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "StartSessionSlave failed: unknown result");
      }

      /// <summary>
      //  / Ends a session on a slave
      /// </summary>
      public ReturnType EndSessionSlave(string netAddress)
      {
        // Ends a slave session by address. As with the local variant, no session state is tracked
        // in this client.
        send_EndSessionSlave(netAddress);
        return recv_EndSessionSlave();
      }

      public void send_EndSessionSlave(string netAddress)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("EndSessionSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        global::NetworkServer.Thrift.BaseDeviceService.EndSessionSlave_args args = new global::NetworkServer.Thrift.BaseDeviceService.EndSessionSlave_args();
        // The netAddress is copied into the args struct before the struct is written.
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_EndSessionSlave()
      {
        // Reads the EndSessionSlave reply following the call just flushed.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.EndSessionSlave_result result = new global::NetworkServer.Thrift.BaseDeviceService.EndSessionSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success)
        {
          // Returned only when the reply carried its success field.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "EndSessionSlave failed: unknown result");
      }

      /// <summary>
      //  / Changes the configuration status to free / time synchronisation / locked
      /// </summary>
      public ReturnType ChangeStatus(ConfigurationStatus status)
      {
        // The ConfigurationStatus value passed in is written as the Status field. No check is made
        // here on which status transitions are allowed.
        send_ChangeStatus(status);
        return recv_ChangeStatus();
      }

      public void send_ChangeStatus(ConfigurationStatus status)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("ChangeStatus", global::Thrift.Protocol.TMessageType.Call, seqid_));
        global::NetworkServer.Thrift.BaseDeviceService.ChangeStatus_args args = new global::NetworkServer.Thrift.BaseDeviceService.ChangeStatus_args();
        // Status is the sole argument for the local variant; ChangeStatusSlave adds a netAddress.
        args.Status = status;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_ChangeStatus()
      {
        // Reads the ChangeStatus reply and treats an Exception message as a thrown
        // TApplicationException.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.ChangeStatus_result result = new global::NetworkServer.Thrift.BaseDeviceService.ChangeStatus_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success)
        {
          // The ReturnType tells the caller whether the status change was accepted.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "ChangeStatus failed: unknown result");
      }

      /// <summary>
      //  / Changes the configuration status to free / time synchronisation / locked on a slave
      /// </summary>
      public ReturnType ChangeStatusSlave(ConfigurationStatus status, string netAddress)
      {
        // The same status change aimed at one slave. Example: ChangeStatusSlave(status, addr)
        // writes both fields in one ChangeStatusSlave call and returns one ReturnType.
        send_ChangeStatusSlave(status, netAddress);
        return recv_ChangeStatusSlave();
      }

      public void send_ChangeStatusSlave(ConfigurationStatus status, string netAddress)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("ChangeStatusSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        global::NetworkServer.Thrift.BaseDeviceService.ChangeStatusSlave_args args = new global::NetworkServer.Thrift.BaseDeviceService.ChangeStatusSlave_args();
        // Status and NetAddress are both stored on the args struct before the single Write.
        args.Status = status;
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_ChangeStatusSlave()
      {
        // Reads the ChangeStatusSlave reply from iprot_.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.ChangeStatusSlave_result result = new global::NetworkServer.Thrift.BaseDeviceService.ChangeStatusSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success)
        {
          // Returns the slave's ReturnType only when the field was present.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "ChangeStatusSlave failed: unknown result");
      }

      /// <summary>
      //  / Sets the environment for the cluster / field camera / camera
      /// </summary>
      public ReturnType SetEnvironment(byte[] environmentXml)
      {
        // environmentXml is sent as raw bytes; this client does not parse or check the XML.
        send_SetEnvironment(environmentXml);
        return recv_SetEnvironment();
      }

      public void send_SetEnvironment(byte[] environmentXml)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetEnvironment", global::Thrift.Protocol.TMessageType.Call, seqid_));
        global::NetworkServer.Thrift.BaseDeviceService.SetEnvironment_args args = new global::NetworkServer.Thrift.BaseDeviceService.SetEnvironment_args();
        // The byte array is assigned to the args struct as given.
        args.EnvironmentXml = environmentXml;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_SetEnvironment()
      {
        // Reads the SetEnvironment reply; errors reported by the server surface as a
        // TApplicationException.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.SetEnvironment_result result = new global::NetworkServer.Thrift.BaseDeviceService.SetEnvironment_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success)
        {
          // The ReturnType reports the outcome of applying the environment.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "SetEnvironment failed: unknown result");
      }

      /// <summary>
      //  / Sets a new environment on the slave
      /// </summary>
      public ReturnType SetEnvironmentSlave(byte[] environmentXml, string netAddress)
      {
        // Sends the environment bytes to the slave at netAddress in one call, and returns that
        // call's ReturnType.
        send_SetEnvironmentSlave(environmentXml, netAddress);
        return recv_SetEnvironmentSlave();
      }

      public void send_SetEnvironmentSlave(byte[] environmentXml, string netAddress)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetEnvironmentSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        global::NetworkServer.Thrift.BaseDeviceService.SetEnvironmentSlave_args args = new global::NetworkServer.Thrift.BaseDeviceService.SetEnvironmentSlave_args();
        // Both the environment bytes and the address go into the same args struct.
        args.EnvironmentXml = environmentXml;
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_SetEnvironmentSlave()
      {
        // Reads the SetEnvironmentSlave reply following the flushed call.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.SetEnvironmentSlave_result result = new global::NetworkServer.Thrift.BaseDeviceService.SetEnvironmentSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success)
        {
          // Returned only if the reply carried the success field.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "SetEnvironmentSlave failed: unknown result");
      }

      /// <summary>
      //  / Sends a new job
      ///  jobInstance is expected to be a marshalled NetworkServer.CameraConfigurationTypes.CameraJob
      /// </summary>
      public ReturnType SetCurrentJob(byte[] jobInstance)
      {
        // Sends the job bytes to the local device and returns only a ReturnType.
        // ConvertAndSetCurrentJob also returns job bytes.
        send_SetCurrentJob(jobInstance);
        return recv_SetCurrentJob();
      }

      public void send_SetCurrentJob(byte[] jobInstance)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetCurrentJob", global::Thrift.Protocol.TMessageType.Call, seqid_));
        global::NetworkServer.Thrift.BaseDeviceService.SetCurrentJob_args args = new global::NetworkServer.Thrift.BaseDeviceService.SetCurrentJob_args();
        // jobInstance is not inspected here; its contents matter only to the receiver.
        args.JobInstance = jobInstance;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_SetCurrentJob()
      {
        // Reads the SetCurrentJob reply and rethrows exception replies after closing the message.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.SetCurrentJob_result result = new global::NetworkServer.Thrift.BaseDeviceService.SetCurrentJob_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success)
        {
          // The ReturnType is returned as sent by the server.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "SetCurrentJob failed: unknown result");
      }

      /// <summary>
      //  / Sends a new job
      ///  jobInstance is expected to be a marshalled NetworkProtocol.CameraConfigurationTypes.CameraJob
      ///  returns the jobInstance converted by the new camera parameter
      /// </summary>
      public byte[] ConvertAndSetCurrentJob(byte[] jobInstance)
      {
        // Unlike SetCurrentJob, this returns a byte array taken from the reply rather than from
        // the argument. Callers get the server's bytes, not their own jobInstance.
        send_ConvertAndSetCurrentJob(jobInstance);
        return recv_ConvertAndSetCurrentJob();
      }

      public void send_ConvertAndSetCurrentJob(byte[] jobInstance)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("ConvertAndSetCurrentJob", global::Thrift.Protocol.TMessageType.Call, seqid_));
        global::NetworkServer.Thrift.BaseDeviceService.ConvertAndSetCurrentJob_args args = new global::NetworkServer.Thrift.BaseDeviceService.ConvertAndSetCurrentJob_args();
        // The job bytes are written unchanged as the JobInstance field.
        args.JobInstance = jobInstance;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public byte[] recv_ConvertAndSetCurrentJob()
      {
        // Reads the ConvertAndSetCurrentJob reply, whose success field is a byte array.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.ConvertAndSetCurrentJob_result result = new global::NetworkServer.Thrift.BaseDeviceService.ConvertAndSetCurrentJob_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success)
        {
          // The returned array is the one read from the reply; an empty array still counts as a
          // result because only the isset flag is checked.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "ConvertAndSetCurrentJob failed: unknown result");
      }

      /// <summary>
      //  / Sends a new job
      ///  jobInstance is expected to be a marshalled NetworkProtocol.CameraConfigurationTypes.CameraJob
      ///  returns the jobInstance converted by the new camera parameter
      /// </summary>
      public byte[] ConvertAndSetCurrentJobSlave(byte[] jobInstance, string netAddress)
      {
        // The slave variant of ConvertAndSetCurrentJob: it sends the job bytes and address, then
        // returns the bytes from the slave's reply.
        send_ConvertAndSetCurrentJobSlave(jobInstance, netAddress);
        return recv_ConvertAndSetCurrentJobSlave();
      }

      public void send_ConvertAndSetCurrentJobSlave(byte[] jobInstance, string netAddress)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("ConvertAndSetCurrentJobSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        global::NetworkServer.Thrift.BaseDeviceService.ConvertAndSetCurrentJobSlave_args args = new global::NetworkServer.Thrift.BaseDeviceService.ConvertAndSetCurrentJobSlave_args();
        // JobInstance and NetAddress are written together as one args struct.
        args.JobInstance = jobInstance;
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public byte[] recv_ConvertAndSetCurrentJobSlave()
      {
        // Reads the ConvertAndSetCurrentJobSlave reply from iprot_.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.ConvertAndSetCurrentJobSlave_result result = new global::NetworkServer.Thrift.BaseDeviceService.ConvertAndSetCurrentJobSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success)
        {
          // The job bytes from the reply are returned as read.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "ConvertAndSetCurrentJobSlave failed: unknown result");
      }

      /// <summary>
      //  / Calls restore defaults on the configurator
      /// </summary>
      public ReturnType RestoreDefaults(RestoreDefaultsEnum action)
      {
        // The RestoreDefaultsEnum value chooses the action and is written as the Action field. The
        // client does not restrict which values may be sent.
        send_RestoreDefaults(action);
        return recv_RestoreDefaults();
      }

      public void send_RestoreDefaults(RestoreDefaultsEnum action)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("RestoreDefaults", global::Thrift.Protocol.TMessageType.Call, seqid_));
        global::NetworkServer.Thrift.BaseDeviceService.RestoreDefaults_args args = new global::NetworkServer.Thrift.BaseDeviceService.RestoreDefaults_args();
        // action is the only argument of this call.
        args.Action = action;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_RestoreDefaults()
      {
        // Reads the RestoreDefaults reply; a server-side error arrives as an Exception message and
        // is rethrown.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception)
        {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        global::NetworkServer.Thrift.BaseDeviceService.RestoreDefaults_result result = new global::NetworkServer.Thrift.BaseDeviceService.RestoreDefaults_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success)
        {
          // Returns the ReturnType for the restore request.
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "RestoreDefaults failed: unknown result");
      }

      /// <summary>
      //  / Saves the current job
      /// </summary>
      public ReturnType SaveCurrentJob(string jobName, bool setAsStartupJob)
      {
        // Sends the local save request and then reads its reply. The two must run in this order
        // because recv_SaveCurrentJob reads the next message on iprot_.
        send_SaveCurrentJob(jobName, setAsStartupJob);
        return recv_SaveCurrentJob();
      }

    }

  }

}
