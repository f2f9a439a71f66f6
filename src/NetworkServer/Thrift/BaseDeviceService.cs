/*
 * Calls a remote device service synchronously over Thrift. Each public operation writes a Call
 * message named after the operation to the output protocol, flushes the transport, then blocks
 * until it has read one reply from the input protocol. Every operation is split into a send_ half
 * and a recv_ half. The send_ half fills and serializes a generated args struct, and the recv_
 * half reads the matching result struct. The plain method only runs the two halves in that order.
 * All halves share the two protocol fields and seqid_. Replies are read strictly in sequence, so
 * each send must be followed by the recv of the same operation before another request goes out.
 */
using System;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
namespace NetworkServer.Thrift
{
  public partial class BaseDeviceService {
    public partial class Client : Iface {
      /// <summary>
      /// Uses one protocol object for both directions. InputProtocol and OutputProtocol then return
      /// the same instance, and requests and replies share its transport.
      /// </summary>
      public Client(global::Thrift.Protocol.TProtocol prot) : this(prot, prot)
      {
      }

      /// <summary>
      /// Stores the two protocols as given, with no null check, so a null argument only fails at
      /// the first send_ or recv_ call that uses it. Passing separate objects lets requests and
      /// replies travel over different transports.
      /// </summary>
      public Client(global::Thrift.Protocol.TProtocol iprot, global::Thrift.Protocol.TProtocol oprot)
      {
        iprot_ = iprot;
        oprot_ = oprot;
      }

      /// <summary>
      /// Read side shared by every recv_ method. Each recv_ consumes one whole message from it, so
      /// bytes left behind by an unfinished read would be parsed as the start of the next reply.
      /// </summary>
      protected global::Thrift.Protocol.TProtocol iprot_;
      /// <summary>
      /// Write side shared by every send_ method. Each send_ writes one complete message to it and
      /// flushes its transport.
      /// </summary>
      protected global::Thrift.Protocol.TProtocol oprot_;
      /// <summary>
      /// Sequence id written into each outgoing message header. It is protected, so subclasses can
      /// read or set it, and none of the shown methods change it.
      /// </summary>
      protected int seqid_;

      /// <summary>
      /// Returns the protocol passed as iprot. Callers reach the same reader the recv_ methods use,
      /// for example to reach its transport.
      /// </summary>
      public global::Thrift.Protocol.TProtocol InputProtocol
      {
        get { return iprot_; }
      }
      /// <summary>
      /// Returns the protocol passed as oprot. With the one-argument constructor this is the same
      /// object as InputProtocol.
      /// </summary>
      public global::Thrift.Protocol.TProtocol OutputProtocol
      {
        get { return oprot_; }
      }

      
      /// <summary>
      /// Round trip with no arguments that returns the string from the reply. Transport and
      /// protocol exceptions from either half reach the caller unchanged.
      /// </summary>
      public string GetVersionIDL()
      {
        send_GetVersionIDL();
        return recv_GetVersionIDL();
      }

      public void send_GetVersionIDL()
      {
        // The message name is the string the server dispatches on, so it must match the server's
        // operation name exactly. The Call type marks the message as a request that expects a
        // reply.
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetVersionIDL", global::Thrift.Protocol.TMessageType.Call, seqid_));
        // No fields are set on this args struct, so the body carries an empty struct.
        GetVersionIDL_args args = new GetVersionIDL_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        // Pushes the request onto the wire. On a buffered or framed transport, skipping this would
        // leave the request unsent while the following recv_ blocks waiting for a reply.
        oprot_.Transport.Flush();
      }

