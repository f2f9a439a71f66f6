/*
 * Implements both sides of a Thrift-style RPC conversation for a device service. On the client
 * side, each call is split in two. The send_ method writes a Call message (method name, arguments
 * struct and the client's seqid_) to oprot_ and flushes it. The recv_ method then reads the
 * matching reply from iprot_ and either returns its success value or throws. On the server side,
 * the Processor constructor fills processMap_ with one handler per method name. Process reads each
 * incoming message header and dispatches on the name. Each handler reads its arguments, calls the
 * Iface implementation in iface_ and writes a Reply carrying the caller's seqid.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace NetworkServer.Thrift
{
  public partial class BaseDeviceService {
    public partial class Client : Iface {
      /// <summary>
      /// Sends only the request half of GetStartupJob; recv_GetStartupJob must be called next on
      /// the same connection to consume the reply, otherwise the reply stays unread in the input
      /// stream and would be misread by the next recv_ call.
      /// </summary>
      public void send_GetStartupJob()
      {
        // The message is tagged with seqid_ so the server can echo it back in its Reply or
        // Exception header.
        oprot_.WriteMessageBegin(new TMessage("GetStartupJob", TMessageType.Call, seqid_));
        // The arguments struct has no fields set, but it must still be written so the server's
        // args.Read finds a struct body to consume.
        GetStartupJob_args args = new GetStartupJob_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        // Flushing pushes the buffered call onto the wire; without it the server might never see
        // the request and the following recv_ would block.
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads one reply message and turns it into a return value or an exception. A server-side
      /// TApplicationException (for example an unknown method name) is read and rethrown. A normal
      /// reply whose success field is not marked set becomes a MissingResult exception instead of
      /// returning null.
      /// </summary>
      public JobDescriptor recv_GetStartupJob()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          // The message end is consumed before throwing so the protocol stays positioned at the
          // next message boundary.
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetStartupJob_result result = new GetStartupJob_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // Returns only when __isset.success was set while reading, which distinguishes a real
        // value from an absent field.
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetStartupJob failed: unknown result");
      }

      /// <summary>
      /// Blocking round trip: the request for the given network address is sent and flushed, then
      /// this thread waits for and decodes the reply.
      /// </summary>
      public JobDescriptor GetStartupJobSlave(string netAddress)
      {
        send_GetStartupJobSlave(netAddress);
        return recv_GetStartupJobSlave();
      }

      /// <summary>
      /// Same framing as send_GetStartupJob, but the arguments struct carries netAddress, which is
      /// written as part of the args struct.
      /// </summary>
      public void send_GetStartupJobSlave(string netAddress)
      {
        oprot_.WriteMessageBegin(new TMessage("GetStartupJobSlave", TMessageType.Call, seqid_));
        GetStartupJobSlave_args args = new GetStartupJobSlave_args();
        // netAddress is copied into the args without any checking here; whatever the caller
        // passes, including null, is handed to args.Write.
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Decodes the GetStartupJobSlave reply with the same three outcomes as recv_GetStartupJob: a
      /// rethrown server exception, a returned JobDescriptor, or a MissingResult exception when no
      /// success value arrived.
      /// </summary>
      public JobDescriptor recv_GetStartupJobSlave()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetStartupJobSlave_result result = new GetStartupJobSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        // The message text names the method so a caller can tell which of several calls on the
        // shared connection produced the failure.
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetStartupJobSlave failed: unknown result");
      }

      /// <summary>
      /// Synchronous wrapper; the send/recv pair must not be interleaved with another call on the
      /// same client, because recv_ reads whatever message arrives next.
      /// </summary>
      public EthernetInfo GetEthernetInfo()
      {
        send_GetEthernetInfo();
        return recv_GetEthernetInfo();
      }

      public void send_GetEthernetInfo()
      {
        oprot_.WriteMessageBegin(new TMessage("GetEthernetInfo", TMessageType.Call, seqid_));
        GetEthernetInfo_args args = new GetEthernetInfo_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Mirrors the other recv_ methods, returning the EthernetInfo from the reply's success field
      /// or throwing.
      /// </summary>
      public EthernetInfo recv_GetEthernetInfo()
      {
        TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == TMessageType.Exception) {
          TApplicationException x = TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetEthernetInfo_result result = new GetEthernetInfo_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new TApplicationException(TApplicationException.ExceptionType.MissingResult, "GetEthernetInfo failed: unknown result");
      }

    }
    public partial class Processor : TProcessor {
      /// <summary>
      /// Builds the name-to-handler table that Process dispatches on. The keys are the exact
      /// method-name strings that the client writes into the message header, so a key spelled
      /// differently from the client's name makes that call fail with UnknownMethod.
      /// </summary>
      public Processor(Iface iface)
      {
        // The implementation is stored once here and used by every handler below; the handlers add
        // no locking of their own around it.
        iface_ = iface;
        // The indexer assignment overwrites any existing entry, so if a name were registered twice
        // the later handler would win.
        processMap_["GetVersionIDL"] = GetVersionIDL_Process;
        processMap_["IsFunctionalityImplemented"] = IsFunctionalityImplemented_Process;
        processMap_["StartService"] = StartService_Process;
        processMap_["EndService"] = EndService_Process;
        processMap_["GetKeepAliveMs"] = GetKeepAliveMs_Process;
        processMap_["KeepAlive"] = KeepAlive_Process;
        processMap_["GetGenericDeviceInfo"] = GetGenericDeviceInfo_Process;
        processMap_["GetGenericDeviceInfoSlave"] = GetGenericDeviceInfoSlave_Process;
        processMap_["GetParameter"] = GetParameter_Process;
        processMap_["SetParameter"] = SetParameter_Process;
        processMap_["GetParameterByXPath"] = GetParameterByXPath_Process;
        processMap_["SetParameterByXPath"] = SetParameterByXPath_Process;
        processMap_["GetCompiledTemplate"] = GetCompiledTemplate_Process;
        processMap_["GetEnvironment"] = GetEnvironment_Process;
        processMap_["GetEnvironmentSlave"] = GetEnvironmentSlave_Process;
        processMap_["GetCurrentJob"] = GetCurrentJob_Process;
        processMap_["DownloadJob"] = DownloadJob_Process;
        processMap_["GetJobList"] = GetJobList_Process;
        processMap_["GetJobListSlave"] = GetJobListSlave_Process;
        processMap_["GetCurrentJobName"] = GetCurrentJobName_Process;
        processMap_["GetCurrentJobNameSlave"] = GetCurrentJobNameSlave_Process;
        processMap_["DownloadPlugin"] = DownloadPlugin_Process;
        processMap_["GetPluginInfo"] = GetPluginInfo_Process;
        processMap_["ShowMe"] = ShowMe_Process;
        processMap_["ShowMeSlave"] = ShowMeSlave_Process;
        processMap_["GetCompiledTemplateSlave"] = GetCompiledTemplateSlave_Process;
        processMap_["GetCurrentJobSlave"] = GetCurrentJobSlave_Process;
        processMap_["SetCurrentJobSlave"] = SetCurrentJobSlave_Process;
        processMap_["SetParameterSlave"] = SetParameterSlave_Process;
        processMap_["SetParameterByXPathSlave"] = SetParameterByXPathSlave_Process;
        processMap_["SaveCurrentJobSlave"] = SaveCurrentJobSlave_Process;
        processMap_["GetClusterTable"] = GetClusterTable_Process;
        processMap_["StartSession"] = StartSession_Process;
        processMap_["EndSession"] = EndSession_Process;
        processMap_["StartSessionSlave"] = StartSessionSlave_Process;
        processMap_["EndSessionSlave"] = EndSessionSlave_Process;
        processMap_["ChangeStatus"] = ChangeStatus_Process;
        processMap_["ChangeStatusSlave"] = ChangeStatusSlave_Process;
        processMap_["SetEnvironment"] = SetEnvironment_Process;
        processMap_["SetEnvironmentSlave"] = SetEnvironmentSlave_Process;
        processMap_["SetCurrentJob"] = SetCurrentJob_Process;
        processMap_["ConvertAndSetCurrentJob"] = ConvertAndSetCurrentJob_Process;
        processMap_["ConvertAndSetCurrentJobSlave"] = ConvertAndSetCurrentJobSlave_Process;
        processMap_["RestoreDefaults"] = RestoreDefaults_Process;
        processMap_["SaveCurrentJob"] = SaveCurrentJob_Process;
        processMap_["RemoveJob"] = RemoveJob_Process;
        processMap_["OpenJob"] = OpenJob_Process;
        processMap_["UploadPackage"] = UploadPackage_Process;
        processMap_["Reset"] = Reset_Process;
        processMap_["StartNetAutoset"] = StartNetAutoset_Process;
        processMap_["NetAutosetProgress"] = NetAutosetProgress_Process;
        processMap_["AbortNetAutoset"] = AbortNetAutoset_Process;
        processMap_["RestoreLastRunningJob"] = RestoreLastRunningJob_Process;
        processMap_["Backup"] = Backup_Process;
        processMap_["Restore"] = Restore_Process;
        processMap_["BackupCurrentClusterJobs"] = BackupCurrentClusterJobs_Process;
        processMap_["ClusterDeviceReplacement"] = ClusterDeviceReplacement_Process;
        processMap_["BackupToExternalStorageDevice"] = BackupToExternalStorageDevice_Process;
        processMap_["RestoreFromExternalStorageDevice"] = RestoreFromExternalStorageDevice_Process;
        processMap_["GetLastError"] = GetLastError_Process;
        processMap_["GetStatistics"] = GetStatistics_Process;
        processMap_["GetDiagnostics"] = GetDiagnostics_Process;
        processMap_["ResetStatistics"] = ResetStatistics_Process;
        processMap_["ResetDiagnosticsCounters"] = ResetDiagnosticsCounters_Process;
        processMap_["CloneCurrentConfigurationOnSlave"] = CloneCurrentConfigurationOnSlave_Process;
        processMap_["EnhancedRestore"] = EnhancedRestore_Process;
        processMap_["ResetSlave"] = ResetSlave_Process;
        processMap_["GetStartupJob"] = GetStartupJob_Process;
        processMap_["GetStartupJobSlave"] = GetStartupJobSlave_Process;
        processMap_["GetEthernetInfo"] = GetEthernetInfo_Process;
      }

      /// <summary>
      /// Shared signature for all handlers: the request seqid to echo back, the input protocol
      /// positioned just after the message header, and the output protocol for the reply.
      /// </summary>
      protected delegate void ProcessFunction(int seqid, TProtocol iprot, TProtocol oprot);
      private Iface iface_;
      /// <summary>
      /// Protected so a derived processor can add or replace entries after this constructor has
      /// run.
      /// </summary>
      protected Dictionary<string, ProcessFunction> processMap_ = new Dictionary<string, ProcessFunction>();

      /// <summary>
      /// Handles exactly one incoming message. It returns false only when an IOException occurs,
      /// which signals the caller to stop serving this connection. For every other completed case
      /// it returns true; exceptions of other types are not caught here and leave the method.
      /// </summary>
      public bool Process(TProtocol iprot, TProtocol oprot)
      {
        try {
          TMessage msg = iprot.ReadMessageBegin();
          ProcessFunction fn;
          // When the name is not present, TryGetValue leaves fn at null, which selects the
          // unknown-method branch below.
          processMap_.TryGetValue(msg.Name, out fn);
          if (fn == null) {
            // The unread arguments struct is skipped so the input stream is positioned at the next
            // message even though no handler consumed it.
            TProtocolUtil.Skip(iprot, TType.Struct);
            iprot.ReadMessageEnd();
            // Example: a call named "Foo" with seqid 7 gets back a message named "Foo" of type
            // Exception with seqid 7, carrying UnknownMethod and the text "Invalid method name:
            // 'Foo'".
            TApplicationException x = new TApplicationException(TApplicationException.ExceptionType.UnknownMethod, "Invalid method name: '" + msg.Name + "'");
            oprot.WriteMessageBegin(new TMessage(msg.Name, TMessageType.Exception, msg.SeqID));
            x.Write(oprot);
            oprot.WriteMessageEnd();
            oprot.Transport.Flush();
            // An unknown method is reported to the client rather than treated as a connection
            // failure, so the caller keeps serving.
            return true;
          }
          // The handler is responsible for reading the rest of the message and writing and
          // flushing the reply.
          fn(msg.SeqID, iprot, oprot);
        } catch (IOException) {
          return false;
        }
        return true;
      }

      /// <summary>
      /// Every handler follows the same order. It reads the args struct and message end first, then
      /// calls iface_, and then writes a Reply with the received seqid before flushing. An
      /// exception thrown by iface_ leaves this method before any reply is written.
      /// </summary>
      public void GetVersionIDL_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetVersionIDL_args args = new GetVersionIDL_args();
        args.Read(iprot);
        // Consuming the message end before calling the service keeps the input stream aligned even
        // if the service call takes long or fails.
        iprot.ReadMessageEnd();
        GetVersionIDL_result result = new GetVersionIDL_result();
        result.Success = iface_.GetVersionIDL();
        // The reply reuses the method name and the caller's seqid so the client's recv_ can pair
        // it with its request.
        oprot.WriteMessageBegin(new TMessage("GetVersionIDL", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void IsFunctionalityImplemented_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        IsFunctionalityImplemented_args args = new IsFunctionalityImplemented_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        IsFunctionalityImplemented_result result = new IsFunctionalityImplemented_result();
        // The requested functionality value is taken from the decoded args and passed through
        // unchanged; the boolean or other answer is whatever the implementation returns.
        result.Success = iface_.IsFunctionalityImplemented(args.Functionality);
        oprot.WriteMessageBegin(new TMessage("IsFunctionalityImplemented", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void StartService_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        StartService_args args = new StartService_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        StartService_result result = new StartService_result();
        // The session flag decoded from the request is forwarded as the single argument to
        // StartService.
        result.Success = iface_.StartService(args.StartConfigurationSession);
        oprot.WriteMessageBegin(new TMessage("StartService", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// EndService returns nothing, so the result struct is written with no success field set. The
      /// reply still confirms to the client that the call finished.
      /// </summary>
      public void EndService_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        EndService_args args = new EndService_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        EndService_result result = new EndService_result();
        iface_.EndService();
        oprot.WriteMessageBegin(new TMessage("EndService", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Answers with the keep-alive interval from the implementation; no conversion or clamping is
      /// done here.
      /// </summary>
      public void GetKeepAliveMs_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetKeepAliveMs_args args = new GetKeepAliveMs_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetKeepAliveMs_result result = new GetKeepAliveMs_result();
        result.Success = iface_.GetKeepAliveMs();
        oprot.WriteMessageBegin(new TMessage("GetKeepAliveMs", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void KeepAlive_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        KeepAlive_args args = new KeepAlive_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        KeepAlive_result result = new KeepAlive_result();
        result.Success = iface_.KeepAlive();
        oprot.WriteMessageBegin(new TMessage("KeepAlive", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void GetGenericDeviceInfo_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetGenericDeviceInfo_args args = new GetGenericDeviceInfo_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetGenericDeviceInfo_result result = new GetGenericDeviceInfo_result();
        result.Success = iface_.GetGenericDeviceInfo();
        oprot.WriteMessageBegin(new TMessage("GetGenericDeviceInfo", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Handlers with a Slave suffix differ from their plain counterparts only in forwarding
      /// args.NetAddress to the matching Iface method.
      /// </summary>
      public void GetGenericDeviceInfoSlave_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetGenericDeviceInfoSlave_args args = new GetGenericDeviceInfoSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetGenericDeviceInfoSlave_result result = new GetGenericDeviceInfoSlave_result();
        result.Success = iface_.GetGenericDeviceInfoSlave(args.NetAddress);
        oprot.WriteMessageBegin(new TMessage("GetGenericDeviceInfoSlave", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// The parameter shortcut from the request is passed straight to the implementation, and its
      /// return value becomes the reply's success field.
      /// </summary>
      public void GetParameter_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetParameter_args args = new GetParameter_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetParameter_result result = new GetParameter_result();
        result.Success = iface_.GetParameter(args.ParameterShortcut);
        oprot.WriteMessageBegin(new TMessage("GetParameter", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void SetParameter_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetParameter_args args = new SetParameter_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetParameter_result result = new SetParameter_result();
        // Both the shortcut and the new value come from the same args struct; the reply carries
        // the implementation's result for that pair.
        result.Success = iface_.SetParameter(args.ParameterShortcut, args.ParameterValue);
        oprot.WriteMessageBegin(new TMessage("SetParameter", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// The XPath expression is forwarded as received; any parsing or validation is up to the
      /// implementation.
      /// </summary>
      public void GetParameterByXPath_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetParameterByXPath_args args = new GetParameterByXPath_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetParameterByXPath_result result = new GetParameterByXPath_result();
        result.Success = iface_.GetParameterByXPath(args.XPath);
        oprot.WriteMessageBegin(new TMessage("GetParameterByXPath", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Like SetParameter_Process, but the target is addressed by XPath instead of by shortcut.
      /// </summary>
      public void SetParameterByXPath_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetParameterByXPath_args args = new SetParameterByXPath_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetParameterByXPath_result result = new SetParameterByXPath_result();
        result.Success = iface_.SetParameterByXPath(args.XPath, args.ParameterValue);
        oprot.WriteMessageBegin(new TMessage("SetParameterByXPath", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Looks up a compiled template by the template name in the request and returns it in the
      /// reply.
      /// </summary>
      public void GetCompiledTemplate_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetCompiledTemplate_args args = new GetCompiledTemplate_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetCompiledTemplate_result result = new GetCompiledTemplate_result();
        result.Success = iface_.GetCompiledTemplate(args.TemplateName);
        oprot.WriteMessageBegin(new TMessage("GetCompiledTemplate", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Takes no arguments, yet the empty args struct is still read so that the input protocol
      /// reaches the message end.
      /// </summary>
      public void GetEnvironment_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetEnvironment_args args = new GetEnvironment_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetEnvironment_result result = new GetEnvironment_result();
        result.Success = iface_.GetEnvironment();
        oprot.WriteMessageBegin(new TMessage("GetEnvironment", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards the network address so the implementation can return the environment for that
      /// address rather than for the local device.
      /// </summary>
      public void GetEnvironmentSlave_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetEnvironmentSlave_args args = new GetEnvironmentSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetEnvironmentSlave_result result = new GetEnvironmentSlave_result();
        result.Success = iface_.GetEnvironmentSlave(args.NetAddress);
        oprot.WriteMessageBegin(new TMessage("GetEnvironmentSlave", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the current job from the implementation; an unset or null value is passed on to
      /// result.Write as is.
      /// </summary>
      public void GetCurrentJob_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetCurrentJob_args args = new GetCurrentJob_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetCurrentJob_result result = new GetCurrentJob_result();
        result.Success = iface_.GetCurrentJob();
        oprot.WriteMessageBegin(new TMessage("GetCurrentJob", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// The requested job name is forwarded, and the downloaded job becomes the success value.
      /// </summary>
      public void DownloadJob_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        DownloadJob_args args = new DownloadJob_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        DownloadJob_result result = new DownloadJob_result();
        result.Success = iface_.DownloadJob(args.JobName);
        oprot.WriteMessageBegin(new TMessage("DownloadJob", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns the job list produced by the implementation; an empty list is written as an empty
      /// collection.
      /// </summary>
      public void GetJobList_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetJobList_args args = new GetJobList_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetJobList_result result = new GetJobList_result();
        result.Success = iface_.GetJobList();
        oprot.WriteMessageBegin(new TMessage("GetJobList", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Same as GetJobList_Process, except that the list is requested for the given network
      /// address.
      /// </summary>
      public void GetJobListSlave_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetJobListSlave_args args = new GetJobListSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetJobListSlave_result result = new GetJobListSlave_result();
        result.Success = iface_.GetJobListSlave(args.NetAddress);
        oprot.WriteMessageBegin(new TMessage("GetJobListSlave", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Returns only the name of the current job, not the job itself.
      /// </summary>
      public void GetCurrentJobName_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetCurrentJobName_args args = new GetCurrentJobName_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetCurrentJobName_result result = new GetCurrentJobName_result();
        result.Success = iface_.GetCurrentJobName();
        oprot.WriteMessageBegin(new TMessage("GetCurrentJobName", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes the network address to GetCurrentJobNameSlave and replies with the name it returns.
      /// </summary>
      public void GetCurrentJobNameSlave_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetCurrentJobNameSlave_args args = new GetCurrentJobNameSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetCurrentJobNameSlave_result result = new GetCurrentJobNameSlave_result();
        result.Success = iface_.GetCurrentJobNameSlave(args.NetAddress);
        oprot.WriteMessageBegin(new TMessage("GetCurrentJobNameSlave", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// DownloadPlugin takes no arguments; whatever the implementation returns is sent back as the
      /// success value.
      /// </summary>
      public void DownloadPlugin_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        DownloadPlugin_args args = new DownloadPlugin_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        DownloadPlugin_result result = new DownloadPlugin_result();
        result.Success = iface_.DownloadPlugin();
        oprot.WriteMessageBegin(new TMessage("DownloadPlugin", TMessageType.Reply, seqid));
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

    }

  }
}
