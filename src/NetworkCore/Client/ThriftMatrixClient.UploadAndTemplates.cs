/*
 * Talks to a device over Thrift: uploads firmware packages (to this device synchronously, or to
 * several devices each on its own thread), sends cluster-slave session and status commands, resets
 * statistics, downloads RAM image-buffer files into a size-capped local folder, reads and sets
 * illuminators, fetches compiled templates and sends an extra image. Every public method except
 * MultipleDevicesUploadPackageCreateClient holds the instance lock, so these calls never overlap
 * on one client. Each remote call passes a MatrixService.Client method looked up by name through
 * reflection, plus arguments and a timeout, to callThriftWithTimeout or
 * callOnBaseConfigurationServiceNew, and gets the remote return value back through an out
 * parameter. The multi-device upload opens its own connection per address and reports its outcome
 * as a message key through the MultipleDevicesUploadPackage callback rather than as a return
 * value.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using NetworkServer.Thrift;
using Common.Interfaces;
using Managers;
using Managers.Devices;
using Managers.DeviceCommunicationInterface.Base;
using System.Collections;
using Utilities;
using System.IO;
using System.Windows.Media.Imaging;
using System.Linq;
using BaseInterfaces.Enums;
using NetworkCore.Client;
using System.Net;
using Managers.Exceptions;
using System.Reflection;
using BaseInterfaces;
using ApplicationDiagnostics;
using System.ServiceModel;
using ICSharpCode.SharpZipLib.Zip;
using Thrift;

namespace NetworkCore.Client
{
    partial class ThriftMatrixClient
        : IDeviceCommunicationInterface, ILqlRecalibrationAPI, IRestoreFactoryDefaultsAPI
    {
        #region Update

        /// <summary>
        /// Uploads the packages in order and returns the mapped status of the last package sent; an
        /// empty list returns Ok without sending anything. For example, with three packages where
        /// the second returns CORRUPTED_FILE, the third is never sent and the result is
        /// CorruptedFile.
        /// </summary>
        public UploadPackageResultEnum UploadPackage(List<MemoryStream> packages)
        {
            lock (this)
            {
                NetworkServer.Thrift.ReturnType val = NetworkServer.Thrift.ReturnType.NO_ERROR;
                UploadPackageResultEnum result = UploadPackageResultEnum.Ok;
                int? tcpResult;

                // Without a ServiceType a temporary connection to the main endpoint is opened here
                // and closed after the loop; with one, the existing BaseDeviceService is reused
                // and left open.
                if (!ServiceType.HasValue)
                    BaseDeviceService = connectToMatrixService(_mainOnlineDeviceEndPoint, true, false, out tcpResult);

                foreach (MemoryStream p in packages)
                {
                    try
                    {
                        // Each package is sent as a byte array with the longer update timeout
                        // rather than the default one.
                        callThriftWithTimeout( BaseDeviceService, typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("UploadPackage"),
                            p.ToArray(), _timeoutUpdatePackageMs, true, out val);
                    }
                    catch (Exception e)
                    {
                        _diagnostics.Logger.log(logLevels.Error, "Managed exception: " + e.ToString());

                        // A call failure ends the persistent connection through the disconnection
                        // event, or closes the temporary one, before the exception is rethrown.
                        // The disconnect after the loop is then never reached.
                        if (ServiceType.HasValue)
                            raiseDisconnectionEvent();
                        else
                            disconnectFromService(BaseDeviceService);

                        throw e;
                    }
                    switch (val)
                    {
                        case NetworkServer.Thrift.ReturnType.NO_ERROR:
                            result = UploadPackageResultEnum.Ok;
                            break;
                        case NetworkServer.Thrift.ReturnType.OUT_OF_MEMORY:
                            result = UploadPackageResultEnum.OutOfMemory;
                            break;
                        case NetworkServer.Thrift.ReturnType.CORRUPTED_FILE:
                            result = UploadPackageResultEnum.CorruptedFile;
                            break;
                        case NetworkServer.Thrift.ReturnType.INCOMPATIBLE_MODEL:
                            result = UploadPackageResultEnum.IncompatibleModel;
                            break;
                        default:
                            result = UploadPackageResultEnum.Failed;
                            break;
                    }
                    // The loop stops at the first package that is not accepted, so result always
                    // describes the package that failed.
                    if (val != NetworkServer.Thrift.ReturnType.NO_ERROR)
                        break;
                }
   
                // Disconnect from this connected service.
                if (!ServiceType.HasValue)
                    disconnectFromService(BaseDeviceService);

                return result;
            }
        }

        /// <summary>
        /// Returns at once. The upload runs on a new thread named after the address, and its
        /// outcome arrives only through MultipleDevicesUploadPackage.
        /// </summary>
        public void MultipleDevicesUploadPackageCreateClient(IPAddress ipAddress,
            IList<MemoryStream> packages)
        {
            Thread workThread = new Thread(() => {
                MultipleDevicesUploadPackageWork(ipAddress, packages);
            });
            workThread.Name = ipAddress.ToString();
            workThread.Start();
        }

        /// <summary>
        /// Runs on the worker thread without taking the instance lock and uses its own client on
        /// THRIFT_DAEMON_PORT, never BaseDeviceService. Every exit after connecting invokes
        /// MultipleDevicesUploadPackage exactly once, with the address and a message key, and
        /// disconnects the client.
        /// </summary>
        void MultipleDevicesUploadPackageWork(
            IPAddress ipAddress, IList<MemoryStream> packages)
        {
            NetworkServer.Thrift.ReturnType resStatus = NetworkServer.Thrift.ReturnType.NO_ERROR;
            int? tcpResult;
            tcpResult = null;

            IPEndPoint connectedEndPoint = new IPEndPoint(ipAddress, THRIFT_DAEMON_PORT);
             
            NetworkServer.Thrift.BaseDeviceService.Client client = connectToMatrixService(connectedEndPoint, true, true, out tcpResult);
 
            foreach (MemoryStream p in packages)
            {
                try
                {
                    _diagnostics.Logger.log(logLevels.Error, "MultipleDevicesUploadPackage " + ipAddress.ToString() + " " + p.Length);
                    // Any failure, whether an exception or a non-NO_ERROR status, stops the run:
                    // the remaining packages are not sent and the device is not reset.
                    callThriftWithTimeout( client, typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("UploadPackage"),
                         p.ToArray(), _timeoutUpdatePackageMs, true, out resStatus);
                }
                catch (Exception e)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Exception: " + e.ToString());
                    MultipleDevicesUploadPackage.Invoke(ipAddress, "PopupMessage.MultiDeviceUpload.UploadPackageFailed");
                    disconnectFromService(client);
                 
                    return;
                }
                switch (resStatus)
                {
                    case NetworkServer.Thrift.ReturnType.OUT_OF_MEMORY:
                        MultipleDevicesUploadPackage.Invoke(ipAddress, "PopupMessage.MultiDeviceUpload.UploadPackageFailedOutOfMemory");
                        disconnectFromService(client);
                     
                        return;
                    case NetworkServer.Thrift.ReturnType.CORRUPTED_FILE:
                        MultipleDevicesUploadPackage.Invoke(ipAddress, "PopupMessage.MultiDeviceUpload.UploadPackageFailedCorruptedFile");
                        disconnectFromService(client);
                  
                        return;
                    case NetworkServer.Thrift.ReturnType.INCOMPATIBLE_MODEL:
                        MultipleDevicesUploadPackage.Invoke(ipAddress, "PopupMessage.MultiDeviceUpload.UploadPackageFailedIncompatibleModel");
                        disconnectFromService(client);
                   
                        return;
                    case NetworkServer.Thrift.ReturnType.NO_ERROR:
                        break;
                    default:
                        MultipleDevicesUploadPackage.Invoke(ipAddress, "PopupMessage.MultiDeviceUpload.UploadPackageFailed");
                        disconnectFromService(client);

                        return;
                }
            }
            try
            {
                // Reset is sent only after every package was accepted, and it uses the default
                // timeout.
                callThriftWithTimeout( client, typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("Reset"), _timeoutDefaultMs, false, out resStatus);
            }
            catch(Exception e)
            {
                _diagnostics.Logger.log(logLevels.Error, "Exception: " + e.ToString());
                MultipleDevicesUploadPackage.Invoke(ipAddress, "PopupMessage.MultiDeviceUpload.ResetFailed");
                disconnectFromService(client);
  
                return;
            }
            // The client is closed before the reset status is checked, so both remaining outcomes
            // leave it disconnected.
            disconnectFromService(client);
      
            if (resStatus != NetworkServer.Thrift.ReturnType.NO_ERROR)
            {
                MultipleDevicesUploadPackage.Invoke(ipAddress, "PopupMessage.MultiDeviceUpload.ResetFailed");
                return;
            }
            MultipleDevicesUploadPackage.Invoke(ipAddress, "PopupMessage.MultiDeviceUpload.Success");
        }

        #endregion

        #region Sessions
        /// <summary>
        /// Sends StartSessionSlave for the cluster node identified by its reading-point network
        /// address, using the slave-call timeout; any status other than NO_ERROR gives false.
        /// </summary>
        public bool StartSessionSlave(IClusterIdentifier clusterIndentifier)
        {
            lock (this)
            {
                bool result = true;
                NetworkServer.Thrift.ReturnType resStatus;

                callOnBaseConfigurationServiceNew(
                    typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("StartSessionSlave"),
                    clusterIndentifier.ClusterReadingPointNetAddress,
                     _timeoutDefaultSlaveCallMs, out resStatus, false, true);

                if (resStatus != NetworkServer.Thrift.ReturnType.NO_ERROR)
                    result = false;

                return result;
            }
        }

        /// <summary>
        /// Mirrors StartSessionSlave with EndSessionSlave: same address, same timeout, and true
        /// only on NO_ERROR.
        /// </summary>
        public bool EndSessionSlave(IClusterIdentifier clusterIndentifier)
        {
            lock (this)
            {
                NetworkServer.Thrift.ReturnType resStatus;
                callOnBaseConfigurationServiceNew(
                    typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("EndSessionSlave"),
                    clusterIndentifier.ClusterReadingPointNetAddress, 
                  
                    _timeoutDefaultSlaveCallMs, out resStatus, false, true);
                if (resStatus != NetworkServer.Thrift.ReturnType.NO_ERROR)
                    return false;
                else
                    return true;
            }
        }
        #endregion

        #region Config
        public bool ChangeDeviceConfigurationSessionModeSlave(
            ConfigurationModes configurationMode, IClusterIdentifier clusterIndentifier)
        {
            lock (this)
            {
                ConfigurationStatus configurationStatus;
                // Offline maps to CONFIGURATION_READY, Run to OPERATOR_READY and LiveRun to
                // EXPERT_READY. Any other mode throws before anything is sent.
                switch (configurationMode)
                {
                    case ConfigurationModes.Offline:
                        configurationStatus = ConfigurationStatus.CONFIGURATION_READY;
                        break;
                    case ConfigurationModes.Run:
                    case ConfigurationModes.LiveRun:
                        configurationStatus = configurationMode == ConfigurationModes.Run ? ConfigurationStatus.OPERATOR_READY : ConfigurationStatus.EXPERT_READY;
                        break;
                    default:
                        throw new NotImplementedException();
                }
                NetworkServer.Thrift.ReturnType resStatus;
                callOnBaseConfigurationServiceNew(
                    typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("ChangeStatusSlave"),
                    configurationStatus, clusterIndentifier.ClusterReadingPointNetAddress,
                    _timeoutDefaultSlaveCallMs, out resStatus, false, true);
                return resStatus == NetworkServer.Thrift.ReturnType.NO_ERROR;
            }
        }
        #endregion
        
        #region Dispose

        /// <summary>
        /// Session threads are stopped before the terminal connection is closed. The method always
        /// returns true.
        /// </summary>
        public bool Dispose()
        {
            lock (this)
            {
                // Stop sessions.
                stopSessionThreads();
                // Diconnect thrift connection.
                closeTerminalConnection();

                return true;
            }
        }

        #endregion

        #region ResetStatistics
        public void ResetStatistics()
        {
            lock (this)
            {
                bool resStatus;
                // Always requests a reset of all statistic kinds. A false reply is raised as
                // NotImplementedException.
                callOnBaseConfigurationServiceNew(
                    typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("ResetStatistics"),
                    NetworkServer.Thrift.ResetStatisticsType.ALL_STATISTICS,
                    _timeoutDefaultMs, out resStatus, false, true);
                if(!resStatus)
                    throw new NotImplementedException();
            }
        }
        public void ResetDiagnosticsCounters()
        {
            lock (this)
            {
                bool resStatus;
                // Takes no arguments beyond the timeout; a false reply is raised as
                // NotImplementedException.
                callOnBaseConfigurationServiceNew(
                    typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("ResetDiagnosticsCounters"),
                    _timeoutDefaultMs, out resStatus, false, true);
                if (!resStatus)
                    throw new NotImplementedException();
            }
        }
        public void OneShotStatisticsDiagnostics()
        {
            lock (this)
            {
                // Runs one statistics and diagnostics poll under the lock, so it cannot interleave
                // with other calls on this client.
                pollStatisticsDiagnostics();
            }

        }
        #endregion

        #region LQL-Re-calibration API

        /// <summary>
        /// Downloads the device's RAM image-buffer files into a per-device subfolder and keeps the
        /// total size of everything under folder within maxMBsize by deleting the oldest files. The
        /// caller's files list is updated to match: saved paths are added and evicted paths
        /// removed.
        /// </summary>
        public void GetRamImageBufferFiles(string folder, int maxMBsize, IList<string> files)
        {
            lock (this)
            {
                int ramImageBufferFilesCount;
                RamImageBufferFile fileS;
                string folderDevice;
                string imagePath;
                FileStream file;
                MemoryStream compressedStream;
                if (!System.IO.Directory.Exists(folder))
                    System.IO.Directory.CreateDirectory(folder);
                // The device reports the file count first, and then exactly that many
                // GetRamImageBufferNextFile calls are made, so the order of these calls matters.
                callOnBaseConfigurationServiceNew(
                    typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("GetRamImageBufferFilesCount"),
                    _timeoutDefaultMs, out ramImageBufferFilesCount, false, true);
            
                // Existing files are gathered recursively and sorted oldest first by last write
                // time, which makes the front of fileList the first to be evicted.
                List<String> fileList = DirSearch(folder).OrderBy(fileName => new FileInfo(fileName).LastWriteTime).ToList();
          
                // Sizes are tracked in megabytes as doubles, dividing byte lengths by TO_MEGABYTE.
                double sumSize = fileList.Sum(fileName => new FileInfo(fileName).Length / (double)TO_MEGABYTE);
              
                for (int i = 0; i < ramImageBufferFilesCount; i++)
                {
                    callOnBaseConfigurationServiceNew(
                    typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("GetRamImageBufferNextFile"),
                    _timeoutGetRamImageBufferZipFile, out fileS, false, true);
               
                    // An invalid file reply is raised as NotImplementedException; files already
                    // written stay on disk.
                    if (!fileS.Valid)
                        throw new NotImplementedException();
                    folderDevice = Path.Combine(folder, Device.FamilyName + "-" + Device.SerialNumber);
                    if (!System.IO.Directory.Exists(folderDevice))
                        System.IO.Directory.CreateDirectory(folderDevice);
                
                    imagePath = Path.Combine(folderDevice, fileS.FileName);
                    // The received bytes are written unchanged under the name the device supplies,
                    // replacing any existing file of that name.
                    using (file = File.Create(imagePath))
                    {
                        compressedStream = new MemoryStream(fileS.Image);
                        compressedStream.CopyTo(file);
                    }
                    // A single file larger than the whole budget is deleted again, and all further
                    // files are skipped.
                    if (new FileInfo(imagePath).Length / (double)TO_MEGABYTE > maxMBsize)
                    {
                        new FileInfo(imagePath).Delete();
                        break;
                    }
                
                    sumSize += new FileInfo(imagePath).Length / (double)TO_MEGABYTE;
              
                    // Evicts oldest files until the total fits. Example: maxMBsize 10, existing
                    // files of 4 and 5 MB (sum 9), a new 3 MB file makes 12, so the 4 MB file is
                    // deleted and the sum becomes 8.
                    while (maxMBsize < sumSize)
                    {
                        sumSize -= new FileInfo(fileList.First()).Length / (double)TO_MEGABYTE;
                        new FileInfo(fileList.First()).Delete();
                        files.Remove(fileList.First());
                        fileList.Remove(fileList.First());
                    }
                    // The new file goes to the end of fileList, so it becomes the newest and the
                    // last to be evicted in later iterations.
                    fileList.Add(imagePath);
                    files.Add(imagePath);
                }

            }

        }

        /// <summary>
        /// Collects file paths depth first: the files of a directory come before those of its
        /// subdirectories. Any exception while listing is replaced by NotImplementedException, and
        /// the original exception is discarded.
        /// </summary>
        private List<String> DirSearch(string sDir)
        {
            List<String> files = new List<String>();
            try
            {
                files.AddRange(Directory.GetFiles(sDir));
                foreach (string d in Directory.GetDirectories(sDir))
                {
                    files.AddRange(DirSearch(d));
                }
            }
            catch (System.Exception)
            {
                throw new NotImplementedException();
            }
            return files;
        }
     
        public Common.Interfaces.SchemaVersion GetVersion()
        {
            lock (this)
            {
                string version;
                // Reads the interface version string from the device. A null string gives a null
                // result; otherwise the string is parsed into a SchemaVersion.
                callOnBaseConfigurationServiceNew(
                    typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("GetVersionIDL"),
                    _timeoutDefaultMs, out version, false, true);
                
                if (version == null)
                    return null;
                return Common.Interfaces.SchemaVersion.Parse(version);
            }
        }

        #endregion

        #region Illuminator

        public void SetCurrentUserIlluminator(IIVSIlluminator illuminator)
        {
            lock (this)
            {
                bool resStatus;
                string illuminatorName = null;
                 
                // A null name is sent as an empty string; GetUserIlluminatorInfo turns an empty
                // part number back into a null name.
                if (illuminator.Name == null)
                    illuminatorName = "";
                else
                    illuminatorName = illuminator.Name;
                callOnBaseConfigurationServiceNew(
                    typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("SetUserIlluminator"),
                    illuminatorName,
                    _timeoutDefaultMs, out resStatus, false, true);

                // A false reply is raised as GenericFailureException.
                if (!resStatus)
                    throw new Managers.Exceptions.GenericFailureException("SetUserIlluminator returned: " + resStatus);
            }
        }

        /// <summary>
        /// Builds one IVSIlluminator for each part number the device reports and picks the current
        /// one by comparing names. If none matches, the current illuminator is a new object that is
        /// not in the list.
        /// </summary>
        public void GetUserIlluminatorInfo(out IList<IIVSIlluminator> availableIlluminators, out IIVSIlluminator currentIlluminator)
        {
            
            lock (this)
            {
                NetworkServer.Thrift.IlluminatorInfo resStatus;
                callOnBaseConfigurationServiceNew(
                    typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("GetIlluminatorInfo"),
                     _timeoutDefaultMs, out resStatus, false, true);
                // A null reply is raised as GenericFailureException and the out parameters are not
                // set.
                if (resStatus == null)
                    throw new Managers.Exceptions.GenericFailureException("GetIlluminatorInfo returned null.");

                availableIlluminators = new List<IIVSIlluminator>();
                currentIlluminator = null;
                
                IVSIlluminator availableIlluminator;
                foreach (IlluminatorPNDescriptor illuminatorPN in resStatus.AvailableUserIlluminatorsPN)
                {
                    
                    availableIlluminator = new IVSIlluminator();
                    // Empty part numbers become a null Name. Because of this, an empty entry
                    // matches a null CurrentIlluminator but not an empty one.
                    if (illuminatorPN.IlluminatorPN == "") availableIlluminator.Name = null;
                    else
                        availableIlluminator.Name = illuminatorPN.IlluminatorPN;
                    availableIlluminators.Add(availableIlluminator);

                    if (availableIlluminator.Name == resStatus.CurrentIlluminator)
                        currentIlluminator = availableIlluminator;
                }

                if (currentIlluminator == null)
                    currentIlluminator = new IVSIlluminator()
                    {
                        Name = resStatus.CurrentIlluminator
                    };
                // When the device lists no illuminators, the current one becomes the only
                // available entry, so callers never get an empty list.
                if (resStatus.AvailableUserIlluminatorsPN.Count == 0)
                    availableIlluminators.Add(currentIlluminator);

            }
        }

        #endregion


        #region Developer
        /// <summary>
        /// Fetches the named template, then asks the device whether FileCompression is implemented.
        /// If it is, the bytes are treated as a zip and extracted; otherwise they are returned as
        /// they are. Both branches return null for an empty array.
        /// </summary>
        public MemoryStream GetCompiledTemplate(string name)
        {
            lock (this)
            {
                byte[] fileByteArray;
                
                callOnBaseConfigurationServiceNew(
                    typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("GetCompiledTemplate"),
                    name, _timeoutDefaultMs, out fileByteArray, false, true);

                bool compressed;
                // The compression query is a second round trip made after the template download,
                // even when the template turns out to be empty.
                callOnBaseConfigurationServiceNew(
                   typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("IsFunctionalityImplemented"),
                   "FileCompression", _timeoutDefaultMs, out compressed, false, true);
                if(compressed)
                {
                    if (!fileByteArray.Any())
                        return null;

                    return zipFileToMemoryStream(new MemoryStream(fileByteArray));
                }
                else
                {
                    if (!fileByteArray.Any())
                        return null;

                    return new MemoryStream(fileByteArray);
                }
            }
        }

        /// <summary>
        /// Same as GetCompiledTemplate, but the template comes from the cluster node, using the
        /// slave timeout.
        /// </summary>
        public MemoryStream GetCompiledTemplateSlave(IClusterIdentifier clusterIndentifier, string name)
        {
            lock (this)
            {
                byte[] fileByteArray;

                callOnBaseConfigurationServiceNew(
                    typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("GetCompiledTemplateSlave"),
                    name, clusterIndentifier.ClusterReadingPointNetAddress,
                    _timeoutDefaultSlaveCallMs, out fileByteArray, false, true);

                bool compressed;
                // The compression capability is asked of this device, with the default timeout,
                // not of the cluster node that supplied the template.
                callOnBaseConfigurationServiceNew(
                   typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("IsFunctionalityImplemented"),
                   "FileCompression", _timeoutDefaultMs, out compressed, false, true);
                if (compressed)
                {
                    if (!fileByteArray.Any())
                        return null;

                    return zipFileToMemoryStream(new MemoryStream(fileByteArray));
                }
                else
                {
                    if (!fileByteArray.Any())
                        return null;

                    return new MemoryStream(fileByteArray);
                }
            }
        }

        public void SetExtraImage(MemoryStream image)
        {
            lock(this)
            {
                // The stream is rewound first, so it is decoded from the start even if the caller
                // left its position elsewhere.
                image.Position = 0;
                BitmapSource bitmapSource = ImagesUtilities.GetImageAsBitmapSource(image);
                bool res;
                // The decoded bitmap is converted with imageFromBitmapSource and sent using the
                // image-acquisition timeout rather than the default one. A false reply is raised
                // as GenericFailureException.
                callOnBaseConfigurationServiceNew(
                    typeof(NetworkServer.Thrift.MatrixService.Client).GetMethod("SetExtraImage"),
                    imageFromBitmapSource(bitmapSource), TIMEOUT_ACQUIREIMAGE_MS, out res, false, true);
                
                if(!res)
                    throw new GenericFailureException("SetExtraImage failed");
            }
        }
        #endregion
    }
}
