/*
 * Tracks the user device's liquid-lens recalibration interface and relays commands and events
 * through it. When the synchronization manager reports a new user device, the UserDevice setter
 * moves the result and error subscriptions from the old communication interface to the new one. It
 * also clears the cached ROI and correction info, and reloads the permanent-table flag and ROI if
 * the device supports recalibration. Public commands lock on this instance before calling that
 * interface. After a table is saved, cancelled or cleared, the permanent-table flag is read again
 * from the device, which notifies subscribers.
 */
using System;
using ApplicationDiagnostics;
using BaseInterfaces;
using Common.Interfaces.Device;
using DomainObjects.Devices;
using Utilities;

namespace Managers.LiquidLensRecalibration
{
    public class LiquidLensRecalibrationManager
    {
        public Action<bool> IsPermanentLqlCorrectionTablePresentChanged;
        public Action<LiquidLensRecalibrationResult> LiquidLensRecalibrationResult;
        public Action<LiquidLensCorrectionInfo> LiquidLensCorrectionInfoChanged;

        private Diagnostics _diagnostics;
        private UserManager _userManager;
        private IVSDevice _userDevice;
        private LiquidLensRecalibrationRoi _recalibrationRoi;
        /// <summary>
        /// Correction info cached for the current device. It is reset to null on every device
        /// change and rebuilt on first use by GetCurrentLiquidLensCorrectionInfo.
        /// </summary>
        private LiquidLensCorrectionInfo _currentLiquidLensCorrectionInfo;
        private bool _isPermanentLqlCorrectionTablePresent;
        private SynchronizationManager _synchronizationManager;
        private bool _active;

        public event Action LiquidLensRecalibrationError;
        public event Action<bool> LiquidLensRecalibrationActivationStatusChanged;

        /// <summary>
        /// No device is attached here. LiquidLensRecalibrationAPI stays null until the
        /// synchronization manager raises UserDeviceChanged, so commands need that event to have
        /// happened first.
        /// </summary>
        internal LiquidLensRecalibrationManager(SynchronizationManager synchronizationManager, UserManager userManager, Diagnostics diagnostics)
        {
            _userManager = userManager;
            _diagnostics = diagnostics;
            synchronizationManager.UserDeviceChanged += OnUserDeviceChanged;
            _synchronizationManager = synchronizationManager;
        }

        public void StartLqlRecalibration(IImageAcquisitionRecipeBase recipe)
        {
            // Locking on this instance serializes commands with OnUserDeviceChanged, which takes
            // the same lock, so a command never runs against an interface that is halfway through
            // being swapped.
            lock (this)
            {
                LiquidLensRecalibrationAPI.StartLqlRecalibration(recipe);
            }
        }

        public void StopLqlRecalibration()
        {
            lock (this)
            {
                LiquidLensRecalibrationAPI.StopLqlRecalibration();
            }
        }

        public void SaveTemporaryLqlCorrectionTable()
        {
            lock (this)
            {
                LiquidLensRecalibrationAPI.SaveTemporaryLqlCorrectionTable();
                // The flag is read back from the device rather than assumed true. The setter
                // notifies subscribers even when the value is unchanged.
                IsPermanentLqlCorrectionTablePresent = LiquidLensRecalibrationAPI.IsPermanentLqlCorrectionTablePresent();
            }
        }

        public void CancelTemporaryLqlCorrectionTable()
        {
            lock (this)
            {
                LiquidLensRecalibrationAPI.CancelTemporaryLqlCorrectionTable();
                IsPermanentLqlCorrectionTablePresent = LiquidLensRecalibrationAPI.IsPermanentLqlCorrectionTablePresent();
            }
        }

        public void ClearPermanentLqlCorrectionTable()
        {
            lock (this)
            {
                LiquidLensRecalibrationAPI.ClearPermanentLqlCorrectionTable();
                IsPermanentLqlCorrectionTablePresent = LiquidLensRecalibrationAPI.IsPermanentLqlCorrectionTablePresent();
            }
        }

        public void SetTemporaryLqlCorrection(IImageAcquisitionRecipeBase recipe, int correction)
        {
            lock (this)
            {
                // This runs first so that a missing cache is initialized before the requested
                // value is applied. On a first call with correction 5, the device is set to 0 and
                // an image is acquired, then it is set to 5 and acquired again.
                LiquidLensCorrectionInfo info = GetCurrentLiquidLensCorrectionInfo(recipe);
                LiquidLensRecalibrationAPI.SetTemporaryLqlCorrection(correction);
                info.CurrentCorrection = correction;
                // An image and results are acquired with the new correction so its effect can be
                // seen right away.
                _synchronizationManager.AcquireImageAndResults(recipe, true);
            }
        }

