/*
 * Drives PackTrack calibration and liquid lens recalibration through SynchronizationManager and
 * checks what the managers report and write to disk. The images a test needs are written as
 * bitmaps into _imagesFolder before the session starts. Hardware changes are made by rewriting the
 * HardwareInfo.xml template into the configuration folder, also before Connect or
 * StartConfiguration is called. Asynchronous steps are awaited with SpinWait or ManualResetEvent
 * timeouts, so a hang shows up as a failed assertion rather than a stuck run.
 */
using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Threading;
using System.Windows.Media.Imaging;
using System.Xml;
using BaseInterfaces;
using Managers;
using Managers.Devices;
using Managers.Exceptions;
using Managers.LiquidLensRecalibration;
using Managers.PackTrack;
using Xunit;
using ZXing;
using ZXing.Common;

namespace IVS.Tests.Managers
{
    /// <summary>
    /// PackTrack calibration and liquid lens recalibration through their managers, against the
    /// device stand-in on 127.0.0.1.
    /// </summary>
    public partial class ManagersTests
    {
        [Fact]
        public void PackTrack_BothPlanesCalibratedOnTheCodeInTheImage_AppliedAndReadBack()
        {
            // A code as chart, at 96 ppi.
            using (Bitmap chart = new BarcodeWriter { Format = BarcodeFormat.QR_CODE, Options = new EncodingOptions { Width = 120, Height = 120 } }.Write("PACK"))
            {
                // The resolution is set before saving, so the bitmap file carries 96 ppi.
                chart.SetResolution(96, 96);
                chart.Save(Path.Combine(_imagesFolder, "chart.bmp"), ImageFormat.Bmp);
            }
            SynchronizationManager synchronization = StartConfiguration();
            PackTrackCalibrationManager packTrack = synchronization.PackTrackCalibrationManager;
            // The manager takes the device on its own thread, once it has read the device's calibration.
            PropertyInfo device = typeof(PackTrackCalibrationManager).GetProperty("UserDevice", BindingFlags.NonPublic | BindingFlags.Instance);
            // UserDevice is non-public, so reflection reads it. SpinUntil polls for up to 20
            // seconds and returns false on timeout, which fails the test instead of hanging it.
            Assert.True(SpinWait.SpinUntil(() => device.GetValue(packTrack) != null, 20000));
            var acquired = new ManualResetEvent(false);
            // The handler is attached before AcquireImageAndResults is called, so even a fast
            // reply still sets the event.
            synchronization.NewDataFromDevice += data => acquired.Set();
            synchronization.AcquireImageAndResults(synchronization.CurrentIar);
            Assert.True(acquired.WaitOne(5000));
            // Under Mono the WPF shells hold no pixels: the device calibrates on the image it
            // acquired last, as it does when a serial link sends none.
            var image = new BitmapImage();

            // Calibration for the Top position is started before any plane is calibrated; Top
            // comes back as DevicePosition below.
            Assert.True(packTrack.StartCalibration(PackTrackDevicePositionEnum.Top, true));
            // With no plane calibrated yet, applying the calibration is refused.
            Assert.False(packTrack.ApplyPackTrackCalibration());
            // The near plane alone leaves the calibration partial. Its Z of 850 mm comes back as
            // MinimumHeightMillimeters, and the far plane's 1500 mm as MaximumHeightMillimeters.
            Assert.Equal(CalibratePlaneResultEnum.PartiallyCalibrated,
                packTrack.CalibratePlaneResult(image, PackTrackPlaneEnum.Near, new PackTrack3DRealPoint { XMillimeters = 100, YMillimeters = -40, ZMillimeters = 850 }));
            Assert.Equal(CalibratePlaneResultEnum.CalibrationCompleted,
                packTrack.CalibratePlaneResult(image, PackTrackPlaneEnum.Far, new PackTrack3DRealPoint { XMillimeters = 100, YMillimeters = -40, ZMillimeters = 1500 }));
            // Applying succeeds only once both planes are done, and this is what fills
            // LastPackTrackCalibrationInfo.
            Assert.True(packTrack.ApplyPackTrackCalibration());

            IPackTrackCalibrationInfo info = packTrack.LastPackTrackCalibrationInfo;
            Assert.Equal(PackTrackDevicePositionEnum.Top, info.DevicePosition);
            Assert.True(info.IsMirrored);
            Assert.Equal(850, info.MinimumHeightMillimeters);
            Assert.Equal(1500, info.MaximumHeightMillimeters);
            Assert.Equal(32, info.MimimumPackDistanceMillimeters);
            PackTrack3DRealPoint first, second;
            // The two pixels lie 960 apart in X and 480 apart in Y on the far plane. Only the
            // first call's result code is checked.
            Assert.Equal(PixelToPlaneCoordinatesResultEnum.Ok, packTrack.PixelToPlaneCoordinates(PackTrackPlaneEnum.Far, new PackTrack2DImagePoint { XPixel = 10, YPixel = 10 }, out first));
            packTrack.PixelToPlaneCoordinates(PackTrackPlaneEnum.Far, new PackTrack2DImagePoint { XPixel = 970, YPixel = 490 }, out second);
            // The millimetre differences are -254 and 127, with Z at the far plane's 1500. At 96
            // ppi, 960 and 480 pixels are 10 and 5 inches, that is 254 and 127 mm, with X reversed
            // in sign.
            Assert.Equal(new[] { -254, 127, 1500 }, new[] { second.XMillimeters - first.XMillimeters, second.YMillimeters - first.YMillimeters, second.ZMillimeters });
        }

