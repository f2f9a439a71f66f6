/*
 * Runs a device-side pack tracking calibration on the current user device, step by step, and lets
 * only users who may run InstallerBasic tasks take part. StartCalibration records the position and
 * mirroring. CalibratePlaneResult needs both to be set and marks the calibration complete once the
 * device reports CalibrationCompleted. ApplyPackTrackCalibration works only after that, then reads
 * the device's last calibration info and publishes it through LastPackTrackCalibrationInfoChanged.
 * When SynchronizationManager reports a new user device, the info is reloaded and the in-progress
 * state is cleared. Public operations lock on the instance.
 */
using ApplicationDiagnostics;
using Common.Interfaces.Device;
using System;
using System.Windows.Media.Imaging;
using Utilities;
using BaseInterfaces.Enums;
using Common.Interfaces;

namespace Managers.PackTrack
{
    public class PackTrack2DImagePoint
    {
        public int XPixel { get; set; }
        public int YPixel { get; set; }
    }

    public class PackTrack2DRealPoint
    {
        public int XMillimeters { get; set; }
        public int YMillimeters { get; set; }
    }

    public class PackTrack3DRealPoint : PackTrack2DRealPoint
    {
        public int ZMillimeters { get; set; }
    }

    /// <summary>
    /// Class <c>PackTrackCalibrationInfo</c> class a list of PackTrack calibration info
    /// </summary>    
    internal class PackTrackCalibrationInfo : IPackTrackCalibrationInfo
    {
        public int MinimumHeightMillimeters { get; internal set; }
        public int MaximumHeightMillimeters { get; internal set; }
        public int MimimumPackDistanceMillimeters { get; internal set; }
        public PackTrackDevicePositionEnum DevicePosition { get; internal set; }
        public bool IsMirrored { get; internal set; }
    }

    public class PackTrackCalibrationManager
    {
        public event Action<IPackTrackCalibrationInfo> LastPackTrackCalibrationInfoChanged;
        public event Action<bool> PackTrackCalibrationActivationStatusChanged;
        /// <summary>
        /// These two stay null until StartCalibration succeeds; CalibratePlaneResult treats null as
        /// "not started", and OnUserDeviceChanged sets them back to null.
        /// </summary>
        private PackTrackDevicePositionEnum? _position = null;
        private bool? _isMirrored = null;

        private IPackTrackCalibrationInfo _lastPackTrackCalibrationInfo;
        /// <summary>
        /// Becomes true only when a plane result is CalibrationCompleted; while it is false,
        /// ApplyPackTrackCalibration refuses to apply.
        /// </summary>
        private bool _calibrationCompleted;
        private Diagnostics _diagnostics;
        private UserManager _userManager;
        private bool _active;

        internal PackTrackCalibrationManager(SynchronizationManager synchronizationManager, UserManager userManager, Diagnostics diagnostics)
        {
            _userManager = userManager;
            _diagnostics = diagnostics;
            // The manager follows device switches through this subscription from construction on.
            synchronizationManager.UserDeviceChanged += OnUserDeviceChanged;
        }

        public IPackTrackCalibrationInfo LastPackTrackCalibrationInfo
        {
            get
            {
                lock (this)
                {
                    return _lastPackTrackCalibrationInfo;
                }
            }

            private set
            {
                lock (this)
                {
                    _lastPackTrackCalibrationInfo = value;
                    // The event is raised while the lock is still held, so handlers run inside
                    // this manager's lock.
                    LastPackTrackCalibrationInfoChanged.InvokeSyncOnInvocationList(value);
                }
            }
        }

        public bool Active
        {
            get
            {
                lock (this)
                {
                    return _active;
                }
            }

            set
            {
                lock (this)
                {
                    _active = value;
                    // The event is raised on every set, even when the value does not change.
                    PackTrackCalibrationActivationStatusChanged.InvokeSyncOnInvocationList(value);
                }
            }
        }

        private IIVSDevice UserDevice { get; set; }

