/*
 * Exposes a version string and a list of feature names that the static constructor fills once,
 * before the class is first used.
 */
using System.Collections.Generic;
using Thrift;
using Thrift.Protocol;
using Thrift.Collections;
using Thrift.Transport;

namespace NetworkServer.Thrift
{
  public class Constants
  {
    public static string VERSION = "10.7.6";
    /// <summary>
    /// This list is public, static and writable, so any change to it is seen by every caller in the
    /// process.
    /// </summary>
    public static List<string> IMPLEMENTED_FUNCTIONALITIES = new List<string>();
    static Constants()
    {
      IMPLEMENTED_FUNCTIONALITIES.Add("LqlRecalibration");
      IMPLEMENTED_FUNCTIONALITIES.Add("RestoreFactoryDefaults");
      IMPLEMENTED_FUNCTIONALITIES.Add("FileCompression");
      IMPLEMENTED_FUNCTIONALITIES.Add("ScaledAcquireImage");
      IMPLEMENTED_FUNCTIONALITIES.Add("CloningFunction");
      IMPLEMENTED_FUNCTIONALITIES.Add("EnhancedRestore");
      IMPLEMENTED_FUNCTIONALITIES.Add("ResetSlave");
      IMPLEMENTED_FUNCTIONALITIES.Add("IlluminatorSlaveInfo");
      IMPLEMENTED_FUNCTIONALITIES.Add("PackTrackSlaveInfo");
      IMPLEMENTED_FUNCTIONALITIES.Add("GenericDeviceInfoSlave");
      IMPLEMENTED_FUNCTIONALITIES.Add("GetExtraImage");
    }
  }

}