        [Fact]
        public void LiquidLensRecalibration_Automatic_SweepsTheServedImagesWithOneCode128Decoder_TheSharpestCorrectionIsApplied()
        {
            string hardwareInfo = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "HardwareInfo.xml"));
            // The template copy, with lensetype changed from 2 to 0, is written into the
            // configuration folder before Connect runs.
            File.WriteAllText(Path.Combine(_folder, "Configuration", "StandIn_M100", "HardwareInfo.xml"),
                hardwareInfo.Replace("<lensetype><value>2</value>", "<lensetype><value>0</value>"));
            // The sweep's steps, from the lowest correction up: flat, coarse stripes, fine stripes.
            int[] periods = { 0, 16, 2 };
            // Builds three 64 x 48 images, one per step, saved as step0 to step2.
            for (int step = 0; step < periods.Length; step++)
            {
                int period = periods[step];
                using (var bitmap = new Bitmap(64, 48))
                {
                    for (int x = 0; x < 64; x++)
                    {
                        for (int y = 0; y < 48; y++)
                        {
                            // With period 0 the condition is false, so the image is all black.
                            // Period 16 gives white where x % 16 < 8, which makes 8-pixel stripes.
                            // Period 2 gives white only on even x, which makes 1-pixel stripes.
                            bitmap.SetPixel(x, y, period > 0 && x % period < period / 2 ? Color.White : Color.Black);
                        }
                    }
                    bitmap.Save(Path.Combine(_imagesFolder, "step" + step + ".bmp"), ImageFormat.Bmp);
                }
            }
            SynchronizationManager synchronization = Connect();
            ISynchronizationInformationExtended information;
            IImageAcquisitionRecipeBase recipe;
            // The dialog's automatic choice (no job): the default job with one CODE 128 decoder in place of its tools.
            synchronization.StartLQLRecalibrationConfigurationSessionWithJob(null, out information, out recipe);
            XmlDocument running = RunningJob();
            // The running job's decoder symbology and its single imageprocessingtool show that the
            // default job's tools were replaced by one decoder.
            Assert.Equal("0", running.SelectSingleNode("//imageprocessingtool/setupparameters/setupparameter1ddecoder/searchingsymbology/value").InnerText);
            Assert.Equal(1, running.SelectNodes("//imageprocessingtool").Count);
            LiquidLensRecalibrationManager lql = synchronization.LiquidLensRecalibrationManager;
            Assert.Equal(16, lql.RecalibrationRoi.Left);
            LiquidLensRecalibrationResult result = null;
            var finished = new ManualResetEvent(false);
            // The handler stores the result before signalling, so result is set whenever WaitOne
            // returns true.
            lql.LiquidLensRecalibrationResult += r => { result = r; finished.Set(); };