      public string recv_GetVersionIDL()
      {
        // Blocks until a message header arrives. Only the header's type is examined below; its
        // name and sequence id are not compared with the request.
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        // An Exception-type reply carries a TApplicationException in place of the result struct,
        // so it is decoded by TApplicationException.Read instead of the result struct's reader.
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          // Ends the message before throwing, which leaves the input positioned at the next
          // message. The client stays usable after a server-side error.
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetVersionIDL_result result = new GetVersionIDL_result();
        // The whole result struct is read and the message ended before success is checked. The
        // stream stays aligned for the next reply even when this method then throws.
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // The isset flag, not the value, decides success. A reply with success unset throws below,
        // whatever Success holds.
        if (result.__isset.success) {
          return result.Success;
        }
        // MissingResult tells the caller the reply parsed but carried no value. The operation name
        // in the text tells these failures apart.
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetVersionIDL failed: unknown result");
      }

      /// <summary>
      /// Sends the functionality name and returns the server's boolean answer. If the success flag
      /// is set, false is returned as false. A reply without the flag throws MissingResult rather
      /// than defaulting to false.
      /// </summary>
      public bool IsFunctionalityImplemented(string functionality)
      {
        send_IsFunctionalityImplemented(functionality);
        return recv_IsFunctionalityImplemented();
      }