        /// <summary>
        /// Throws UserNotAllowedException for users without InstallerBasic rights; if the device
        /// refuses to start, it returns false and keeps the previously stored position, mirroring
        /// and completion state.
        /// </summary>
        public bool StartCalibration(PackTrackDevicePositionEnum position, bool isMirrored)
        {
            lock (this)
            {
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }

                if (!(UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.PackTrackStartCalibration(position, isMirrored))
                {
                    return false;
                }

                // Starting again clears completion, so an earlier finished calibration must be run
                // again before it can be applied.
                _calibrationCompleted = false;
                _position = position;
                _isMirrored = isMirrored;
                return true;
            }
        }

        public CalibratePlaneResultEnum CalibratePlaneResult(BitmapSource image, PackTrackPlaneEnum plane, PackTrack3DRealPoint testChartOffset)
        {
            lock (this)
            {
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }

                // Position is checked first, so when neither value is set the caller gets
                // PositionMissing rather than Failed.
                if (_position == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Missing position info");
                    return CalibratePlaneResultEnum.PositionMissing;
                }

                if (_isMirrored == null)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Missing isMirrored info");
                    return CalibratePlaneResultEnum.Failed;
                }

                // Any result other than CalibrationCompleted leaves the completion flag as it was,
                // so one completed plane result is enough for a later apply.
                CalibratePlaneResultEnum res = (UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.PackTrackCalibratePlaneResult(image, plane, testChartOffset);
                if (res == CalibratePlaneResultEnum.CalibrationCompleted)
                {
                    _calibrationCompleted = true;
                }

                return res;
            }
        }

        public PixelToPlaneCoordinatesResultEnum PixelToPlaneCoordinates(PackTrackPlaneEnum plane, PackTrack2DImagePoint inputPoint, out PackTrack3DRealPoint outputPoint)
        {
            lock (this)
            {
                // Assigned before the permission check so the out parameter has a value on every
                // exit path.
                outputPoint = null;
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }

                // The property getter locks again, which is fine because a C# lock can be
                // re-entered by the thread that holds it; with a null device or no stored info,
                // the device is not asked.
                if (LastPackTrackCalibrationInfo == null || UserDevice == null)
                {
                    return PixelToPlaneCoordinatesResultEnum.NotCalibrated;
                }

                return (UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.PackTrackPixelToPlaneCoordinates(plane, inputPoint, out outputPoint);
            }
        }

        public bool ApplyPackTrackCalibration()
        {
            lock (this)
            {
                if (!_userManager.CanExecuteUserTask(_userManager.CurrentUser, UserClassTypesEnum.InstallerBasic))
                {
                    throw new UserNotAllowedException();
                }

                if (!_calibrationCompleted)
                {
                    _diagnostics.Logger.log(logLevels.Error, "Calibration not completed");
                    return false;
                }

                if (!(UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.PackTrackApplyCalibration())
                {
                    _diagnostics.Logger.log(logLevels.Error, "Device cannot apply packtrack calibration");
                    return false;
                }

                // Reads the info back from the device after applying, and the setter announces it
                // to subscribers.
                LastPackTrackCalibrationInfo = (UserDevice as DomainObjects.Devices.IVSDevice).CommunicationInterface.PackTrackGetLastCalibrationInfo();

                return true;
            }
        }

        /// <summary>
        /// This handler does not take the lock itself, except inside the info setter.
        /// </summary>
        private void OnUserDeviceChanged(IIVSDevice obj)
        {
            // For a null device the old calibration info is kept, but UserDevice becomes null, so
            // PixelToPlaneCoordinates then returns NotCalibrated.
            if (obj != null)
            {
                LastPackTrackCalibrationInfo = (obj as DomainObjects.Devices.IVSDevice).CommunicationInterface.PackTrackGetLastCalibrationInfo();
            }
            UserDevice = obj;
            _position = null;
            _isMirrored = null;
            // Any calibration in progress is dropped, whichever device is now selected.
            _calibrationCompleted = false;
        }
    }
}
