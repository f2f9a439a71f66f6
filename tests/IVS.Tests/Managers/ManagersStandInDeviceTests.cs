using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using BaseInterfaces;
using Common.Interfaces;
using Common.Interfaces.Device;
using Common.Interfaces.DomainObjects;
using DeviceStandIn;
using Managers;
using Managers.Enums;
using UIController.ViewModels.CodeAutolearn;
using Xunit;
using ZXing;
using ZXing.QrCode;

namespace IVS.Tests.Managers
{
    /// <summary>
    /// The stand-in as a network device (change IP), restore factory defaults and the
    /// device's measuring jobs (acquire PPI, photometry and focus autolearn), through the managers.
    /// </summary>
    public partial class ManagersTests
    {
        /// <summary>
        /// Writes the images folder's only image, grey levels from the pixel's position.
        /// </summary>
        private void ServeImage(int width, int height, Func<int, int, int> grey)
        {
            foreach (string file in Directory.GetFiles(_imagesFolder))
            {
                File.Delete(file);
            }
            using (var bitmap = new Bitmap(width, height))
            {
                for (int y = 0; y < height; y++)
                {
                    for (int x = 0; x < width; x++)
                    {
                        int level = grey(x, y);
                        bitmap.SetPixel(x, y, Color.FromArgb(level, level, level));
                    }
                }
                bitmap.Save(Path.Combine(_imagesFolder, "image" + Guid.NewGuid().ToString("N") + ".png"));
            }
        }

        [Fact]
        public void ChangeDeviceIP_IsReportedByDiscovery_AndKeptInTheEnvironment_WhileTheDeviceServesOn127001()
        {
            var responder = new DiscoveryResponder(_device, false, DiscoveryResponder.DEVICES_PORT);
            responder.Start();
            try
            {
                _managers.DiscoveryManager.ChangeDeviceIP(SERIAL, "", IPAddress.Loopback, false, IPAddress.Parse("10.1.2.3"),
                    IPAddress.Parse("255.255.0.0"), IPAddress.Parse("10.1.0.1"), IPAddress.Parse("10.1.0.53"), IPAddress.Parse("10.1.0.54"));
            }
            finally
            {
                responder.Stop();
            }

            var found = (IEthernetDevice)Assert.Single(Discover(_device), d => d.SerialNumber == SERIAL);
            Assert.Equal("255.255.0.0", found.SubnetMaskAddress);
            Assert.Equal("10.1.0.1", found.GatewayAddress);
            var environment = (IParamTool<string, object>)Connect().GetDeviceEnvironmentClone();
            Assert.Equal("10.1.2.3", ((IEthernetSettingsType)environment["ethernetSettings"]).IpAddress);
        }

        [Fact]
        public void AcquirePPI_IsTheResolutionOfTheTestChartInTheServedImage()
        {
            // A QR code of 8 pixel modules that says its modules are 0.5 mm: 8 / (0.5 / 25.4) ppi.
            var chart = new QRCodeWriter().encode("Test chart 0.5 mm", BarcodeFormat.QR_CODE, 0, 0);
            ServeImage(chart.Width * 8, chart.Height * 8, (x, y) => chart[x / 8, y / 8] ? 0 : 255);
            SynchronizationManager synchronization = StartConfiguration();

            Assert.Equal(PpiAutolearnResultEnum.Ok, synchronization.AcquirePPI());

            var environment = (IParamTool<string, object>)synchronization.GetDeviceEnvironmentClone();
            Assert.Equal(406, ((IParam<int>)environment["ppi"]).Value);
        }

        [Fact]
        public void PhotometryAndFocusAutolearn_AnswerFromTheGreyLevelsAndSharpnessOfTheServedImage()
        {
            // Stripes of 0 and 128: mean grey 64, so the exposure that brings it to mid grey is twice the job's 500 us.
            Func<int, int> stripes = x => x / 8 % 2 == 0 ? 0 : 128;
            ServeImage(64, 64, (x, y) => stripes(x));
            SynchronizationManager synchronization = StartConfiguration();
            IPhotometryAutolearnResult photometry = null;
            var photometryEnded = new ManualResetEvent(false);
            synchronization.PhotometryAutolearnEnds += result => { photometry = result; photometryEnded.Set(); };

            synchronization.PhotometryAutolearnStart(synchronization.CurrentIar, 100000, new PhotometryAutolearnInfo { CodeResolution = 0.2 });
            Assert.True(photometryEnded.WaitOne(10000));
            synchronization.PhotometryAutolearnEnd(false, true);

            Assert.True(photometry.IsOptimum);
            Assert.Equal(1000, photometry.ExposureTimeUs);
            Assert.Equal(1, photometry.Gain);

            // Sharp stripes are in focus; the same stripes spread over five pixels are less so.
            var focusLevels = new List<int>();
            synchronization.FocusAutolearnEnds += result => { lock (focusLevels) focusLevels.Add(result.ReadingDistanceMm); };
            foreach (Func<int, int> grey in new Func<int, int>[] { stripes, x => Enumerable.Range(x - 2, 5).Sum(stripes) / 5 })
            {
                ServeImage(64, 64, (x, y) => grey(x));
                int count = focusLevels.Count;
                synchronization.FocusAutolearnStart(synchronization.CurrentIar);
                Assert.True(SpinWait.SpinUntil(() => { lock (focusLevels) return focusLevels.Count > count; }, 10000));
                synchronization.FocusAutolearnEnd(false, true);
                // The finished collector thread ends on its next pass; until then it cannot start again.
                Thread.Sleep(1000);
            }

            Assert.Equal(100, focusLevels[0]);
            Assert.InRange(focusLevels[1], 1, 99);
        }
    }
}