      public void send_IsFunctionalityImplemented(string functionality)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("IsFunctionalityImplemented", global::Thrift.Protocol.TMessageType.Call, seqid_));
        IsFunctionalityImplemented_args args = new IsFunctionalityImplemented_args();
        // Set before Write on the next line, since Write serializes the args struct as it stands
        // at that moment.
        args.Functionality = functionality;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Decodes the reply the same way as recv_GetVersionIDL and yields a bool.
      /// </summary>
      public bool recv_IsFunctionalityImplemented()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        IsFunctionalityImplemented_result result = new IsFunctionalityImplemented_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "IsFunctionalityImplemented failed: unknown result");
      }

      /// <summary>
      /// Sends the flag and returns the StartServiceResult struct decoded from the reply.
      /// </summary>
      public StartServiceResult StartService(bool startConfigurationSession)
      {
        send_StartService(startConfigurationSession);
        return recv_StartService();
      }

      public void send_StartService(bool startConfigurationSession)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StartService", global::Thrift.Protocol.TMessageType.Call, seqid_));
        StartService_args args = new StartService_args();
        // The flag is stored on the args struct before serialization, just like the string
        // arguments of the other send_ methods.
        args.StartConfigurationSession = startConfigurationSession;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns the struct object held in result.Success. A reply that does not mark it present
      /// throws MissingResult.
      /// </summary>
      public StartServiceResult recv_StartService()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        StartService_result result = new StartService_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "StartService failed: unknown result");
      }

      /// <summary>
      /// Runs both halves even though nothing is returned. The call still waits for the server's
      /// reply, and a TApplicationException from the server reaches the caller.
      /// </summary>
      public void EndService()
      {
        send_EndService();
        // Skipping this read would leave the EndService reply on the input protocol, and the next
        // recv_ would read it as its own reply.
        recv_EndService();
      }

      public void send_EndService()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("EndService", global::Thrift.Protocol.TMessageType.Call, seqid_));
        EndService_args args = new EndService_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Unlike the other recv_ methods there is no success field to check. Any reply that is not
      /// of Exception type counts as completion.
      /// </summary>
      public void recv_EndService()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        EndService_result result = new EndService_result();
        // The empty result struct is still read so its body is consumed and the next reply starts
        // at a message boundary.
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        return;
      }

      /// <summary>
      /// Returns the int from the reply. A reply with success set to 0 returns 0, but one with
      /// success unset throws MissingResult instead of yielding 0.
      /// </summary>
      public int GetKeepAliveMs()
      {
        send_GetKeepAliveMs();
        return recv_GetKeepAliveMs();
      }

      public void send_GetKeepAliveMs()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetKeepAliveMs", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetKeepAliveMs_args args = new GetKeepAliveMs_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Decodes the reply the same way as recv_GetVersionIDL and yields an int.
      /// </summary>
      public int recv_GetKeepAliveMs()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetKeepAliveMs_result result = new GetKeepAliveMs_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetKeepAliveMs failed: unknown result");
      }

      /// <summary>
      /// Takes no arguments and returns the KeepAliveInfo struct from the reply.
      /// </summary>
      public KeepAliveInfo KeepAlive()
      {
        send_KeepAlive();
        return recv_KeepAlive();
      }

      public void send_KeepAlive()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("KeepAlive", global::Thrift.Protocol.TMessageType.Call, seqid_));
        KeepAlive_args args = new KeepAlive_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// A fresh result struct is created on every call, so nothing from an earlier keep-alive
      /// reply carries over into this one.
      /// </summary>
      public KeepAliveInfo recv_KeepAlive()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        KeepAlive_result result = new KeepAlive_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "KeepAlive failed: unknown result");
      }

      /// <summary>
      /// Takes no arguments and returns the GenericDeviceInfo struct decoded from the reply.
      /// </summary>
      public GenericDeviceInfo GetGenericDeviceInfo()
      {
        send_GetGenericDeviceInfo();
        return recv_GetGenericDeviceInfo();
      }

      public void send_GetGenericDeviceInfo()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetGenericDeviceInfo", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetGenericDeviceInfo_args args = new GetGenericDeviceInfo_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public GenericDeviceInfo recv_GetGenericDeviceInfo()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetGenericDeviceInfo_result result = new GetGenericDeviceInfo_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetGenericDeviceInfo failed: unknown result");
      }

      /// <summary>
      /// Returns the same type as GetGenericDeviceInfo but also sends netAddress. The address
      /// string goes out unchanged; this client does not parse or check it.
      /// </summary>
      public GenericDeviceInfo GetGenericDeviceInfoSlave(string netAddress)
      {
        send_GetGenericDeviceInfoSlave(netAddress);
        return recv_GetGenericDeviceInfoSlave();
      }

      public void send_GetGenericDeviceInfoSlave(string netAddress)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetGenericDeviceInfoSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetGenericDeviceInfoSlave_args args = new GetGenericDeviceInfoSlave_args();
        // The address must be on the args struct before Write, or it is not part of this request.
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public GenericDeviceInfo recv_GetGenericDeviceInfoSlave()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetGenericDeviceInfoSlave_result result = new GetGenericDeviceInfoSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetGenericDeviceInfoSlave failed: unknown result");
      }

      /// <summary>
      /// Sends the shortcut and returns the reply's string.
      /// </summary>
      public string GetParameter(string parameterShortcut)
      {
        send_GetParameter(parameterShortcut);
        return recv_GetParameter();
      }

      public void send_GetParameter(string parameterShortcut)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetParameter", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetParameter_args args = new GetParameter_args();
        // The shortcut is copied onto the args struct as passed. Any lookup of it happens on the
        // other end of the connection.
        args.ParameterShortcut = parameterShortcut;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public string recv_GetParameter()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetParameter_result result = new GetParameter_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetParameter failed: unknown result");
      }

      /// <summary>
      /// Sends name and value in a single request and returns the ReturnType from the reply. The
      /// client throws only on transport errors, Exception replies or a missing result, so the
      /// caller must inspect the returned value.
      /// </summary>
      public ReturnType SetParameter(string parameterShortcut, string parameterValue)
      {
        send_SetParameter(parameterShortcut, parameterValue);
        return recv_SetParameter();
      }

      public void send_SetParameter(string parameterShortcut, string parameterValue)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetParameter", global::Thrift.Protocol.TMessageType.Call, seqid_));
        SetParameter_args args = new SetParameter_args();
        // These two assignments fill separate fields, so their order does not matter; both must
        // precede Write.
        args.ParameterShortcut = parameterShortcut;
        args.ParameterValue = parameterValue;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns the ReturnType from result.Success, with the same exception and isset handling as
      /// the other recv_ methods.
      /// </summary>
      public ReturnType recv_SetParameter()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetParameter_result result = new SetParameter_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "SetParameter failed: unknown result");
      }

      /// <summary>
      /// Like GetParameter, but names the parameter with an XPath string. The expression is sent as
      /// is; this client does not parse or check it.
      /// </summary>
      public string GetParameterByXPath(string xPath)
      {
        send_GetParameterByXPath(xPath);
        return recv_GetParameterByXPath();
      }

      public void send_GetParameterByXPath(string xPath)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetParameterByXPath", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetParameterByXPath_args args = new GetParameterByXPath_args();
        // Copied onto the args struct before it is serialized.
        args.XPath = xPath;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public string recv_GetParameterByXPath()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetParameterByXPath_result result = new GetParameterByXPath_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetParameterByXPath failed: unknown result");
      }

      /// <summary>
      /// Like SetParameter, but the first argument is an XPath string. Returns the ReturnType from
      /// the reply.
      /// </summary>
      public ReturnType SetParameterByXPath(string xPath, string parameterValue)
      {
        send_SetParameterByXPath(xPath, parameterValue);
        return recv_SetParameterByXPath();
      }

      public void send_SetParameterByXPath(string xPath, string parameterValue)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SetParameterByXPath", global::Thrift.Protocol.TMessageType.Call, seqid_));
        SetParameterByXPath_args args = new SetParameterByXPath_args();
        // Both fields must be set before Write on the following lines; their order between
        // themselves does not matter.
        args.XPath = xPath;
        args.ParameterValue = parameterValue;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_SetParameterByXPath()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        SetParameterByXPath_result result = new SetParameterByXPath_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "SetParameterByXPath failed: unknown result");
      }

      /// <summary>
      /// Sends the template name and returns the byte array held in the result struct.
      /// </summary>
      public byte[] GetCompiledTemplate(string templateName)
      {
        send_GetCompiledTemplate(templateName);
        return recv_GetCompiledTemplate();
      }

      public void send_GetCompiledTemplate(string templateName)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetCompiledTemplate", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetCompiledTemplate_args args = new GetCompiledTemplate_args();
        args.TemplateName = templateName;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// An empty array counts as a result if the success flag is set. Only a reply without the
      /// flag throws MissingResult.
      /// </summary>
      public byte[] recv_GetCompiledTemplate()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetCompiledTemplate_result result = new GetCompiledTemplate_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetCompiledTemplate failed: unknown result");
      }

      /// <summary>
      /// Takes no arguments and returns the binary payload from the reply.
      /// </summary>
      public byte[] GetEnvironment()
      {
        send_GetEnvironment();
        return recv_GetEnvironment();
      }

      public void send_GetEnvironment()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetEnvironment", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetEnvironment_args args = new GetEnvironment_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public byte[] recv_GetEnvironment()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetEnvironment_result result = new GetEnvironment_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetEnvironment failed: unknown result");
      }

      /// <summary>
      /// Same reply type as GetEnvironment but also sends netAddress.
      /// </summary>
      public byte[] GetEnvironmentSlave(string netAddress)
      {
        send_GetEnvironmentSlave(netAddress);
        return recv_GetEnvironmentSlave();
      }

      public void send_GetEnvironmentSlave(string netAddress)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetEnvironmentSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetEnvironmentSlave_args args = new GetEnvironmentSlave_args();
        // Placed on the args struct before serialization; the string is sent as given.
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public byte[] recv_GetEnvironmentSlave()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetEnvironmentSlave_result result = new GetEnvironmentSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetEnvironmentSlave failed: unknown result");
      }

      /// <summary>
      /// Takes no arguments and returns the byte array from the reply.
      /// </summary>
      public byte[] GetCurrentJob()
      {
        send_GetCurrentJob();
        return recv_GetCurrentJob();
      }

      public void send_GetCurrentJob()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetCurrentJob", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetCurrentJob_args args = new GetCurrentJob_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public byte[] recv_GetCurrentJob()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetCurrentJob_result result = new GetCurrentJob_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetCurrentJob failed: unknown result");
      }

      /// <summary>
      /// Sends the job name and returns the byte array from the reply.
      /// </summary>
      public byte[] DownloadJob(string jobName)
      {
        send_DownloadJob(jobName);
        return recv_DownloadJob();
      }

      public void send_DownloadJob(string jobName)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("DownloadJob", global::Thrift.Protocol.TMessageType.Call, seqid_));
        DownloadJob_args args = new DownloadJob_args();
        // The job name must be set before Write, since Write serializes the struct's current
        // state.
        args.JobName = jobName;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public byte[] recv_DownloadJob()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        DownloadJob_result result = new DownloadJob_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "DownloadJob failed: unknown result");
      }

      /// <summary>
      /// Returns the list from the reply. An empty list with the success flag set is returned as
      /// is; only an unset flag throws.
      /// </summary>
      public List<JobDescriptor> GetJobList()
      {
        send_GetJobList();
        return recv_GetJobList();
      }

      public void send_GetJobList()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetJobList", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetJobList_args args = new GetJobList_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// The returned list is the one held by the freshly read result struct, which no other call
      /// shares.
      /// </summary>
      public List<JobDescriptor> recv_GetJobList()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetJobList_result result = new GetJobList_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetJobList failed: unknown result");
      }

      /// <summary>
      /// Same list type as GetJobList but also sends netAddress.
      /// </summary>
      public List<JobDescriptor> GetJobListSlave(string netAddress)
      {
        send_GetJobListSlave(netAddress);
        return recv_GetJobListSlave();
      }

      public void send_GetJobListSlave(string netAddress)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetJobListSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetJobListSlave_args args = new GetJobListSlave_args();
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public List<JobDescriptor> recv_GetJobListSlave()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetJobListSlave_result result = new GetJobListSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetJobListSlave failed: unknown result");
      }

      /// <summary>
      /// Takes no arguments and returns the string from the reply.
      /// </summary>
      public string GetCurrentJobName()
      {
        send_GetCurrentJobName();
        return recv_GetCurrentJobName();
      }

      public void send_GetCurrentJobName()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetCurrentJobName", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetCurrentJobName_args args = new GetCurrentJobName_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public string recv_GetCurrentJobName()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetCurrentJobName_result result = new GetCurrentJobName_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetCurrentJobName failed: unknown result");
      }

      /// <summary>
      /// Like GetCurrentJobName but also sends netAddress.
      /// </summary>
      public string GetCurrentJobNameSlave(string netAddress)
      {
        send_GetCurrentJobNameSlave(netAddress);
        return recv_GetCurrentJobNameSlave();
      }

      public void send_GetCurrentJobNameSlave(string netAddress)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetCurrentJobNameSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetCurrentJobNameSlave_args args = new GetCurrentJobNameSlave_args();
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public string recv_GetCurrentJobNameSlave()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetCurrentJobNameSlave_result result = new GetCurrentJobNameSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetCurrentJobNameSlave failed: unknown result");
      }

      /// <summary>
      /// Takes no arguments and returns the byte array carried by the reply.
      /// </summary>
      public byte[] DownloadPlugin()
      {
        send_DownloadPlugin();
        return recv_DownloadPlugin();
      }

      public void send_DownloadPlugin()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("DownloadPlugin", global::Thrift.Protocol.TMessageType.Call, seqid_));
        DownloadPlugin_args args = new DownloadPlugin_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public byte[] recv_DownloadPlugin()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        DownloadPlugin_result result = new DownloadPlugin_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "DownloadPlugin failed: unknown result");
      }

      /// <summary>
      /// Takes no arguments and returns the PluginInfo struct from the reply.
      /// </summary>
      public PluginInfo GetPluginInfo()
      {
        send_GetPluginInfo();
        return recv_GetPluginInfo();
      }

      /// <summary>
      /// Writes a Call named GetPluginInfo with an empty args struct, then flushes so the request
      /// leaves the buffer.
      /// </summary>
      public void send_GetPluginInfo()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetPluginInfo", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetPluginInfo_args args = new GetPluginInfo_args();
        args.Write(oprot_);
        // Ends the message before Flush so the complete request, header and body, is sent
        // together.
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

    }
  }
}
