// Part of the device stand-in (see Program.cs): the PackTrack calibration. A plane is calibrated on
// a code the served ZXing.Net finds in the image: the corner of the code (the smallest x and y of
// its points) is the chart corner that the request places at X, Y, Z mm, and a pixel is 25.4 / ppi
// mm (ppi of the image acquired last, 96 when its file tells none). Once both planes are calibrated, applying keeps the
// calibration in the data folder; the calibration info and the pixel to plane conversion answer
// from what is kept.
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO;
using System.Linq;
using NetworkServer.Thrift;
using ZXing;
using Image = NetworkServer.Thrift.Image;

namespace DeviceStandIn
{
    public partial class DeviceHandler
    {
        private const string PACKTRACK_FILE = "PackTrack.txt";

        /// <summary>
        /// The resolution of an image file that tells none, as GDI+ reads it.
        /// </summary>
        private const int DEFAULT_PPI = 96;

        private DevicePosition? _packTrackPosition;
        private bool _packTrackMirrored;
        private readonly Dictionary<PackTrackPlane, string> _packTrackPlanes = new Dictionary<PackTrackPlane, string>();

        /// <summary>
        /// Starts a new calibration: the planes calibrated before are dropped.
        /// </summary>
        public bool SetPackTrackDevicePosition(DevicePosition position, bool isMirrored)
        {
            lock (this)
            {
                _packTrackPosition = position;
                _packTrackMirrored = isMirrored;
                _packTrackPlanes.Clear();
                return true;
            }
        }

        /// <summary>
        /// With no image (a serial link, or an image without pixels) the image acquired last is
        /// the chart.
        /// </summary>
        public PackTrackCalibrationResult CalibratePackTrack(Image image, PackTrackPlane plane, int offsetX, int offsetY, int offsetZ)
        {
            lock (this)
            {
                if (_packTrackPosition == null)
                {
                    return PackTrackCalibrationResult.DevicePositionNotSet;
                }
                Image chart = image != null && image.RawData != null && image.RawData.Length > 0 ? image : _extraImage;
                // Loops, not lambdas: a lambda over a ZXing type would make every lambda of this
                // class load ZXing.
                RectangleF? corner = null;
                foreach (Result code in decode(chart, null))
                {
                    corner = bounds(code);
                    if (corner != null)
                    {
                        break;
                    }
                }
                if (corner == null)
                {
                    return PackTrackCalibrationResult.PatternNotFound;
                }
                // Corner pixel x;y, corner X;Y;Z mm, ppi, image width in pixels.
                _packTrackPlanes[plane] = string.Join(";", (int)corner.Value.Left, (int)corner.Value.Top, offsetX, offsetY, offsetZ, _ppi > 0 ? _ppi : DEFAULT_PPI, chart.Width);
                return _packTrackPlanes.Count == 2 ? PackTrackCalibrationResult.CalibrationCompleted : PackTrackCalibrationResult.PartiallyCalibrated;
            }
        }

        public bool ApplyPackTrackCalibration()
        {
            lock (this)
            {
                if (_packTrackPlanes.Count < 2)
                {
                    return false;
                }
                var lines = new List<string> { "Position=" + _packTrackPosition, "IsMirrored=" + _packTrackMirrored };
                lines.AddRange(_packTrackPlanes.Select(plane => plane.Key + "=" + plane.Value));
                File.WriteAllLines(Path.Combine(_dataFolder, PACKTRACK_FILE), lines);
                return true;
            }
        }

        /// <summary>
        /// The heights calibrated are those between the two planes; packs must be at least the
        /// near plane's field of view apart to be seen one at a time.
        /// </summary>
        public PackTrackCalibrationInfo GetLastPackTrackCalibrationInfo()
        {
            lock (this)
            {
                Dictionary<string, string> kept = keptPackTrack();
                if (kept == null)
                {
                    return new PackTrackCalibrationInfo { Calibrated = false, Position = _packTrackPosition ?? DevicePosition.Bottom, IsMirrored = _packTrackMirrored };
                }
                int[] near = keptPlane(kept, PackTrackPlane.NearPlane);
                int[] far = keptPlane(kept, PackTrackPlane.FarPlane);
                return new PackTrackCalibrationInfo
                {
                    Calibrated = true,
                    Position = (DevicePosition)Enum.Parse(typeof(DevicePosition), kept["Position"]),
                    IsMirrored = bool.Parse(kept["IsMirrored"]),
                    MinimumHeight = Math.Min(near[4], far[4]),
                    MaximumHeight = Math.Max(near[4], far[4]),
                    MinimumPackDistance = (int)Math.Round(near[6] * 25.4 / near[5])
                };
            }
        }

        /// <summary>
        /// X grows with the pixel column (against it when mirrored), Y with the row; Z is the
        /// plane's.
        /// </summary>
        public PixelToPlaneCoordinatesResult PixelToPlaneCoordinates(PackTrackPlane plane, int x, int y)
        {
            lock (this)
            {
                Dictionary<string, string> kept = keptPackTrack();
                if (kept == null)
                {
                    return new PixelToPlaneCoordinatesResult { Success = false };
                }
                int[] p = keptPlane(kept, plane);
                double mmPerPixel = 25.4 / p[5];
                double dx = (x - p[0]) * mmPerPixel * (bool.Parse(kept["IsMirrored"]) ? -1 : 1);
                return new PixelToPlaneCoordinatesResult
                {
                    Success = true,
                    X = (int)Math.Round(p[2] + dx),
                    Y = (int)Math.Round(p[3] + (y - p[1]) * mmPerPixel),
                    Z = p[4]
                };
            }
        }

        /// <summary>
        /// The calibration applied last, as Key=Value; null when none was applied.
        /// </summary>
        private Dictionary<string, string> keptPackTrack()
        {
            string path = Path.Combine(_dataFolder, PACKTRACK_FILE);
            return File.Exists(path) ? keyValues(path) : null;
        }

        private static int[] keptPlane(Dictionary<string, string> kept, PackTrackPlane plane)
        {
            return kept[plane.ToString()].Split(';').Select(int.Parse).ToArray();
        }
    }
}
