/*
 * Server-side handling of seven device-service calls. Each method decodes its argument struct from
 * iprot, passes any argument to the matching iface_ method, and writes the return value back on
 * oprot as a Reply. The steps always run in the same order: read the args, end the request, call
 * the handler, begin the reply, write the result, end it and flush. Because of that order, the
 * request is fully consumed before any reply bytes go out.
 */
namespace NetworkServer.Thrift
{
  using global::Thrift.Protocol;

  public partial class BaseDeviceService {
    public partial class Processor : global::Thrift.TProcessor {
      /// <summary>
      /// Takes no arguments, yet the args struct is still read so the stream moves past it before
      /// the message is ended.
      /// </summary>
      public void ResetDiagnosticsCounters_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        ResetDiagnosticsCounters_args args = new ResetDiagnosticsCounters_args();
        args.Read(iprot);
        // The request is ended before the handler runs. If the handler throws, this method exits
        // with the request consumed and no reply written.
        iprot.ReadMessageEnd();
        ResetDiagnosticsCounters_result result = new ResetDiagnosticsCounters_result();
        result.Success = iface_.ResetDiagnosticsCounters();
        // The reply carries the caller's seqid so the client can pair it with its request, and the
        // name matches the call being answered.
        oprot.WriteMessageBegin(new TMessage("ResetDiagnosticsCounters", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        // Flushing pushes the reply out of the transport's buffer so the client receives it now.
        oprot.Transport.Flush();
      }

      public void CloneCurrentConfigurationOnSlave_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        CloneCurrentConfigurationOnSlave_args args = new CloneCurrentConfigurationOnSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        CloneCurrentConfigurationOnSlave_result result = new CloneCurrentConfigurationOnSlave_result();
        // NetAddress is the only value forwarded, and it reaches the handler exactly as read, with
        // no check in this method.
        result.Success = iface_.CloneCurrentConfigurationOnSlave(args.NetAddress);
        oprot.WriteMessageBegin(new TMessage("CloneCurrentConfigurationOnSlave", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void EnhancedRestore_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        EnhancedRestore_args args = new EnhancedRestore_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        EnhancedRestore_result result = new EnhancedRestore_result();
        // BackupPackage goes straight to the handler, with no check of its size or content here.
        result.Success = iface_.EnhancedRestore(args.BackupPackage);
        oprot.WriteMessageBegin(new TMessage("EnhancedRestore", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void ResetSlave_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        ResetSlave_args args = new ResetSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        ResetSlave_result result = new ResetSlave_result();
        result.Success = iface_.ResetSlave(args.NetAddress);
        oprot.WriteMessageBegin(new TMessage("ResetSlave", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void GetStartupJob_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetStartupJob_args args = new GetStartupJob_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetStartupJob_result result = new GetStartupJob_result();
        result.Success = iface_.GetStartupJob();
        oprot.WriteMessageBegin(new TMessage("GetStartupJob", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void GetStartupJobSlave_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetStartupJobSlave_args args = new GetStartupJobSlave_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetStartupJobSlave_result result = new GetStartupJobSlave_result();
        result.Success = iface_.GetStartupJobSlave(args.NetAddress);
        oprot.WriteMessageBegin(new TMessage("GetStartupJobSlave", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }

      public void GetEthernetInfo_Process(int seqid, TProtocol iprot, TProtocol oprot)
      {
        GetEthernetInfo_args args = new GetEthernetInfo_args();
        args.Read(iprot);
        iprot.ReadMessageEnd();
        GetEthernetInfo_result result = new GetEthernetInfo_result();
        result.Success = iface_.GetEthernetInfo();
        oprot.WriteMessageBegin(new TMessage("GetEthernetInfo", TMessageType.Reply, seqid)); 
        result.Write(oprot);
        oprot.WriteMessageEnd();
        oprot.Transport.Flush();
      }
    }
  }
}