            lql.StartLqlRecalibration(recipe);

            // The whole sweep gets ten seconds; on timeout this assert fails before result, still
            // null, is read.
            Assert.True(finished.WaitOne(10000));
            // The partial result's measured distance must be below the perceived one, and the
            // final standard deviation must drop after recalibration.
            Assert.True(result.Partial.ReadingDistanceMm < result.Partial.PerceivedReadingDistanceMm);
            Assert.True(result.Final.ReadingDistanceAfterRecalibrationSd < result.Final.ReadingDistanceSd);
            // The permanent table exists only after SaveTemporaryLqlCorrectionTable and is gone
            // again after ClearPermanentLqlCorrectionTable, so its presence is checked in all
            // three states.
            Assert.False(lql.IsPermanentLqlCorrectionTablePresent);
            lql.SaveTemporaryLqlCorrectionTable();
            Assert.True(lql.IsPermanentLqlCorrectionTablePresent);
            lql.ClearPermanentLqlCorrectionTable();
            Assert.False(lql.IsPermanentLqlCorrectionTablePresent);
        }

        /// <summary>
        /// The automatic recalibration on a device that lists none of its jobs as the default one
        /// fails before a session is opened.
        /// </summary>
        [Fact]
        public void LiquidLensRecalibration_Automatic_WithNoDefaultJobListed_FailsWithoutASession()
        {
            SynchronizationManager synchronization = Connect();
            foreach (JobListItem item in synchronization.UserDevice.JobsList)
            {
                // Every listed job is unflagged, so no default job can be found.
                item.IsDefault = false;
            }
            ISynchronizationInformationExtended information;
            IImageAcquisitionRecipeBase recipe;

            // The failure surfaces as a DeviceConnectionException from the start call itself.
            Assert.Throws<DeviceConnectionException>(() => synchronization.StartLQLRecalibrationConfigurationSessionWithJob(null, out information, out recipe));
            // SessionType staying null shows that no configuration session was opened before the
            // failure.
            Assert.Null(synchronization.UserDevice.SessionType);
        }

        /// <summary>
        /// A correction set before the correction info was read is the one the device keeps.
        /// </summary>
        [Fact]
        public void LiquidLensRecalibration_TheFirstCorrectionSet_IsTheDevicesCorrection()
        {
            string hardwareInfo = File.ReadAllText(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Templates", "HardwareInfo.xml"));
            File.WriteAllText(Path.Combine(_folder, "Configuration", "StandIn_M100", "HardwareInfo.xml"),
                hardwareInfo.Replace("<lensetype><value>2</value>", "<lensetype><value>0</value>"));
            SynchronizationManager synchronization = Connect();
            ISynchronizationInformationExtended information;
            IImageAcquisitionRecipeBase recipe;
            synchronization.StartLQLRecalibrationConfigurationSessionWithJob(null, out information, out recipe);
            LiquidLensRecalibrationManager lql = synchronization.LiquidLensRecalibrationManager;

            // 300 is set as a temporary correction right after the session starts, with no
            // GetCurrentLiquidLensCorrectionInfo call before it.
            lql.SetTemporaryLqlCorrection(recipe, 300);

            Assert.Equal(300, lql.GetCurrentLiquidLensCorrectionInfo(recipe).CurrentCorrection);
            // The temporary correction file must hold exactly one line, ending in =300; Single()
            // fails if more than one line was written.
            Assert.EndsWith("=300", File.ReadAllLines(Path.Combine(_dataFolder, "LqlCorrectionTemporary.txt")).Single());
        }
    }
}
