/*
 * Serves the receiving side of a Thrift RPC service: each *_Process method handles one named call
 * by decoding that call's argument struct from the input protocol, passing its fields to the
 * matching method on iface_, and sending the return value back as a Reply message on the output
 * protocol. Every handler takes the request's sequence id plus the input and output protocols, and
 * follows the same order: read the args, end the incoming message, invoke iface_, then begin,
 * write, end and flush the reply. The reply reuses the incoming seqid so the caller can pair it
 * with its request. Every handler whose name ends in Slave passes NetAddress as its last argument,
 * and where a plain counterpart exists here the Slave version passes the same arguments followed
 * by NetAddress.
 */
namespace NetworkServer.Thrift
{
  using System;
  using global::Thrift;
  using global::Thrift.Collections;
  using global::Thrift.Protocol;
  using global::Thrift.Transport;

  public partial class BaseDeviceService {
    public partial class Processor : global::Thrift.TProcessor {
      /// <summary>
      /// Handles GetPluginInfo, which takes no inputs; its steps are the pattern every other
      /// handler in this class repeats, only the struct types, forwarded fields and reply name
      /// change.
      /// </summary>
      public void GetPluginInfo_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        // The args struct is read even though none of its fields are used, because the caller
        // still sends an empty argument struct and reading it moves the input stream past those
        // bytes.
        GetPluginInfo_args args = new GetPluginInfo_args();
        args.Read(iprot);
        // Ends the incoming message before the handler runs, so the input protocol is done with
        // this request before any reply bytes are produced.
        iprot.ReadMessageEnd();
        GetPluginInfo_result result = new GetPluginInfo_result();
        // The handler's return value is the only field set on the result; if iface_.GetPluginInfo
        // throws, this method exits here with nothing yet written to oprot.
        result.Success = iface_.GetPluginInfo();
        // The reply name must equal the call's name and seqid is echoed unchanged, e.g. a request
        // with seqid 42 gets TMessage("GetPluginInfo", Reply, 42); Thrift callers use the name and
        // id to match a reply to its call.
        oprot.WriteMessageBegin(new TMessage("GetPluginInfo", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        // Flushing sends the buffered reply; without it a buffered or framed transport could hold
        // the bytes while the caller waits.
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards the single Active field to iface_.ShowMe and returns its result under the name
      /// "ShowMe" with the request's seqid.
      /// </summary>
      public void ShowMe_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        ShowMe_args args = new ShowMe_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        ShowMe_result result = new ShowMe_result();
        result.Success = iface_.ShowMe(args.Active);
        oprot.WriteMessageBegin(new TMessage("ShowMe", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Same as ShowMe_Process but also forwards NetAddress, so the handler receives the Active
      /// value and then the address.
      /// </summary>
      public void ShowMeSlave_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        ShowMeSlave_args args = new ShowMeSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        ShowMeSlave_result result = new ShowMeSlave_result();
        result.Success = iface_.ShowMeSlave(args.Active, args.NetAddress);
        oprot.WriteMessageBegin(new TMessage("ShowMeSlave", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Fields are not checked here: whatever args.Read left in TemplateName or NetAddress,
      /// including a default for a field the request omitted, goes straight to the handler.
      /// </summary>
      public void GetCompiledTemplateSlave_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetCompiledTemplateSlave_args args = new GetCompiledTemplateSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetCompiledTemplateSlave_result result = new GetCompiledTemplateSlave_result();
        result.Success = iface_.GetCompiledTemplateSlave(args.TemplateName, args.NetAddress);
        oprot.WriteMessageBegin(new TMessage("GetCompiledTemplateSlave", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Only NetAddress is taken from the request; the handler's return value is placed in Success
      /// and written back.
      /// </summary>
      public void GetCurrentJobSlave_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetCurrentJobSlave_args args = new GetCurrentJobSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetCurrentJobSlave_result result = new GetCurrentJobSlave_result();
        result.Success = iface_.GetCurrentJobSlave(args.NetAddress);
        oprot.WriteMessageBegin(new TMessage("GetCurrentJobSlave", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Passes JobInstance and NetAddress; the reply is written only after the handler returns, so
      /// a slow handler delays the response on this output protocol.
      /// </summary>
      public void SetCurrentJobSlave_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetCurrentJobSlave_args args = new SetCurrentJobSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetCurrentJobSlave_result result = new SetCurrentJobSlave_result();
        result.Success = iface_.SetCurrentJobSlave(args.JobInstance, args.NetAddress);
        oprot.WriteMessageBegin(new TMessage("SetCurrentJobSlave", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Three fields are forwarded in the order ParameterShortcut, ParameterValue, NetAddress;
      /// swapping two of the same type would still compile but would hand the handler the wrong
      /// values.
      /// </summary>
      public void SetParameterSlave_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetParameterSlave_args args = new SetParameterSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetParameterSlave_result result = new SetParameterSlave_result();
        result.Success = iface_.SetParameterSlave(args.ParameterShortcut, args.ParameterValue, args.NetAddress);
        oprot.WriteMessageBegin(new TMessage("SetParameterSlave", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Mirrors SetParameterSlave_Process with XPath in place of ParameterShortcut; ParameterValue
      /// and NetAddress keep their positions.
      /// </summary>
      public void SetParameterByXPathSlave_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetParameterByXPathSlave_args args = new SetParameterByXPathSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetParameterByXPathSlave_result result = new SetParameterByXPathSlave_result();
        result.Success = iface_.SetParameterByXPathSlave(args.XPath, args.ParameterValue, args.NetAddress);
        oprot.WriteMessageBegin(new TMessage("SetParameterByXPathSlave", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards JobName, SetAsStartupJob and NetAddress, the same arguments as
      /// SaveCurrentJob_Process followed by the address.
      /// </summary>
      public void SaveCurrentJobSlave_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SaveCurrentJobSlave_args args = new SaveCurrentJobSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SaveCurrentJobSlave_result result = new SaveCurrentJobSlave_result();
        result.Success = iface_.SaveCurrentJobSlave(args.JobName, args.SetAsStartupJob, args.NetAddress);
        oprot.WriteMessageBegin(new TMessage("SaveCurrentJobSlave", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Takes no arguments; the empty args struct is still read so the input stream moves past it
      /// before ReadMessageEnd.
      /// </summary>
      public void GetClusterTable_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetClusterTable_args args = new GetClusterTable_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetClusterTable_result result = new GetClusterTable_result();
        result.Success = iface_.GetClusterTable();
        oprot.WriteMessageBegin(new TMessage("GetClusterTable", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Calls iface_.StartSession with no inputs and returns its result; this method keeps no
      /// session state of its own between calls.
      /// </summary>
      public void StartSession_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        StartSession_args args = new StartSession_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        StartSession_result result = new StartSession_result();
        result.Success = iface_.StartSession();
        oprot.WriteMessageBegin(new TMessage("StartSession", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Handled exactly like StartSession_Process: empty args read, handler invoked, result
      /// returned under the name "EndSession".
      /// </summary>
      public void EndSession_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        EndSession_args args = new EndSession_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        EndSession_result result = new EndSession_result();
        result.Success = iface_.EndSession();
        oprot.WriteMessageBegin(new TMessage("EndSession", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Session start with NetAddress as the only forwarded argument.
      /// </summary>
      public void StartSessionSlave_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        StartSessionSlave_args args = new StartSessionSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        StartSessionSlave_result result = new StartSessionSlave_result();
        result.Success = iface_.StartSessionSlave(args.NetAddress);
        oprot.WriteMessageBegin(new TMessage("StartSessionSlave", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Session end with NetAddress as the only forwarded argument, paired by name with
      /// StartSessionSlave_Process but sharing no state with it here.
      /// </summary>
      public void EndSessionSlave_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        EndSessionSlave_args args = new EndSessionSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        EndSessionSlave_result result = new EndSessionSlave_result();
        result.Success = iface_.EndSessionSlave(args.NetAddress);
        oprot.WriteMessageBegin(new TMessage("EndSessionSlave", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards Status unmodified; no range or value check happens in this method, so any value
      /// the protocol decoded reaches the handler.
      /// </summary>
      public void ChangeStatus_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        ChangeStatus_args args = new ChangeStatus_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        ChangeStatus_result result = new ChangeStatus_result();
        result.Success = iface_.ChangeStatus(args.Status);
        oprot.WriteMessageBegin(new TMessage("ChangeStatus", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Adds NetAddress after Status; otherwise identical to ChangeStatus_Process.
      /// </summary>
      public void ChangeStatusSlave_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        ChangeStatusSlave_args args = new ChangeStatusSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        ChangeStatusSlave_result result = new ChangeStatusSlave_result();
        result.Success = iface_.ChangeStatusSlave(args.Status, args.NetAddress);
        oprot.WriteMessageBegin(new TMessage("ChangeStatusSlave", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// EnvironmentXml is passed on as read; this method neither parses nor validates it.
      /// </summary>
      public void SetEnvironment_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetEnvironment_args args = new SetEnvironment_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetEnvironment_result result = new SetEnvironment_result();
        result.Success = iface_.SetEnvironment(args.EnvironmentXml);
        oprot.WriteMessageBegin(new TMessage("SetEnvironment", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards EnvironmentXml followed by NetAddress, with no inspection of either.
      /// </summary>
      public void SetEnvironmentSlave_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetEnvironmentSlave_args args = new SetEnvironmentSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetEnvironmentSlave_result result = new SetEnvironmentSlave_result();
        result.Success = iface_.SetEnvironmentSlave(args.EnvironmentXml, args.NetAddress);
        oprot.WriteMessageBegin(new TMessage("SetEnvironmentSlave", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// JobInstance is forwarded exactly as args.Read decoded it.
      /// </summary>
      public void SetCurrentJob_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SetCurrentJob_args args = new SetCurrentJob_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SetCurrentJob_result result = new SetCurrentJob_result();
        result.Success = iface_.SetCurrentJob(args.JobInstance);
        oprot.WriteMessageBegin(new TMessage("SetCurrentJob", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Takes the same single JobInstance argument as SetCurrentJob_Process; the two handlers
      /// differ only in which iface_ method they call and the reply name they write.
      /// </summary>
      public void ConvertAndSetCurrentJob_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        ConvertAndSetCurrentJob_args args = new ConvertAndSetCurrentJob_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        ConvertAndSetCurrentJob_result result = new ConvertAndSetCurrentJob_result();
        result.Success = iface_.ConvertAndSetCurrentJob(args.JobInstance);
        oprot.WriteMessageBegin(new TMessage("ConvertAndSetCurrentJob", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards JobInstance and NetAddress to iface_.ConvertAndSetCurrentJobSlave.
      /// </summary>
      public void ConvertAndSetCurrentJobSlave_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        ConvertAndSetCurrentJobSlave_args args = new ConvertAndSetCurrentJobSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        ConvertAndSetCurrentJobSlave_result result = new ConvertAndSetCurrentJobSlave_result();
        result.Success = iface_.ConvertAndSetCurrentJobSlave(args.JobInstance, args.NetAddress);
        oprot.WriteMessageBegin(new TMessage("ConvertAndSetCurrentJobSlave", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Action is the only input and is passed through unchanged.
      /// </summary>
      public void RestoreDefaults_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        RestoreDefaults_args args = new RestoreDefaults_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        RestoreDefaults_result result = new RestoreDefaults_result();
        result.Success = iface_.RestoreDefaults(args.Action);
        oprot.WriteMessageBegin(new TMessage("RestoreDefaults", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards JobName then SetAsStartupJob; the Slave variant appends NetAddress to this same
      /// pair.
      /// </summary>
      public void SaveCurrentJob_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        SaveCurrentJob_args args = new SaveCurrentJob_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        SaveCurrentJob_result result = new SaveCurrentJob_result();
        result.Success = iface_.SaveCurrentJob(args.JobName, args.SetAsStartupJob);
        oprot.WriteMessageBegin(new TMessage("SaveCurrentJob", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// JobName is the only input; whatever iface_.RemoveJob returns, including a failure value,
      /// is sent back as the Success field.
      /// </summary>
      public void RemoveJob_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        RemoveJob_args args = new RemoveJob_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        RemoveJob_result result = new RemoveJob_result();
        result.Success = iface_.RemoveJob(args.JobName);
        oprot.WriteMessageBegin(new TMessage("RemoveJob", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Uses the same argument pair as SaveCurrentJob_Process, JobName then SetAsStartupJob, but
      /// sends it to iface_.OpenJob.
      /// </summary>
      public void OpenJob_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        OpenJob_args args = new OpenJob_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        OpenJob_result result = new OpenJob_result();
        result.Success = iface_.OpenJob(args.JobName, args.SetAsStartupJob);
        oprot.WriteMessageBegin(new TMessage("OpenJob", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// PackageZip is fully decoded into the args struct before the handler is called, so the
      /// whole payload is held in memory at that point.
      /// </summary>
      public void UploadPackage_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        UploadPackage_args args = new UploadPackage_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        UploadPackage_result result = new UploadPackage_result();
        result.Success = iface_.UploadPackage(args.PackageZip);
        oprot.WriteMessageBegin(new TMessage("UploadPackage", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// No inputs; the reply is written only after iface_.Reset returns.
      /// </summary>
      public void Reset_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        Reset_args args = new Reset_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        Reset_result result = new Reset_result();
        result.Success = iface_.Reset();
        oprot.WriteMessageBegin(new TMessage("Reset", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Takes no inputs; the processor stores nothing from this call, so progress and abort
      /// requests reach iface_ as separate, independent calls.
      /// </summary>
      public void StartNetAutoset_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        StartNetAutoset_args args = new StartNetAutoset_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        StartNetAutoset_result result = new StartNetAutoset_result();
        result.Success = iface_.StartNetAutoset();
        oprot.WriteMessageBegin(new TMessage("StartNetAutoset", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Polling progress is just repeated calls of this method; each returns whatever
      /// iface_.NetAutosetProgress reports at that moment.
      /// </summary>
      public void NetAutosetProgress_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        NetAutosetProgress_args args = new NetAutosetProgress_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        NetAutosetProgress_result result = new NetAutosetProgress_result();
        result.Success = iface_.NetAutosetProgress();
        oprot.WriteMessageBegin(new TMessage("NetAutosetProgress", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// No inputs; forwards straight to iface_.AbortNetAutoset without checking whether a net
      /// autoset was started.
      /// </summary>
      public void AbortNetAutoset_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        AbortNetAutoset_args args = new AbortNetAutoset_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        AbortNetAutoset_result result = new AbortNetAutoset_result();
        result.Success = iface_.AbortNetAutoset();
        oprot.WriteMessageBegin(new TMessage("AbortNetAutoset", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// No inputs; the handler's return value is the whole reply.
      /// </summary>
      public void RestoreLastRunningJob_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        RestoreLastRunningJob_args args = new RestoreLastRunningJob_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        RestoreLastRunningJob_result result = new RestoreLastRunningJob_result();
        result.Success = iface_.RestoreLastRunningJob();
        oprot.WriteMessageBegin(new TMessage("RestoreLastRunningJob", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// BackupParameters is the only forwarded field.
      /// </summary>
      public void Backup_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        Backup_args args = new Backup_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        Backup_result result = new Backup_result();
        result.Success = iface_.Backup(args.BackupParameters);
        oprot.WriteMessageBegin(new TMessage("Backup", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Forwards BackupPackage as decoded; its contents are not examined here.
      /// </summary>
      public void Restore_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        Restore_args args = new Restore_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        Restore_result result = new Restore_result();
        result.Success = iface_.Restore(args.BackupPackage);
        oprot.WriteMessageBegin(new TMessage("Restore", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// No inputs; the result of iface_.BackupCurrentClusterJobs is written back as Success.
      /// </summary>
      public void BackupCurrentClusterJobs_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        BackupCurrentClusterJobs_args args = new BackupCurrentClusterJobs_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        BackupCurrentClusterJobs_result result = new BackupCurrentClusterJobs_result();
        result.Success = iface_.BackupCurrentClusterJobs();
        oprot.WriteMessageBegin(new TMessage("BackupCurrentClusterJobs", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// ClusterBackupPackage is passed through unchanged to iface_.ClusterDeviceReplacement.
      /// </summary>
      public void ClusterDeviceReplacement_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        ClusterDeviceReplacement_args args = new ClusterDeviceReplacement_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        ClusterDeviceReplacement_result result = new ClusterDeviceReplacement_result();
        result.Success = iface_.ClusterDeviceReplacement(args.ClusterBackupPackage);
        oprot.WriteMessageBegin(new TMessage("ClusterDeviceReplacement", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// No inputs; backup to external storage is requested purely through the iface_ call.
      /// </summary>
      public void BackupToExternalStorageDevice_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        BackupToExternalStorageDevice_args args = new BackupToExternalStorageDevice_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        BackupToExternalStorageDevice_result result = new BackupToExternalStorageDevice_result();
        result.Success = iface_.BackupToExternalStorageDevice();
        oprot.WriteMessageBegin(new TMessage("BackupToExternalStorageDevice", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// No inputs; the matching restore call, handled the same way as
      /// BackupToExternalStorageDevice_Process.
      /// </summary>
      public void RestoreFromExternalStorageDevice_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        RestoreFromExternalStorageDevice_args args = new RestoreFromExternalStorageDevice_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        RestoreFromExternalStorageDevice_result result = new RestoreFromExternalStorageDevice_result();
        result.Success = iface_.RestoreFromExternalStorageDevice();
        oprot.WriteMessageBegin(new TMessage("RestoreFromExternalStorageDevice", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// The processor itself records nothing when a handler fails, so this returns only what
      /// iface_.GetLastError reports.
      /// </summary>
      public void GetLastError_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetLastError_args args = new GetLastError_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetLastError_result result = new GetLastError_result();
        result.Success = iface_.GetLastError();
        oprot.WriteMessageBegin(new TMessage("GetLastError", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// No inputs; returns iface_.GetStatistics unchanged.
      /// </summary>
      public void GetStatistics_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetStatistics_args args = new GetStatistics_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetStatistics_result result = new GetStatistics_result();
        result.Success = iface_.GetStatistics();
        oprot.WriteMessageBegin(new TMessage("GetStatistics", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// No inputs; returns iface_.GetDiagnostics unchanged.
      /// </summary>
      public void GetDiagnostics_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetDiagnostics_args args = new GetDiagnostics_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetDiagnostics_result result = new GetDiagnostics_result();
        result.Success = iface_.GetDiagnostics();
        oprot.WriteMessageBegin(new TMessage("GetDiagnostics", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      /// <summary>
      /// Type is the only input and is forwarded without a range check.
      /// </summary>
      public void ResetStatistics_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        ResetStatistics_args args = new ResetStatistics_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        ResetStatistics_result result = new ResetStatistics_result();
        result.Success = iface_.ResetStatistics(args.Type);
        oprot.WriteMessageBegin(new TMessage("ResetStatistics", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

    }
  }
}