        private void OnUserDeviceChanged(IIVSDevice obj)
        {
            lock (this)
            {
                UserDevice = obj as IVSDevice;
            }
        }

        private void OnLiquidLensRecalibrationResult(LiquidLensRecalibrationResult obj)
        {
            // Subscribers get the result before the flag refresh, so during their handlers
            // IsPermanentLqlCorrectionTablePresent still holds the previous value.
            DelegatesUtilities.InvokeSyncOnInvocationList(this.LiquidLensRecalibrationResult, obj);
            IsPermanentLqlCorrectionTablePresent = LiquidLensRecalibrationAPI.IsPermanentLqlCorrectionTablePresent();
        }

        private IVSDevice UserDevice
        {
            get { return _userDevice; }
            set
            {
                // Unsubscribing from the old interface first stops results from a replaced device
                // from reaching this manager.
                if (_userDevice != null)
                {
                    var oldApi = _userDevice.CommunicationInterface as ILqlRecalibrationAPI;
                    oldApi.LiquidLensRecalibrationResult -= OnLiquidLensRecalibrationResult;
                    oldApi.LiquidLensRecalibrationError -= OnLiquidLensRecalibrationError;
                }

                // Everything derived from the old device is cleared before the new one is
                // examined. If the new device lacks recalibration support, RecalibrationRoi stays
                // null and the flag is not read again.
                LiquidLensRecalibrationAPI = null;
                RecalibrationRoi = null;
                _currentLiquidLensCorrectionInfo = null;

                if (value != null)
                {
                    var newApi = value.CommunicationInterface as ILqlRecalibrationAPI;
                    newApi.LiquidLensRecalibrationResult += OnLiquidLensRecalibrationResult;
                    newApi.LiquidLensRecalibrationError += OnLiquidLensRecalibrationError;
                    LiquidLensRecalibrationAPI = newApi;
                    if (newApi.HasLiquidLensRecalibrationAPI)
                    {
                        IsPermanentLqlCorrectionTablePresent = newApi.IsPermanentLqlCorrectionTablePresent();
                        RecalibrationRoi = newApi.GetLqlRecalibrationRoi();
                    }
                }

                _userDevice = value;
            }
        }

        private void OnLiquidLensRecalibrationError()
        {
            // Errors go out asynchronously, unlike results and flag changes, which are delivered
            // synchronously.
            DelegatesUtilities.InvokeAsyncOnInvocationList(LiquidLensRecalibrationError);
        }

        private ILqlRecalibrationAPI LiquidLensRecalibrationAPI { get; set; }

        public bool IsPermanentLqlCorrectionTablePresent
        {
            get { return _isPermanentLqlCorrectionTablePresent; }
            set
            {
                _isPermanentLqlCorrectionTablePresent = value;
                // The event fires on every assignment, not only on a change.
                DelegatesUtilities.InvokeSyncOnInvocationList(IsPermanentLqlCorrectionTablePresentChanged, value);
            }
        }

        public LiquidLensRecalibrationRoi RecalibrationRoi
        {
            get
            {
                lock (this)
                {
                    return _recalibrationRoi;
                }
            }
            private set
            {
                lock (this)
                {
                    _recalibrationRoi = value;
                }
            }
        }

        public LiquidLensCorrectionInfo GetCurrentLiquidLensCorrectionInfo(IImageAcquisitionRecipeBase recipe)
        {
            // Only the correction range comes from the device; the current correction always
            // starts at 0.
            if (_currentLiquidLensCorrectionInfo == null)
            {
                LiquidLensCorrectionInfo deviceInfo = LiquidLensRecalibrationAPI.GetLiquidLensCorrectionInfo();
                int initialCorrection = 0;
                _currentLiquidLensCorrectionInfo = new LiquidLensCorrectionInfo
                {
                    CurrentCorrection = initialCorrection,
                    MinCorrection = deviceInfo.MinCorrection,
                    MaxCorrection = deviceInfo.MaxCorrection
                };
                // The field is assigned before this call, so the nested
                // GetCurrentLiquidLensCorrectionInfo returns the cached object instead of
                // recursing. The lock taken inside can be re-entered because it is the same
                // monitor on the same thread.
                SetTemporaryLqlCorrection(recipe, initialCorrection);
            }
            return _currentLiquidLensCorrectionInfo;
        }

        private void SetCurrentLiquidLensCorrectionInfo(LiquidLensCorrectionInfo lql)
        {
            _currentLiquidLensCorrectionInfo = lql;
            DelegatesUtilities.InvokeSyncOnInvocationList(LiquidLensCorrectionInfoChanged, lql);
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
                    // Handlers run while the lock is still held, so reading Active from another
                    // thread waits until they return.
                    DelegatesUtilities.InvokeSyncOnInvocationList(LiquidLensRecalibrationActivationStatusChanged, value);
                }
            }
        }
    }
}
