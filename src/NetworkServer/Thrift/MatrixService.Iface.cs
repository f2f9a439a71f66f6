/*
 * Declares the calls a Matrix device offers over Thrift on top of the base device calls. The
 * Processor in this namespace turns each incoming request into a call on one of these methods and
 * sends back its return value. Several features come as families of related calls, such as start,
 * poll, stop and end for the autolearn runs and start, get and stop for LQL recalibration. A few
 * calls have a Slave twin that takes an extra netAddress string.
 */
namespace NetworkServer.Thrift
{
  public partial class MatrixService {
    /// <summary>
    /// Contract of a Matrix device: the base device calls plus the calls below, each travelling as its
    /// &lt;Method&gt;_args and &lt;Method&gt;_result structs.
    /// </summary>
    public interface Iface : BaseDeviceService.Iface {
      bool ApplyPackTrackCalibration();

      PackTrackCalibrationInfo GetLastPackTrackCalibrationInfo();

      /// <summary>
      /// Has the same result type as GetLastPackTrackCalibrationInfo, with netAddress as its only
      /// input. The other Slave methods follow the same pattern of adding netAddress after the
      /// local inputs.
      /// </summary>
      PackTrackCalibrationInfo GetLastPackTrackCalibrationInfoSlave(string netAddress);

      /// <summary>
      /// The plane comes before the pixel pair, and the Processor passes args.Plane, args.X and
      /// args.Y in that order, so keep this parameter order stable.
      /// </summary>
      PixelToPlaneCoordinatesResult PixelToPlaneCoordinates(PackTrackPlane plane, int x, int y);

      PpiAutolearnReturn RunPpiAutolearn();

      StartDPMAutolearnResult StartDPMAutolearn(StartDPMAutolearnParameters parameters);

      DPMAutolearnProgress GetDPMAutolearnProgress();

      DPMAutolearnResult GetDPMAutolearnResult();

      bool StopDPMAutolearn();

      EndDPMAutolearnResult EndDPMAutolearn(EndDPMAutolearnParameters parameters);

      int GetRamImageBufferFilesCount();

      RamImageBufferFile GetRamImageBufferNextFile();

      IlluminatorInfo GetIlluminatorInfo();

      IlluminatorInfo GetIlluminatorInfoSlave(string netAddress);

      bool SetUserIlluminator(string illuminatorPartNumberString);

      bool SetUserIlluminatorSlave(string illuminatorPartNumberString, string netAddress);

      bool SetNextImageToBeAcquired(Image nextImage);

      Roi GetLqlRecalibrationRoi();

      MinMaxLqlCorrection GetMinMaxLqlCorrection();

      bool StartLqlRecalibration(int iarId);

      /// <summary>
      /// scalingFactor and focusLine are shorts here and in the other image-returning calls, so
      /// callers must keep them within 16 bits: 2 fits, but 40000 does not.
      /// </summary>
      LqlRecalibrationResult GetLqlRecalibrationResult(short scalingFactor);

      bool StopLqlRecalibration();

      bool SetTemporaryLqlCorrection(int milliVolt);

      bool IsPermanentLqlCorrectionTablePresent();

      bool ClearPermanentLqlCorrectionTable();

      bool SaveTemporaryLqlCorrectionTable();

      bool CancelTemporaryLqlCorrectionTable();

      ResultResponse GetResult(ResultRequest resultRequest);

      AcquireImageResult AcquireImage(int attIndex, short scalingFactor, short focusLine);

      bool SetExtraImage(Image image);

      GetExtraImageResult GetExtraImage(short scalingFactor);

      /// <summary>
      /// Unlike GetResult, this takes attIndex and decodingTimeout as separate ints next to the
      /// request struct.
      /// </summary>
      ResultResponse GetResultOnExtraImage(ResultRequest resultRequest, int attIndex, int decodingTimeout);

      byte[] GetExtraImageLine(short focusLine);

      ReturnType StartPhotometryAutolearn(int iarId, int maxExposureTime);

      IARAutolearnPartialResult GetNextPhotometryAutolearnPartialResult(short scalingFactor, short focusLine);

      ReturnType StopPhotometryAutolearn();

      PhotometryAutolearnResult GetPhotometryAutolearnResult(short scalingFactor, short focusLine);

      ReturnType StartFocusAutolearn(int iarId);

      IARAutolearnPartialResult GetNextFocusAutolearnPartialResult(short scalingFactor);

      ReturnType StopFocusAutolearn();

      FocusAutolearnResult GetFocusAutolearnResult(short scalingFactor);

      StartCodeAutolearnResult StartCodeAutolearn(StartCodeAutolearnParameters parameters);

      ReturnType StartCodeAutolearnWithImage(StartCodeAutolearnParameters parameters, Image image);

      NextCodeAutolearnResult NextCodeAutolearnResult();

      ReturnType StopCodeAutolearn();

      EndCodeAutolearnResult EndCodeAutolearn(EndCodeAutolearnParameters parameters);

      byte[] GetResultSlave(string jobName, string netAddress);

      bool SetPackTrackDevicePosition(DevicePosition position, bool isMirrored);

      PackTrackCalibrationResult CalibratePackTrack(Image image, PackTrackPlane plane, int offsetX, int offsetY, int offsetZ);
    }
  }
}
