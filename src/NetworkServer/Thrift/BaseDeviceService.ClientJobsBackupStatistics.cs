/*
 * Synchronous Apache Thrift client calls to a remote device service: saving, opening and removing
 * jobs, uploading packages, resetting, network autoset, backup and restore (local, cluster and
 * external storage), error, statistics and diagnostics queries, and configuring or resetting
 * slaves. Each public call first runs send_X, which writes a Call message with the operation name
 * and seqid_, fills the matching _args struct, writes it and flushes the output transport. It then
 * blocks in recv_X on iprot_. recv_X rethrows an Exception reply as a TApplicationException;
 * otherwise it reads the matching _result struct and returns its Success value, throwing
 * MissingResult if none was sent. oprot_, iprot_ and seqid_ are shared by every call, so each send
 * must be followed by its own recv before another request is read.
 */
namespace NetworkServer.Thrift {
  public partial class BaseDeviceService {
    public partial class Client : BaseDeviceService.Iface {
      /// <summary>
      /// Writes a SaveCurrentJob request carrying the job name and the startup flag. It only sends,
      /// so recv_SaveCurrentJob must run next to take the matching reply off iprot_ before any
      /// other reply is read.
      /// </summary>
      public void send_SaveCurrentJob(string jobName, bool setAsStartupJob)
      {
        // The message name is the string the server dispatches on, so it must match the service
        // operation exactly. seqid_ is passed as it stands and is not changed here.
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("SaveCurrentJob", global::Thrift.Protocol.TMessageType.Call, seqid_));
        SaveCurrentJob_args args = new SaveCurrentJob_args();
        args.JobName = jobName;
        args.SetAsStartupJob = setAsStartupJob;
        // Serializes both argument fields as the body of the Call message, between the begin and
        // end markers written around it.
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        // Flush pushes the buffered bytes onto the transport. Without it the request could stay in
        // the buffer while recv_SaveCurrentJob blocks waiting for a reply.
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Reads exactly one reply message and does not compare its name or sequence id with the
      /// request. It therefore assumes the next message on iprot_ answers the last SaveCurrentJob
      /// sent.
      /// </summary>
      public ReturnType recv_SaveCurrentJob()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        // An Exception-type reply carries a TApplicationException struct instead of a
        // SaveCurrentJob_result, so that struct is read and thrown to the caller.
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          // The message end is consumed before the throw, so the input protocol stays at a message
          // boundary for the next call on this client.
          iprot_.ReadMessageEnd();
          throw x;
        }
        SaveCurrentJob_result result = new SaveCurrentJob_result();
        // Read fills the result struct from the reply body and marks in __isset each field it
        // actually found.
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        // __isset.success is true only when the reply held the success field. A present value is
        // returned even if it equals a default, so only a reply with no value falls through to the
        // throw.
        if (result.__isset.success) {
          return result.Success;
        }
        // MissingResult marks a well-formed reply whose result struct had no success field. The
        // message names the operation so callers can tell which call came back empty.
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "SaveCurrentJob failed: unknown result");
      }

      /// <summary>
      /// Blocking round trip: sends the request, then waits for and returns the server's
      /// ReturnType. Any TApplicationException raised in recv_RemoveJob reaches the caller
      /// unchanged.
      /// </summary>
      public ReturnType RemoveJob(string jobName)
      {
        send_RemoveJob(jobName);
        return recv_RemoveJob();
      }

      public void send_RemoveJob(string jobName)
      {
        // Each send method starts its own Call message, so a RemoveJob request cannot share a
        // frame with another operation's arguments.
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("RemoveJob", global::Thrift.Protocol.TMessageType.Call, seqid_));
        RemoveJob_args args = new RemoveJob_args();
        args.JobName = jobName;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Same reply handling as the other receivers: an exception message is rethrown, a success
      /// value is returned, and a missing one raises MissingResult naming RemoveJob.
      /// </summary>
      public ReturnType recv_RemoveJob()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        RemoveJob_result result = new RemoveJob_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "RemoveJob failed: unknown result");
      }

      /// <summary>
      /// Pairs send_OpenJob with recv_OpenJob. The startup flag is passed through as given and is
      /// not interpreted on the client.
      /// </summary>
      public ReturnType OpenJob(string jobName, bool setAsStartupJob)
      {
        send_OpenJob(jobName, setAsStartupJob);
        return recv_OpenJob();
      }

      public void send_OpenJob(string jobName, bool setAsStartupJob)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("OpenJob", global::Thrift.Protocol.TMessageType.Call, seqid_));
        OpenJob_args args = new OpenJob_args();
        args.JobName = jobName;
        // Both fields are set before Write, so the request always carries the job name and the
        // flag together.
        args.SetAsStartupJob = setAsStartupJob;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_OpenJob()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        OpenJob_result result = new OpenJob_result();
        result.Read(iprot_);
        // Ending the read here keeps the reply fully consumed even when the method goes on to
        // throw MissingResult below.
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "OpenJob failed: unknown result");
      }

      /// <summary>
      /// Sends the whole package as one byte array in a single request and blocks until the server
      /// answers with a ReturnType.
      /// </summary>
      public ReturnType UploadPackage(byte[] packageZip)
      {
        send_UploadPackage(packageZip);
        return recv_UploadPackage();
      }

      public void send_UploadPackage(byte[] packageZip)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("UploadPackage", global::Thrift.Protocol.TMessageType.Call, seqid_));
        UploadPackage_args args = new UploadPackage_args();
        // The array is assigned into the args struct and serialized by Write. The client neither
        // checks nor changes its contents.
        args.PackageZip = packageZip;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_UploadPackage()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        UploadPackage_result result = new UploadPackage_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "UploadPackage failed: unknown result");
      }

      /// <summary>
      /// Reset takes no arguments but still goes through a full send and receive, so a caller waits
      /// for the server's ReturnType.
      /// </summary>
      public ReturnType Reset()
      {
        send_Reset();
        return recv_Reset();
      }

      public void send_Reset()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("Reset", global::Thrift.Protocol.TMessageType.Call, seqid_));
        Reset_args args = new Reset_args();
        // The empty Reset_args struct is still written, so the server receives a well-formed Call
        // body even with no fields.
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_Reset()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        Reset_result result = new Reset_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "Reset failed: unknown result");
      }

      /// <summary>
      /// Returns the server's boolean answer. For example, a reply whose result has success set to
      /// false makes this return false normally, while a reply with no success field throws
      /// MissingResult.
      /// </summary>
      public bool StartNetAutoset()
      {
        send_StartNetAutoset();
        return recv_StartNetAutoset();
      }

      public void send_StartNetAutoset()
      {
        // Starting autoset is one request. Its progress is read later through separate
        // NetAutosetProgress calls.
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("StartNetAutoset", global::Thrift.Protocol.TMessageType.Call, seqid_));
        StartNetAutoset_args args = new StartNetAutoset_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_StartNetAutoset()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        StartNetAutoset_result result = new StartNetAutoset_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "StartNetAutoset failed: unknown result");
      }

      /// <summary>
      /// Polls the autoset progress as a 16-bit short. The client applies no range or scaling, so
      /// the number returned is exactly what the reply carried.
      /// </summary>
      public short NetAutosetProgress()
      {
        send_NetAutosetProgress();
        return recv_NetAutosetProgress();
      }

      public void send_NetAutosetProgress()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("NetAutosetProgress", global::Thrift.Protocol.TMessageType.Call, seqid_));
        NetAutosetProgress_args args = new NetAutosetProgress_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Same reply pattern as the others, but the success field read by NetAutosetProgress_result
      /// is a short.
      /// </summary>
      public short recv_NetAutosetProgress()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        NetAutosetProgress_result result = new NetAutosetProgress_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "NetAutosetProgress failed: unknown result");
      }

      /// <summary>
      /// Sends an abort request with no arguments and returns the boolean the server sends back.
      /// </summary>
      public bool AbortNetAutoset()
      {
        send_AbortNetAutoset();
        return recv_AbortNetAutoset();
      }

      public void send_AbortNetAutoset()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("AbortNetAutoset", global::Thrift.Protocol.TMessageType.Call, seqid_));
        AbortNetAutoset_args args = new AbortNetAutoset_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_AbortNetAutoset()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        AbortNetAutoset_result result = new AbortNetAutoset_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "AbortNetAutoset failed: unknown result");
      }

      /// <summary>
      /// No arguments travel with this request. The ReturnType from recv_RestoreLastRunningJob is
      /// the only outcome the caller sees.
      /// </summary>
      public ReturnType RestoreLastRunningJob()
      {
        send_RestoreLastRunningJob();
        return recv_RestoreLastRunningJob();
      }

      public void send_RestoreLastRunningJob()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("RestoreLastRunningJob", global::Thrift.Protocol.TMessageType.Call, seqid_));
        RestoreLastRunningJob_args args = new RestoreLastRunningJob_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_RestoreLastRunningJob()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        RestoreLastRunningJob_result result = new RestoreLastRunningJob_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "RestoreLastRunningJob failed: unknown result");
      }

      /// <summary>
      /// The boolean parameter is copied into Backup_args and sent as given. The call then blocks
      /// until recv_Backup returns a BackupPackage.
      /// </summary>
      public BackupPackage Backup(bool BackupParameters)
      {
        send_Backup(BackupParameters);
        return recv_Backup();
      }

      public void send_Backup(bool BackupParameters)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("Backup", global::Thrift.Protocol.TMessageType.Call, seqid_));
        Backup_args args = new Backup_args();
        args.BackupParameters = BackupParameters;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// For a struct result such as BackupPackage, the object returned is the one
      /// Backup_result.Read built from the reply body.
      /// </summary>
      public BackupPackage recv_Backup()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        Backup_result result = new Backup_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "Backup failed: unknown result");
      }

      /// <summary>
      /// Takes the backup as a raw byte array, not as the BackupPackage type that Backup returns.
      /// The bytes are forwarded unchanged and the server's boolean is returned.
      /// </summary>
      public bool Restore(byte[] BackupPackage)
      {
        send_Restore(BackupPackage);
        return recv_Restore();
      }

      public void send_Restore(byte[] BackupPackage)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("Restore", global::Thrift.Protocol.TMessageType.Call, seqid_));
        Restore_args args = new Restore_args();
        // Here the parameter named BackupPackage is the byte array, not the BackupPackage type. It
        // is assigned as is to the args field of the same name.
        args.BackupPackage = BackupPackage;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_Restore()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        Restore_result result = new Restore_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "Restore failed: unknown result");
      }

      /// <summary>
      /// Asks for a backup of the current cluster jobs with no arguments and returns the
      /// ClusterBackupPackage that recv_BackupCurrentClusterJobs deserializes.
      /// </summary>
      public ClusterBackupPackage BackupCurrentClusterJobs()
      {
        send_BackupCurrentClusterJobs();
        return recv_BackupCurrentClusterJobs();
      }

      public void send_BackupCurrentClusterJobs()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("BackupCurrentClusterJobs", global::Thrift.Protocol.TMessageType.Call, seqid_));
        BackupCurrentClusterJobs_args args = new BackupCurrentClusterJobs_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ClusterBackupPackage recv_BackupCurrentClusterJobs()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        BackupCurrentClusterJobs_result result = new BackupCurrentClusterJobs_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "BackupCurrentClusterJobs failed: unknown result");
      }

      /// <summary>
      /// Sends cluster backup data as raw bytes. The parameter name matches the
      /// ClusterBackupPackage type but holds a byte array, so a struct result from
      /// BackupCurrentClusterJobs cannot be passed directly.
      /// </summary>
      public bool ClusterDeviceReplacement(byte[] ClusterBackupPackage)
      {
        send_ClusterDeviceReplacement(ClusterBackupPackage);
        return recv_ClusterDeviceReplacement();
      }

      public void send_ClusterDeviceReplacement(byte[] ClusterBackupPackage)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("ClusterDeviceReplacement", global::Thrift.Protocol.TMessageType.Call, seqid_));
        ClusterDeviceReplacement_args args = new ClusterDeviceReplacement_args();
        // The byte array goes into the args struct without any client-side conversion or length
        // check.
        args.ClusterBackupPackage = ClusterBackupPackage;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// Returns the server's boolean for the replacement. A missing success field raises
      /// MissingResult naming ClusterDeviceReplacement.
      /// </summary>
      public bool recv_ClusterDeviceReplacement()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        ClusterDeviceReplacement_result result = new ClusterDeviceReplacement_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "ClusterDeviceReplacement failed: unknown result");
      }

      /// <summary>
      /// Requests a backup to external storage with no arguments. The outcome comes back as a
      /// StorageDeviceResult, not as a boolean or ReturnType.
      /// </summary>
      public StorageDeviceResult BackupToExternalStorageDevice()
      {
        send_BackupToExternalStorageDevice();
        return recv_BackupToExternalStorageDevice();
      }

      public void send_BackupToExternalStorageDevice()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("BackupToExternalStorageDevice", global::Thrift.Protocol.TMessageType.Call, seqid_));
        BackupToExternalStorageDevice_args args = new BackupToExternalStorageDevice_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public StorageDeviceResult recv_BackupToExternalStorageDevice()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        BackupToExternalStorageDevice_result result = new BackupToExternalStorageDevice_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "BackupToExternalStorageDevice failed: unknown result");
      }

      /// <summary>
      /// The mirror of BackupToExternalStorageDevice: no arguments, one blocking round trip and a
      /// StorageDeviceResult reply.
      /// </summary>
      public StorageDeviceResult RestoreFromExternalStorageDevice()
      {
        send_RestoreFromExternalStorageDevice();
        return recv_RestoreFromExternalStorageDevice();
      }

      public void send_RestoreFromExternalStorageDevice()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("RestoreFromExternalStorageDevice", global::Thrift.Protocol.TMessageType.Call, seqid_));
        RestoreFromExternalStorageDevice_args args = new RestoreFromExternalStorageDevice_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public StorageDeviceResult recv_RestoreFromExternalStorageDevice()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        RestoreFromExternalStorageDevice_result result = new RestoreFromExternalStorageDevice_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "RestoreFromExternalStorageDevice failed: unknown result");
      }

      /// <summary>
      /// Fetches an ErrorCode in a request of its own. It reports what the server returns when this
      /// call arrives, not a value attached to any earlier reply on this client.
      /// </summary>
      public ErrorCode GetLastError()
      {
        send_GetLastError();
        return recv_GetLastError();
      }

      public void send_GetLastError()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetLastError", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetLastError_args args = new GetLastError_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ErrorCode recv_GetLastError()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetLastError_result result = new GetLastError_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetLastError failed: unknown result");
      }

      /// <summary>
      /// Returns the statistics as an opaque byte array. This client does not decode or check its
      /// contents.
      /// </summary>
      public byte[] GetStatistics()
      {
        send_GetStatistics();
        return recv_GetStatistics();
      }

      public void send_GetStatistics()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetStatistics", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetStatistics_args args = new GetStatistics_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      /// <summary>
      /// The array returned is the one held in GetStatistics_result after Read, so the caller
      /// receives exactly the bytes the reply delivered.
      /// </summary>
      public byte[] recv_GetStatistics()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetStatistics_result result = new GetStatistics_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetStatistics failed: unknown result");
      }

      /// <summary>
      /// Like GetStatistics, the diagnostics come back as raw bytes that this client passes through
      /// without decoding.
      /// </summary>
      public byte[] GetDiagnostics()
      {
        send_GetDiagnostics();
        return recv_GetDiagnostics();
      }

      public void send_GetDiagnostics()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("GetDiagnostics", global::Thrift.Protocol.TMessageType.Call, seqid_));
        GetDiagnostics_args args = new GetDiagnostics_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public byte[] recv_GetDiagnostics()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        GetDiagnostics_result result = new GetDiagnostics_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "GetDiagnostics failed: unknown result");
      }

      /// <summary>
      /// The ResetStatisticsType argument picks what the request asks the server to reset. The
      /// boolean reply is returned as the only outcome.
      /// </summary>
      public bool ResetStatistics(ResetStatisticsType type)
      {
        send_ResetStatistics(type);
        return recv_ResetStatistics();
      }

      public void send_ResetStatistics(ResetStatisticsType type)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("ResetStatistics", global::Thrift.Protocol.TMessageType.Call, seqid_));
        ResetStatistics_args args = new ResetStatistics_args();
        // The enum value is written as given. Nothing here limits it to the defined
        // ResetStatisticsType members before it is sent.
        args.Type = type;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_ResetStatistics()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        ResetStatistics_result result = new ResetStatistics_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "ResetStatistics failed: unknown result");
      }

      /// <summary>
      /// Resets the diagnostics counters with a no-argument request and returns the server's
      /// boolean.
      /// </summary>
      public bool ResetDiagnosticsCounters()
      {
        send_ResetDiagnosticsCounters();
        return recv_ResetDiagnosticsCounters();
      }

      public void send_ResetDiagnosticsCounters()
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("ResetDiagnosticsCounters", global::Thrift.Protocol.TMessageType.Call, seqid_));
        ResetDiagnosticsCounters_args args = new ResetDiagnosticsCounters_args();
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public bool recv_ResetDiagnosticsCounters()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        ResetDiagnosticsCounters_result result = new ResetDiagnosticsCounters_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "ResetDiagnosticsCounters failed: unknown result");
      }

      /// <summary>
      /// The network address string is sent with no parsing or validation on the client. The
      /// server's ReturnType is the only report of how the clone went.
      /// </summary>
      public ReturnType CloneCurrentConfigurationOnSlave(string netAddress)
      {
        send_CloneCurrentConfigurationOnSlave(netAddress);
        return recv_CloneCurrentConfigurationOnSlave();
      }

      public void send_CloneCurrentConfigurationOnSlave(string netAddress)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("CloneCurrentConfigurationOnSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        CloneCurrentConfigurationOnSlave_args args = new CloneCurrentConfigurationOnSlave_args();
        // NetAddress is the only field in CloneCurrentConfigurationOnSlave_args that is set, so it
        // is the whole request body.
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_CloneCurrentConfigurationOnSlave()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        CloneCurrentConfigurationOnSlave_result result = new CloneCurrentConfigurationOnSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "CloneCurrentConfigurationOnSlave failed: unknown result");
      }

      /// <summary>
      /// Sends the same kind of raw backup bytes as Restore, but returns a ReturnType instead of a
      /// boolean.
      /// </summary>
      public ReturnType EnhancedRestore(byte[] BackupPackage)
      {
        send_EnhancedRestore(BackupPackage);
        return recv_EnhancedRestore();
      }

      public void send_EnhancedRestore(byte[] BackupPackage)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("EnhancedRestore", global::Thrift.Protocol.TMessageType.Call, seqid_));
        EnhancedRestore_args args = new EnhancedRestore_args();
        // The byte array is assigned without a copy or a check, just as in send_Restore.
        args.BackupPackage = BackupPackage;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_EnhancedRestore()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        EnhancedRestore_result result = new EnhancedRestore_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "EnhancedRestore failed: unknown result");
      }

      /// <summary>
      /// Takes a network address, as CloneCurrentConfigurationOnSlave does, and returns the
      /// server's ReturnType for the reset.
      /// </summary>
      public ReturnType ResetSlave(string netAddress)
      {
        send_ResetSlave(netAddress);
        return recv_ResetSlave();
      }

      public void send_ResetSlave(string netAddress)
      {
        oprot_.WriteMessageBegin(new global::Thrift.Protocol.TMessage("ResetSlave", global::Thrift.Protocol.TMessageType.Call, seqid_));
        ResetSlave_args args = new ResetSlave_args();
        args.NetAddress = netAddress;
        args.Write(oprot_);
        oprot_.WriteMessageEnd();
        oprot_.Transport.Flush();
      }

      public ReturnType recv_ResetSlave()
      {
        global::Thrift.Protocol.TMessage msg = iprot_.ReadMessageBegin();
        if (msg.Type == global::Thrift.Protocol.TMessageType.Exception) {
          global::Thrift.TApplicationException x = global::Thrift.TApplicationException.Read(iprot_);
          iprot_.ReadMessageEnd();
          throw x;
        }
        ResetSlave_result result = new ResetSlave_result();
        result.Read(iprot_);
        iprot_.ReadMessageEnd();
        if (result.__isset.success) {
          return result.Success;
        }
        throw new global::Thrift.TApplicationException(global::Thrift.TApplicationException.ExceptionType.MissingResult, "ResetSlave failed: unknown result");
      }

      /// <summary>
      /// Sends the GetStartupJob request and returns the JobDescriptor produced by
      /// recv_GetStartupJob, with nothing done between the two calls.
      /// </summary>
      public JobDescriptor GetStartupJob()
      {
        send_GetStartupJob();
        return recv_GetStartupJob();
      }
    }
  }
}
